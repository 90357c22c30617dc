/*
 * Code-behind for a language picker that offers either automatic detection or one fixed language.
 * On construction it starts an asynchronous load of the user's language codes from
 * ClientManager.Proxy. Each code becomes a FlagModel whose Name is read by reflection from the
 * current LanguageManager.Lang, and the results are published as Langs. Choosing an entry runs
 * SetDisplayCommand, which switches AutoCheckType and, for a concrete language, sets
 * AutoCheckLang, whose setter rebuilds DisplayName. The view raises PropertyChanged itself, so
 * bindings can target the control's own properties.
 */
namespace Client.Modules.LoginV2.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using Client.Basic;
    using Client.Common;
    using Client.Common.ViewModel;
    using Client.Modules.LoginV2.ViewModels;
    using Core.ClientService.Client;
    using Lib.Log;

    /// <summary>
    /// AutoCheckView.xaml 的交互逻辑
    /// </summary>
    public partial class AutoCheckView : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region PropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Maps each returned item's Value to a FlagModel. An empty result throws, and so does any
        /// code whose flag name can't be resolved; Init catches both.
        /// </summary>
        public async Task<List<FlagModel>> GetUserFlagsWithAll()
        {
            var result = await ClientManager.Proxy.GetUserLanguageTypeList();
            if (result.Any())
            {
                return result.Select(x => new FlagModel
                {
                    LangCode = x.Value,
                    Name = this.GetFlagNameWithLangCode(x.Value)
                }).ToList();
            }

            throw new Exception("GetUserLanguageTypeList Error!");
        }

        /// <summary>
        /// Looks up the LangUnit property named StringFlags_ plus the upper-cased code and reads it
        /// from LanguageManager.Lang, e.g. "en" reads StringFlags_EN. A null code, or a code with
        /// no matching property, ends in a NullReferenceException.
        /// </summary>
        public string GetFlagNameWithLangCode(string code)
        {
            return typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringFlags_" + code.ToUpper())
                .GetValue(LanguageManager.Lang, null).ToString();
        }

        private AutoCheckType autoChecktype;

        /// <summary>
        /// Field-backed only: changing it raises no PropertyChanged.
        /// </summary>
        public AutoCheckType AutoCheckType
        {
            get
            {
                return this.autoChecktype;
            }

            set
            {
                this.autoChecktype = value;
            }
        }

        public void SetAutoCheckLang(FlagModel flagModel)
        {
            this.AutoCheckLang = flagModel;
        }

        private FlagModel _AutoCheckLang;

        public FlagModel AutoCheckLang
        {
            get {
                return _AutoCheckLang;
            }
            // Every assignment recomputes DisplayName. A language named X gives the auto-detect
            // text followed by "(X)". Null leaves just the auto-detect text, or an empty string if
            // that text is null.
            set {
                this._AutoCheckLang = value;
                if(value != null)
                {
                    DisplayName = LanguageManager.Lang.StringView_AutoDetective+"("+ value.Name+")";
                }
                else
                {
                    DisplayName = LanguageManager.Lang.StringView_AutoDetective ?? "";
                }
                RaisePropertyChanged("AutoCheckLang");
            }
        }


        private FlagModel _CheckLang;

        public FlagModel CheckLang
        {
            get { return _CheckLang; }
            set
            {

                _CheckLang = value;
                RaisePropertyChanged("CheckLang");
            }
        }

        private ObservableCollection<FlagModel> _Langs;

        public ObservableCollection<FlagModel> Langs
        {
            get { return _Langs; }
            set { _Langs = value;RaisePropertyChanged("Langs"); }
        }

        public RelayCommand SetDisplayCommand { get; set; }

        private string _DisplayName;

        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Because this is async void, the constructor doesn't wait for it. Langs stays null until
        /// the load finishes, and failures can only be handled by the catch below.
        /// </summary>
        private async void Init()
        {
            try
            {
                var langs = await GetUserFlagsWithAll();
                Langs = new ObservableCollection<FlagModel>(langs);
            }
            catch (Exception ex)
            {
                // A failed or empty language list is logged and leaves the list empty.
                Log.Error("GetUserLanguageTypeList", ex);
            }
        }

        public AutoCheckView()
        {
            this.InitializeComponent();
            Init();
            // A FlagModel argument selects that fixed language. Any other argument, including
            // null, switches back to automatic detection without touching AutoCheckLang or
            // DisplayName.
            this.SetDisplayCommand = new RelayCommand(obj =>
            {
               
                if (obj is FlagModel flagModel)
                {
                    AutoCheckType = AutoCheckType.TextCode;
                    SetAutoCheckLang(flagModel);
                }
                else
                {
                    AutoCheckType = AutoCheckType.AutoCheck;
                }
            });
        }

        /// <summary>
        /// Sets drop's IsChecked to false once a language item has been clicked.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e)
        {
            drop.IsChecked = false;
        }

        /// <summary>
        /// The "Auto detect" entry runs SetDisplayCommand when clicked, because the command is
        /// assigned after InitializeComponent has read the bindings.
        /// </summary>
        private void AutoDetect_Click(object sender, RoutedEventArgs e)
        {
            this.SetDisplayCommand.Execute(null);
            drop.IsChecked = false;
        }

        /// <summary>
        /// Registered with a null default and no change callback, so setting it has no effect on
        /// AutoCheckLang, CheckLang or DisplayName.
        /// </summary>
        public static readonly DependencyProperty SelectedModelProperty =
          DependencyProperty.Register("SelectedModel",
              typeof(FlagModel),
              typeof(AutoCheckView),
              new PropertyMetadata(null));

        /// <summary>
        /// 选中对象
        /// </summary>
        public FlagModel SelectedModel
        {
            get { return (FlagModel)this.GetValue(SelectedModelProperty); }
            set
            {
                this.SetValue(SelectedModelProperty, value);
            }
        }
    }
}
