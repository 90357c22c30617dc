/*
 * Code-behind for a grid panel shown while logging in; it only loads its XAML layout and has no
 * logic of its own.
 */
using Client.Common.ViewModel;
using Client.EntityModels;
using Client.EntityModels.Login;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Client.Service;
using Client.Common.Base;
using Client.Modules.Components.ViewModels;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// LoginConnectingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginConnectingView : Grid
    {
        public LoginConnectingView()
        {
            this.InitializeComponent();
        }
    }
}
