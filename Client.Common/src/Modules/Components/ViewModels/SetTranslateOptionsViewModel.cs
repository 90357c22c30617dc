/*
 * Holds the option lists of the translate-options dialog and the value chosen in each. The
 * constructor runs Init before any list exists, so at first only the output folder, the split flag
 * and the split count get values. LoadLists must be awaited to fetch the user's languages and
 * build every list in the current UI language. It then runs Init again, which picks the defaults
 * from the saved user configuration and from CacheService. OKCommand passes the whole view model
 * to NotifyAction, which reads the chosen values from it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Client.Basic;
using Client.Common;
using Client.Common.Base;
using Client.Common.ViewModel;
using Client.Modules.Components.Enums;
using Client.Modules.Components.LocalHelper;
using Client.Modules.Components.Models;
using Client.Service.StaticService;
using Client.Service.WcfService;
using Core.ClientService.Client;
using Core.Model;

namespace Client.Modules.Components.ViewModels
{
    /// <summary>
    /// The translate-options dialog (SelectPdfToType): OK hands the chosen options to
    /// NotifyAction, which applies them to the checked rows.
    /// </summary>
    public class SetTranslateOptionsViewModel : ViewModelBase
    {
        ObservableCollection<FlagModel> _Langs;
        /// <summary>
        /// Rebuilt by LoadLists from the server's language list. SourceLang and TargetLang are
        /// looked up in it by LangCode in Init.
        /// </summary>
        public ObservableCollection<FlagModel> Langs
        {
            get { return _Langs; }
            set { _Langs = value; RaisePropertyChanged(nameof(Langs)); }
        }

        FlagModel _SourceLang;
        public FlagModel SourceLang
        {
            get { return _SourceLang; }
            set { _SourceLang = value; RaisePropertyChanged(nameof(SourceLang)); }
        }

        FlagModel _TargetLang;
        public FlagModel TargetLang
        {
            get { return _TargetLang; }
            set { _TargetLang = value; RaisePropertyChanged(nameof(TargetLang)); }
        }

        ObservableCollection<DoubleLangVModel> _DoubleLangItems;
        public ObservableCollection<DoubleLangVModel> DoubleLangItems
        {
            get { return _DoubleLangItems; }
            set { _DoubleLangItems = value; RaisePropertyChanged(nameof(DoubleLangItems)); }
        }

        DoubleLangVModel _DoubleLangItem;
        public DoubleLangVModel DoubleLangItem
        {
            get { return _DoubleLangItem; }
            set { _DoubleLangItem = value; RaisePropertyChanged(nameof(DoubleLangItem)); }
        }

        ObservableCollection<MenuInfoVModel> _TranslateModes;
        public ObservableCollection<MenuInfoVModel> TranslateModes
        {
            get { return _TranslateModes; }
            set { _TranslateModes = value; RaisePropertyChanged(nameof(TranslateModes)); }
        }

        MenuInfoVModel _TranslateMode;
        /// <summary>
        /// Its Tag is the bare mode word that CacheService.TranslateMode holds, not the display
        /// header.
        /// </summary>
        public MenuInfoVModel TranslateMode
        {
            get { return _TranslateMode; }
            set { _TranslateMode = value; RaisePropertyChanged(nameof(TranslateMode)); }
        }

        ObservableCollection<KeyValueModel<int, FileTypeV2Model>> _FileTypes;
        public ObservableCollection<KeyValueModel<int, FileTypeV2Model>> FileTypes
        {
            get { return _FileTypes; }
            set { _FileTypes = value; RaisePropertyChanged(nameof(FileTypes)); }
        }

        KeyValueModel<int, FileTypeV2Model> _SplitOutput;
        /// <summary>
        /// The chosen output type for PDF and image files; its Key is the split-output key.
        /// </summary>
        public KeyValueModel<int, FileTypeV2Model> SplitOutput
        {
            get { return _SplitOutput; }
            set { _SplitOutput = value; RaisePropertyChanged(nameof(SplitOutput)); }
        }

        bool _IsCheckedSplit;
        /// <summary>
        /// Init resets this to false each time it runs, including at the end of LoadLists.
        /// </summary>
        public bool IsCheckedSplit
        {
            get { return _IsCheckedSplit; }
            set { _IsCheckedSplit = value; RaisePropertyChanged(nameof(IsCheckedSplit)); }
        }

        int _SplitCountWithShift;
        /// <summary>
        /// The number of parts a split file is translated in.
        /// </summary>
        public int SplitCountWithShift
        {
            get { return _SplitCountWithShift; }
            set { _SplitCountWithShift = value; RaisePropertyChanged(nameof(SplitCountWithShift)); }
        }

        ObservableCollection<OutputDirVModel> _OutputDirTypes;
        public ObservableCollection<OutputDirVModel> OutputDirTypes
        {
            get { return _OutputDirTypes; }
            set { _OutputDirTypes = value; RaisePropertyChanged(nameof(OutputDirTypes)); }
        }

        OutputDirVModel _OutputDirType;
        public OutputDirVModel OutputDirType
        {
            get { return _OutputDirType; }
            set { _OutputDirType = value; RaisePropertyChanged(nameof(OutputDirType)); }
        }

        string _OutputPath;
        public string OutputPath
        {
            get { return _OutputPath; }
            set { _OutputPath = value; RaisePropertyChanged(nameof(OutputPath)); }
        }

        bool _IsShowSplit;
        public bool IsShowSplit
        {
            get { return _IsShowSplit; }
            set { _IsShowSplit = value; RaisePropertyChanged(nameof(IsShowSplit)); }
        }

        bool _IsShowTypes;
        public bool IsShowTypes
        {
            get { return _IsShowTypes; }
            set { _IsShowTypes = value; RaisePropertyChanged(nameof(IsShowTypes)); }
        }

        /// <summary>
        /// Receives this view model itself, so the handler reads SourceLang, TargetLang,
        /// SplitOutput and the rest from it after OK.
        /// </summary>
        public Action<SetTranslateOptionsViewModel> NotifyAction { get; set; }

        public ICommand OKCommand { get; set; }

        LocalClientService LocalClientService = new LocalClientService();

        public SetTranslateOptionsViewModel()
        {
            InitCommands();
            // Init runs here while every list is still null. The ?. lookups in Init leave the
            // selections null instead of throwing.
            Init();
        }

        public void InitCommands()
        {
            OKCommand = new RelayCommand(() =>
            {
                // OK neither checks the choices nor closes anything. With no NotifyAction set, it
                // does nothing.
                NotifyAction?.Invoke(this);
            });
        }

        /// <summary>
        /// Builds the lists in the current language, then chooses the defaults.
        /// </summary>
        public async Task LoadLists()
        {
            // Each entry's Value is a language code. It becomes LangCode and, through
            // ToDisplayFlag, the shown name.
            var langs = await ClientManager.Proxy.GetUserLanguageTypeList();
            Langs = new ObservableCollection<FlagModel>(langs.Select(x => new FlagModel { LangCode = x.Value, Name = x.Value.ToDisplayFlag() }));
            // The strings given to ToDisplayDoubleLang are keys turned into display text.
            // CloseDoubleLang is also CacheService's default, so Init picks "None" unless the
            // cache holds another layout.
            DoubleLangItems = new ObservableCollection<DoubleLangVModel>
            {
                new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.CloseDoubleLang, Name = "None".ToDisplayDoubleLang() },
                new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.BeforeParagraph, Name = "CrossParagraphAndSourceFirst".ToDisplayDoubleLang() },
                new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.AfterParagraph, Name = "CrossParagraphAndDestinationFirst".ToDisplayDoubleLang() },
                new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.BeforePage, Name = "CrossPageAndSourceFirst".ToDisplayDoubleLang() },
                new DoubleLangVModel { DoubleLangEnum = DoubleLangEnum.AfterPage, Name = "CrossPageAndDestinationFirst".ToDisplayDoubleLang() },
            };
            // Tag keeps the bare word, while the header key appends "Mode": "OCR" gets Tag "OCR"
            // and the header from "OCRMode". Init matches Tag against CacheService.TranslateMode,
            // which is "Normal" by default.
            TranslateModes = new ObservableCollection<MenuInfoVModel>(new[] { "Exact", "Normal", "OCR" }.Select(x => new MenuInfoVModel { Tag = x, Header = (x + "Mode").ToDisplayTranslateMode() }));
            // Keys run from 0 to 3 in list order. Init picks the first entry, so key 0, Auto with
            // no image, is the default split output.
            FileTypes = new ObservableCollection<KeyValueModel<int, FileTypeV2Model>>
            {
                new KeyValueModel<int, FileTypeV2Model>(0, new FileTypeV2Model { FileType = TgtFileTypeForPdfOrImage.Auto, Name = LanguageManager.Lang.StringLabel_ConverterAuto }),
                new KeyValueModel<int, FileTypeV2Model>(1, new FileTypeV2Model { FileType = TgtFileTypeForPdfOrImage.TarWord, ImagePath = "/Client.Common;component/Images/Common/WordE.png", Name = LanguageManager.Lang.StringLabel_ConverterDocx }),
                new KeyValueModel<int, FileTypeV2Model>(2, new FileTypeV2Model { FileType = TgtFileTypeForPdfOrImage.TarExcel, ImagePath = "/Client.Common;component/Images/Common/ExcelE.png", Name = LanguageManager.Lang.StringLabel_ConverterXlsx }),
                new KeyValueModel<int, FileTypeV2Model>(3, new FileTypeV2Model { FileType = TgtFileTypeForPdfOrImage.TarPwe, ImagePath = "/Client.Common;component/Images/Common/PPTE.png", Name = LanguageManager.Lang.StringLabel_ConverterPptx }),
            };
            // Init picks the first entry, so output goes next to each source file until the user
            // chooses otherwise.
            OutputDirTypes = new ObservableCollection<OutputDirVModel>
            {
                new OutputDirVModel { OutputDirType = Enums.OutputDirType.SourceDir, Name = "Next to each source file" },
                new OutputDirVModel { OutputDirType = Enums.OutputDirType.CustomDir, Name = "Into the output folder" },
            };
            // Called again now that the lists exist, so the defaults can be found in them. This
            // also resets OutputPath, IsCheckedSplit and SplitCountWithShift.
            Init();
        }

        /// <summary>
        /// Back to the defaults: the user's languages, the cached layout and mode, the first output
        /// type and folder choice, the TranslatePath folder, no split in 10 parts.
        /// </summary>
        public void Init()
        {
            // Compares each saved configuration's user name with the signed-in name in lower case,
            // so a stored "Admin" never matches. The second argument is ignored. With no user, the
            // ?. chain yields null and only a configuration with a null name matches. With no
            // match at all, the default is ZH to EN.
            var currentCfg = LocalClientService.GetUserConfiguration((Y, K) => Y == CacheService.Current.User?.UserName.ToLower());
            // Null while Langs is unbuilt or holds no item with that code.
            SourceLang = Langs?.FirstOrDefault(X => X.LangCode == currentCfg.SoureLangCode);
            TargetLang = Langs?.FirstOrDefault(X => X.LangCode == currentCfg.TargetLangCode);
            DoubleLangItem = DoubleLangItems?.FirstOrDefault(x => x.DoubleLangEnum == CacheService.Current.DoubleLangEnum);
            TranslateMode = TranslateModes?.FirstOrDefault(x => x.Tag.ToString() == CacheService.Current.TranslateMode);
            SplitOutput = FileTypes?.FirstOrDefault();
            OutputDirType = OutputDirTypes?.FirstOrDefault();
            // A saved "TranslatePath" wins; otherwise GetDicStrsTableData returns the Translated
            // folder under Documents.
            OutputPath = LocalClientService.GetDicStrsTableData("TranslatePath");
            IsCheckedSplit = false;
            // Set even though IsCheckedSplit is false, so turning the split on starts at 10 parts.
            SplitCountWithShift = 10;
        }
    }
}
