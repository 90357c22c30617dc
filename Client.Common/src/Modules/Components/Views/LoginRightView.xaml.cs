/*
 * Code-behind for the right-hand login panel. It puts keyboard focus in the user-name box shortly
 * after that box loads, fills the box from a chosen saved entry, and offers buttons to minimize,
 * to exit the process and to open the licence or password windows. A plain ViewModelBase is kept
 * only so its UnLoadedAction runs when the panel unloads.
 */
using Client.Common.Base;
using Client.Common.ViewModel;
using Client.EntityModels;
using Client.EntityModels.Login;
using Client.Modules.Components;
using Client.Modules.Components.ViewModels;
using Client.Service;
using Client.Service.StaticService;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// LoginRightView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginRightView : Grid
    {

        private ViewModelBase Base = new ViewModelBase();
        public LoginRightView()
        {
            this.InitializeComponent();
            this.Loaded += LoginRightView_Loaded;
            this.Unloaded += LoginRightView_Unloaded;
        }

        private void LoginRightView_Unloaded(object sender, RoutedEventArgs e)
        {
            Base.UnLoadedAction();
        }

        private void LoginRightView_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void LoginRightView_Loaded1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Set by UserName_Loaded and read by Lgincb_SelectionChanged, so the box must load before
        /// the combo changes its selection.
        /// </summary>
        TextBox tbUser = null;
        private void UserName_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;

        }

        /// <summary>
        /// Selecting all on focus lets typing replace the whole stored password.
        /// </summary>
        private void pass_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as PasswordBox).SelectAll();
        }

        private void UserName_Loaded(object sender, RoutedEventArgs e)
        {
            tbUser = sender as TextBox;

            // Focus is set after a delay of 0.5 and is then queued at Loaded dispatcher priority,
            // letting the window finish layout before the caret moves to the end of any prefilled
            // name.
            PrismAsyncHelper.DelayAction(() =>
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
                {
                    Keyboard.Focus(tbUser);
                    tbUser.Focus();
                    tbUser.SelectionStart = tbUser.Text.Length;
                }));

            }, 0.5);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void PB1_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserName_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Ends the whole process with the current exit code rather than just closing the
            // window.
            System.Environment.Exit(System.Environment.ExitCode);
        }

        private void Lgincb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox com = sender as ComboBox;
            if (com.SelectedItem != null)
            {
                // The selected saved entry's Info goes into both the combo's text and the
                // user-name box; a cleared selection changes neither.
                com.Text = tbUser.Text = (com.SelectedItem as LocalEventModel).Info;
            }

        }

        private void Licence_Click(object sender, RoutedEventArgs e)
        {
            LocalHelper.LocalHelper.ShowInWindow(new Linsence(), "Licence");
        }

        private void Password_Click(object sender, RoutedEventArgs e)
        {
            LocalHelper.LocalHelper.ShowInWindow(new Password(), "Password");
        }

        private void Menu_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the "Pro" domain type makes the element visible; otherwise its visibility stays
            // as the markup sets it.
            if (CacheService.Current.DomainType == "Pro")
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible;
            }
        }
    }
}
