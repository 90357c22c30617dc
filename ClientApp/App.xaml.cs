// The start. Signing in is a plain stand-in: the sign-in service cannot be had here, so the user is
// the local account name, recorded as a "Login" event; no domain type (and so no Pro menu) is given.
using System;
using System.Globalization;
using System.Windows;
using Client.Basic;
using Client.EntityModels.Login;
using Client.Service.StaticService;
using Client.Service.WcfService;

namespace ClientApp
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            CacheService.Current.SepicalLang = CultureInfo.CurrentUICulture.Name == "zh-CN" ? "zh-CN" : "en-US";
            LanguageManager.LoadLanguage(CacheService.Current.SepicalLang);
            SignIn();
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// Sign-in stand-in: the local account name is the user.
        /// </summary>
        private static void SignIn()
        {
            CacheService.Current.User = new UserModel { UserName = Environment.UserName };
            new LocalClientService().RecordLocalEvent("Login", Environment.UserName);
        }
    }
}
