/*
 * A view model for a batch file-translation screen. Paths from a file dialog (GetAllFiles) or a
 * drag-drop (DropEndCommand) go through AllFilesLayout, which turns them into TranslateModel rows.
 * The rows go into TranslateModels, the visible and filterable list, and into AllModels, the full
 * list. The options panel's NotifyAction copies its settings onto the checked rows.
 * StartTranslatesCommand runs TranslateMutils, which calls TranslateSingle for one checked row at
 * a time, and TranslateSingleFromView sends each request through
 * ClientManager.MergeTranslateFileAsync. IsBusy, IsCancelAll, the current TranslateModel and the
 * progress fields are shared by the batch loop, the single-row command and the cancel paths.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Reactive.Linq;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;

using Core.Model;
using Core.Helper;
using Core.ClientService.Model;
using Core.ClientService.Client;

using Client.Basic;
using Client.MapModels;
using Client.EntityModels.Login;

using Client.Common;
using Client.Service.StaticService;
using Client.Service.WcfService;
using Client.Common.ViewModel;
using Client.Common.Base;

using Client.Controls.Controls;

using Client.Modules.Components.LocalHelper;
using Client.Modules.Components.Models;
using Client.Modules.Components.Enums;
using Lib.Log;
using System.Collections.Concurrent;
using Client.EntityModels.Enums;
using System.Windows.Documents;

namespace Client.Modules.Components.ViewModels
{
    public class FilesTranslateViewModel : ViewModelBase
    {
        /// <summary>
        /// The chosen output-format entry. GetDefaultSplitInfo sets it to the first entry of
        /// FileTypes, which is the Auto entry with key 0.
        /// </summary>
        KeyValueModel<int, FileTypeV2Model> _fileType;
        public KeyValueModel<int, FileTypeV2Model> FileType
        {
            get { return _fileType; }
            set { _fileType = value; RaisePropertyChanged(nameof(FileType)); }
        }
        ObservableCollection<KeyValueModel<int, FileTypeV2Model>> _fileTypes;
        public ObservableCollection<KeyValueModel<int, FileTypeV2Model>> FileTypes
        {
            get { return _fileTypes; }
            set { _fileTypes = value; RaisePropertyChanged(nameof(FileTypes)); }
        }

        ObservableCollection<FlagModel> _Langs;
        public ObservableCollection<FlagModel> Langs
        {
            get { return _Langs; }
            set { _Langs = value; RaisePropertyChanged(nameof(Langs)); }
        }

        /// <summary>
        /// The source language of the selector. When a value is set that equals the current target,
        /// the two are swapped rather than letting both sides hold the same language.
        /// </summary>
        FlagModel _SourceLang;
        public FlagModel SourceLang
        {
            get { return _SourceLang; }
            set
            {
                // Swap example: with source en and target fr, setting source to fr makes the
                // target the Langs entry with code en. Langs.Single needs exactly one entry with
                // the old code. The nested TargetLang set takes its else branch, because the
                // source already holds the new value.
                if (value == TargetLang)
                {
                    var code = _SourceLang.LangCode;
                    _SourceLang = value;
                    TargetLang = Langs.Single(x => x.LangCode == code);
                }
                else
                {
                    _SourceLang = value;
                }
                RaisePropertyChanged(nameof(SourceLang));
            }
        }
        FlagModel _TargetLang;
        public FlagModel TargetLang
        {
            get { return _TargetLang; }
            set
            {
                // Mirror of the SourceLang swap. Setting the target to the current source moves
                // the old target code over to the source side.
                if (value == SourceLang)
                {
                    var code = _TargetLang.LangCode;
                    _TargetLang = value;
                    SourceLang = Langs.Single(x => x.LangCode == code);
                }
                else
                {
                    _TargetLang = value;
                }
                RaisePropertyChanged(nameof(TargetLang));
            }
        }

        
        /// <summary>
        /// Unlike most properties here, this one raises PropertyChanged only when the reference
        /// actually changes.
        /// </summary>
        DoubleLangVModel _DoubleLangItem;
        public DoubleLangVModel DoubleLangItem { get { return _DoubleLangItem; } set { if (_DoubleLangItem != value) { _DoubleLangItem = value; RaisePropertyChanged(nameof(DoubleLangItem)); } } }
        ObservableCollection<DoubleLangVModel> _DoubleLangItems;
        public ObservableCollection<DoubleLangVModel> DoubleLangItems
        {
            get { return _DoubleLangItems; }
            set { _DoubleLangItems = value; RaisePropertyChanged(nameof(DoubleLangItems)); }
        }

        ObservableCollection<MenuInfoVModel> _TranslateModes;
        public ObservableCollection<MenuInfoVModel> TranslateModes
        {
            get { return _TranslateModes; }
            set { _TranslateModes = value; RaisePropertyChanged(nameof(TranslateModes)); }
        }

        MenuInfoVModel _TranslateMode;
        public MenuInfoVModel TranslateMode
        {
            get { return _TranslateMode; }
            set { _TranslateMode = value; RaisePropertyChanged(nameof(TranslateMode)); }
        }

        /// <summary>
        /// Extension filter used by FilterFilesCommand. Entries are compared with the lowercased
        /// Path.GetExtension result, so they must be lowercase and carry the dot, as in ".pdf". A
        /// null or empty array turns the filter off.
        /// </summary>
        string[] _SelectedFileExtessions;
        public string[] SelectedFileExtessions
        {
            get { return _SelectedFileExtessions; }
            set { _SelectedFileExtessions = value; RaisePropertyChanged(nameof(SelectedFileExtessions)); }

        }

        bool _IsDetectSourceLang;
        public bool IsDetectSourceLang
        {
            get { return _IsDetectSourceLang; }
            set { _IsDetectSourceLang = value; RaisePropertyChanged(nameof(IsDetectSourceLang)); }
        }

        int _SelectedCount;
        public int SelectedCount
        {
            get { return _SelectedCount; }
            set { _SelectedCount = value; RaisePropertyChanged(nameof(SelectedCount)); }
        }

        /// <summary>
        /// The ChangedCheckedAllCommand CanExecute recomputes this from the visible rows.
        /// FilterFilesCommand reads it so that it can check every row of the new filtered list.
        /// </summary>
        bool _IsAllCheckedForCurrentPage;
        public bool IsAllCheckedForCurrentPage
        {
            get { return _IsAllCheckedForCurrentPage; }
            set { _IsAllCheckedForCurrentPage = value; RaisePropertyChanged(nameof(IsAllCheckedForCurrentPage)); }
        }

        /// <summary>
        /// 1-based position of the row being translated within the current run. It is 1 of 1 for a
        /// single-row start and reset to 0 when the run ends.
        /// </summary>
        int _CurrentTranslateIndex;
        public int CurrentTranslateIndex
        {
            get { return _CurrentTranslateIndex; }
            set
            {
                _CurrentTranslateIndex = value;
                RaisePropertyChanged(nameof(CurrentTranslateIndex));
            }
        }

        int _TotalTranslateCount;
        public int TotalTranslateCount
        {
            get { return _TotalTranslateCount; }
            set { _TotalTranslateCount = value; RaisePropertyChanged(nameof(TotalTranslateCount)); }
        }

        string _BusyMessage;
        public string BusyMessage
        {
            get { return _BusyMessage; }
            set { _BusyMessage = value; RaisePropertyChanged(nameof(BusyMessage)); }
        }

        double _BusyPercent;
        public double BusyPercent
        {
            get { return _BusyPercent; }
            set { _BusyPercent = value; RaisePropertyChanged(nameof(BusyPercent)); }
        }

        /// <summary>
        /// Whether new files may be loaded. The setter forces false whenever TranslateModels holds
        /// any row, so files can only be loaded into an empty list. For example, with 3 rows
        /// loaded, setting true still stores false.
        /// </summary>
        bool _IsCanGetFile = true;
        public bool IsCanGetFile
        {
            get { return _IsCanGetFile; }
            set
            {
                if (TranslateModels != null && TranslateModels.Any())
                    _IsCanGetFile = false;
                else
                    _IsCanGetFile = value;
                RaisePropertyChanged(nameof(IsCanGetFile));
            }
        }

        /// <summary>
        /// True while paths are being collected from a dialog or a drop. While it is set, the
        /// cancel command stays disabled and IsCanGetFile is recomputed as false.
        /// </summary>
        private bool _IsGetFilesBusy = false;
        public bool IsGetFilesBusy
        {
            get { return _IsGetFilesBusy; }
            set { _IsGetFilesBusy = value; RaisePropertyChanged(nameof(IsGetFilesBusy)); }
        }

        bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { _IsBusy = value; RaisePropertyChanged(nameof(IsBusy)); }
        }

        /// <summary>
        /// Despite its name, this holds the count of the visible TranslateModels and not of
        /// AllModels. The CancelTranslatesCommand CanExecute updates it.
        /// </summary>
        int allcount;
        public int AllCount
        {
            get { return allcount; }
            set { allcount = value; RaisePropertyChanged(nameof(AllCount)); }
        }

        /// <summary>
        /// The row being translated right now. TranslateSingle sets it and clears it to null at the
        /// end, and the "CancelTranslate" message handler cancels it.
        /// </summary>
        TranslateModel translateModel;
        public TranslateModel TranslateModel
        {
            get { return translateModel; }
            set { translateModel = value; RaisePropertyChanged(nameof(TranslateModel)); }
        }

        /// <summary>
        /// One summary row per file kind, built in InitSelectModels. Its Message holds the count of
        /// checked visible rows of that kind, kept up to date by the cancel command's CanExecute.
        /// </summary>
        ObservableCollection<TranslateModel> _SelectedModels;
        public ObservableCollection<TranslateModel> SelectedModels
        {
            get { return _SelectedModels; }
            set { _SelectedModels = value; RaisePropertyChanged(nameof(SelectedModels)); }
        }

        /// <summary>
        /// The field starts with an empty collection, so the property is never null before the
        /// first layout. The setter is skipped here, which is why the constructor attaches
        /// CollectionChanged by hand.
        /// </summary>
        ObservableCollection<TranslateModel> translateModels = new ObservableCollection<TranslateModel>();
        public ObservableCollection<TranslateModel> TranslateModels
        {
            get { return translateModels; }
            // Each new collection gets the change handler, so emptying it later resets the options
            // panel. The field is assigned before IsCanGetFile is set, so that setter sees the new
            // rows.
            set { translateModels = value; translateModels.CollectionChanged += TranslateModels_CollectionChanged; IsCanGetFile = !IsGetFilesBusy; RaisePropertyChanged(nameof(TranslateModels)); }
        }
        public ICommand OpenFilesToTranslateCommand { get; set; }
        public ICommand ShowTranslateOptionsCommand { get; set; }
        public ICommand ShowTranslateOptions4MutilCommand { get; set; }
        public ICommand ChangedLayoutCommand { get; set; }
        public ICommand ChangedCheckedAllCommand { get; set; }
        public ICommand DeleteSelectItemsCommand { get; set; }
        public ICommand StartTranslatesCommand { get; set; }
        public ICommand CancelTranslatesCommand { get; set; }
        public ICommand StartCurrentTranslateCommand { get; set; }
        public ICommand DeleteCurrentTranslateCommand { get; set; }
        public ICommand FilterFilesCommand { get; set; }
        public ICommand ShowInfoCommand { get; set; }
        public ICommand ClearTranslateListCommand { get; set; }
        public ICommand RemoveSelectedCommand { get; set; }
        public ICommand DropEndCommand { get; set; }
        public ICommand OpenFileCommand { get; set; }
        public ICommand OpenDirCommand { get; set; }
        /// <summary>
        /// These two actions bracket drop handling together with DropEndCommand: the first locks
        /// file loading and marks it busy, and the error action undoes that.
        /// </summary>
        public Action BeforeHandleDropFileAction { get; set; }
        public Action DropErrorAction { get; set; }

        /// <summary>
        /// Loaded paths grouped by parent folder. AllFilesLayout rebuilds it, and
        /// ChangedLayoutCommand flattens it back into one list to rebuild the rows.
        /// </summary>
        Dictionary<string, List<string>> OpenFileDics = new Dictionary<string, List<string>>();

        /// <summary>
        /// Service instance used for the user configuration, for opening results, and for recording
        /// each translation as a local event.
        /// </summary>
        LocalClientService LocalClientService = new LocalClientService();

        SetTranslateOptionsViewModel _SetTranslateOptionsViewModel;
        public SetTranslateOptionsViewModel SetTranslateOptionsViewModel
        {
            get { return _SetTranslateOptionsViewModel; }
            set { _SetTranslateOptionsViewModel = value; RaisePropertyChanged(nameof(SetTranslateOptionsViewModel)); }
        }

        string _SearchText;
        public string SearchText
        { get { return _SearchText; } set { _SearchText = value; RaisePropertyChanged(nameof(SearchText)); } }
        /// <summary>
        /// InitCommands runs before the options view model exists. The StartTranslatesCommand
        /// CanExecute checks it for null, and NotifyAction is only set once it has been created.
        /// </summary>
        public FilesTranslateViewModel()
        {
            AllCount = 0;
            InitCommands();
            InitSelectModels();
            SetTranslateOptionsViewModel = new SetTranslateOptionsViewModel();
            // Runs when the options panel reports its settings. Each checked row is compared field
            // by field with the panel, and IsRecentEdit turns true when any compared field
            // differs. Only such rows take the new values, so rows that already match are left
            // alone.
            SetTranslateOptionsViewModel.NotifyAction = (VM) =>
            {
                if(TranslateModels != null)
                {
                    if(TranslateModels.Any(X=>X.IsChecked == true))
                    {
                        var selects = TranslateModels.Where(X => X.IsChecked).ToList();
                        selects.ForEach(model =>
                        {
                            // IsOutput takes part in the copy below but not in this comparison. So
                            // a change to the panel's IsShowTypes alone leaves IsRecentEdit false
                            // and is not copied.
                            model.IsRecentEdit =
                                            !(model.SourceLang == VM.SourceLang.LangCode &&
                                            model.TargetLang == VM.TargetLang.LangCode &&
                                            model.DoubleLangType == DoubleLangStringConverter(VM.DoubleLangItem.DoubleLangEnum.ToString()) &&
                                            model.TranslateMode == TranslateModeStringConverter(VM.TranslateMode.Tag as string) &&
                                            (model.IsPreSplit == VM.IsCheckedSplit) &&
                                            (model.PreSplitCount == VM.SplitCountWithShift) &&
                                            (model.OutputType == VM.SplitOutput.Key) &&
                                            (model.TranslateDir == VM.OutputPath) &&
                                            (model.OutputDirType == VM.OutputDirType.OutputDirType));

                            if (model.IsRecentEdit == true)
                            {                                
                                model.OutputDirType = VM.OutputDirType.OutputDirType;
                                model.TranslateDir = VM.OutputPath;
                                // With the SourceDir output type, the folder just copied from the
                                // panel is replaced by the file's own folder. For example,
                                // C:\a\b.pdf gives C:\a.
                                if (model.OutputDirType == OutputDirType.SourceDir)
                                    model.TranslateDir = Path.GetDirectoryName(model.SourcePath);

                                model.SourceLang = VM.SourceLang.LangCode;
                                model.TargetLang = VM.TargetLang.LangCode;
                                model.DoubleLangType = DoubleLangStringConverter(VM.DoubleLangItem.DoubleLangEnum.ToString());

                                model.IsPreSplit = VM.IsCheckedSplit;
                                // The split count and the output type are copied only when their
                                // switch is on, so a row keeps its earlier values while that
                                // option is off.
                                if (model.IsPreSplit == true)
                                    model.PreSplitCount = VM.SplitCountWithShift;

                                model.IsOutput = VM.IsShowTypes;
                                if (model.IsOutput == true)
                                    model.OutputType = VM.SplitOutput.Key;

                                model.TranslateMode = TranslateModeStringConverter(VM.TranslateMode.Tag as string);
                            }
                        });
                    }
                }
            };
            // Attaches the handler to the initial collection from the field initializer. A
            // collection assigned later gets it through the TranslateModels setter.
            TranslateModels.CollectionChanged += TranslateModels_CollectionChanged;
            // true from the batch panel cancels the batch as the toolbar Cancel does, and only when
            // that can run; "" cancels the running row.
            MessageReceive("CancelTranslate", arg =>
            {
                if (arg is true)
                {
                    if (CancelTranslatesCommand.CanExecute(null))
                        CancelTranslatesCommand.Execute(null);
                }
                else
                {
                    TranslateModel?.CancelCommand.Execute(TranslateModel);
                }
            });
        }

        /// <summary>
        /// Recomputes IsCanGetFile, which stays false while rows remain. Once the list is empty,
        /// the options panel is reset through Init.
        /// </summary>
        private void TranslateModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsCanGetFile = !IsGetFilesBusy;
            if(TranslateModels.Any() == false)
            {
                SetTranslateOptionsViewModel.Init();
            }
        }

        /// <summary>
        /// Builds the per-kind summary rows that the toolbar shows with checked counts.
        /// </summary>
        private void InitSelectModels()
        {
            // Skips the first three names of TransFileType in declaration order. Each remaining
            // name becomes one summary row, starting with a count of "0".
            var SelectTypes = typeof(TransFileType).GetEnumNames().Skip(3).ToList();
            var Selects = SelectTypes.Select(X => new TranslateModel
            {
                StartFileType = X.ToEnum<TransFileType>(),
                Message = "0",
                CancelCommand = new RelayCommand<TranslateModel>(model =>
                {
                    // The CancelCommand of a summary row does not stop any translation. It
                    // unchecks every checked visible row whose StartFileType matches that summary
                    // row.
                    TranslateModels.Where(Y => Y.StartFileType == model.StartFileType && Y.IsChecked).ForEach(Z =>
                    {
                        Z.IsChecked = false;
                    });
                })
            });
            SelectedModels = new ObservableCollection<TranslateModel>(Selects);
        }
        /// <summary>
        /// Renumbers rows as 1-based positions in each list, so after the middle row of three is
        /// removed, the others become 1 and 2. A row object held by both lists ends with its
        /// AllModels position, because that pass runs second.
        /// </summary>
        private void UpdateIndexs()
        {
            if (TranslateModels != null && TranslateModels.Any())
                TranslateModels.ForEach(Y => { Y.Index = translateModels.IndexOf(Y) + 1; });
            if (AllModels != null && AllModels.Any())
                AllModels.ForEach(Y => { Y.Index = AllModels.IndexOf(Y) + 1; });
        }

        private void SplitTranslated(string fileName, TranslateModel TranslateModel)
        {

        }

        /// <summary>
        /// Set by CancelTranslatesCommand and read by the batch loop before each row starts. It is
        /// cleared when a batch or a single-row run finishes.
        /// </summary>
        bool IsCancelAll { get; set; }

        /// <summary>
        /// The full, unfiltered row list. FilterFilesCommand builds TranslateModels from it, and
        /// the delete commands match rows between the two lists by Index.
        /// </summary>
        public List<TranslateModel> AllModels { get; set; } = new List<TranslateModel>();

        /// <summary>
        /// Langs is filled before either selector is set, because the swap logic in the setters
        /// looks codes up in Langs. The user configuration is matched on the lowercased user name,
        /// and First throws when no language matches the saved code.
        /// </summary>
        private async Task GetDefaultLang()
        {
            Langs = new ObservableCollection<FlagModel>(await this.GetUserFlagsWithAll());
            var currentCfg = LocalClientService.GetUserConfiguration((Y, K) => Y == CacheService.Current.User.UserName.ToLower());
            SourceLang = Langs.First(X => X.LangCode == currentCfg.SoureLangCode);
            TargetLang = Langs.First(X => X.LangCode == currentCfg.TargetLangCode);
        }

        /// <summary>
        /// Maps each language entry's Value, used as the language code, to a flag model with a
        /// localized name. An empty list throws, which UseDirectoryLayout catches and logs.
        /// </summary>
        public async Task<List<FlagModel>> GetUserFlagsWithAll()
        {
            var languages = await ClientManager.Proxy.GetUserLanguageTypeList(null);
            if (languages.Any())
            {
                return languages.Select(x =>
                                new FlagModel
                                {
                                    LangCode = x.Value,
                                    Name = GetFlagNameWithLangCode(x.Value)
                                }).ToList();
            }
            else
            {
                throw new Exception("GetUserLanguageTypeList Error!");
            }
        }

        /// <summary>
        /// Reads the localized name by reflection: code "en" looks up the LangUnit property
        /// StringFlags_EN and reads it from LanguageManager.Lang.
        /// </summary>
        public string GetFlagNameWithLangCode(string code)
        {
            var langProps = typeof(LangUnit).GetProperties();

            return langProps.FirstOrDefault(T => T.Name == "StringFlags_" + code.ToUpper()).GetValue(LanguageManager.Lang).ToString();
        }

        /// <summary>
        /// Offers five bilingual layouts and preselects the one cached in CacheService. When the
        /// cached value is not among them, DoubleLangItem keeps its previous value.
        /// </summary>
        void GetDefaultDoubleLang()
        {
            DoubleLangItems = new ObservableCollection<DoubleLangVModel>
            {
                new DoubleLangVModel
                {
                    DoubleLangEnum = DoubleLangEnum.CloseDoubleLang,
                    Name = LanguageManager.Lang.StringMenu_EBilingualTypeNone,
                },
                new DoubleLangVModel
                {
                    DoubleLangEnum = DoubleLangEnum.BeforeParagraph,
                    Name = LanguageManager.Lang.StringMenu_EBilingualTypeCrossParagraphAndSourceFirst,
                },
                new DoubleLangVModel
                {
                    DoubleLangEnum = DoubleLangEnum.AfterParagraph,
                    Name = LanguageManager.Lang.StringMenu_EBilingualTypeCrossParagraphAndDestinationFirst,
                },
                new DoubleLangVModel
                {
                    DoubleLangEnum = DoubleLangEnum.BeforePage,
                    Name = LanguageManager.Lang.StringMenu_EBilingualTypeCrossPageAndSourceFirst,
                },
                new DoubleLangVModel
                {
                    DoubleLangEnum = DoubleLangEnum.AfterPage,
                    Name = LanguageManager.Lang.StringMenu_EBilingualTypeCrossPageAndDestinationFirst,
                },
            };

            if (DoubleLangItems.Any(x => x.DoubleLangEnum == CacheService.Current.DoubleLangEnum))
            {
                DoubleLangItem = DoubleLangItems.Single(x => x.DoubleLangEnum == CacheService.Current.DoubleLangEnum);
                DoubleLangItem.IsChecked = true;
            }
        }

        void GetDefaultTranslateMode()
        {
            TranslateModes = new ObservableCollection<MenuInfoVModel>
            {
                    new MenuInfoVModel
                    {
                        Header = LanguageManager.Lang.StringMenu_ExactMode,
                        Tag = "Exact",
                    },
                    new MenuInfoVModel
                    {
                        Header = LanguageManager.Lang.StringMenu_NormalMode,
                        Tag = "Normal",
                    },
                    new MenuInfoVModel
                    {
                        Header = LanguageManager.Lang.StringMenu_OCRMode,
                        Tag = "OCR",
                    },
            };
            // Tags are matched by text against the cached mode's ToString(). For example, a cached
            // value printing "OCR" selects the OCR entry. With no match, TranslateMode is left as
            // it was.
            if (TranslateModes.Any(x => x.Tag.ToString() == CacheService.Current.TranslateMode.ToString()))
            {
                TranslateMode = TranslateModes.Single(x => x.Tag.ToString() == CacheService.Current.TranslateMode.ToString());
            }
        }

        /// <summary>
        /// Output formats for PDF and image results, keyed 0 to 3, with Auto checked by default.
        /// </summary>
        void GetDefaultSplitInfo()
        {
            FileTypes = new ObservableCollection<KeyValueModel<int, FileTypeV2Model>>
            {
                new KeyValueModel<int, FileTypeV2Model>(0, new FileTypeV2Model
                {
                    FileType=TgtFileTypeForPdfOrImage.Auto,
                    IsChecked=true,
                    Name=LanguageManager.Lang.StringLabel_ConverterAuto,
                }),
                new KeyValueModel<int, FileTypeV2Model>(1, new FileTypeV2Model
                {
                    FileType=TgtFileTypeForPdfOrImage.TarWord,
                    IsChecked=false,
                    ImagePath="/Client.Common;component/Images/Common/WordE.png",
                    Name=LanguageManager.Lang.StringLabel_ConverterDocx,
                }),
                new KeyValueModel<int, FileTypeV2Model>(2, new FileTypeV2Model
                {
                    FileType=TgtFileTypeForPdfOrImage.TarExcel,
                    ImagePath="/Client.Common;component/Images/Common/ExcelE.png",
                    Name=LanguageManager.Lang.StringLabel_ConverterXlsx,
                }),
                new KeyValueModel<int, FileTypeV2Model>(3, new FileTypeV2Model
                {
                    FileType=TgtFileTypeForPdfOrImage.TarPwe,
                    ImagePath="/Client.Common;component/Images/Common/PPTE.png",
                    Name=LanguageManager.Lang.StringLabel_ConverterPptx,
                }),
            };

            FileType = FileTypes.First();
        }

        /// <summary>
        /// Builds the row lists from paths. Every row starts from the user's saved default
        /// languages and the cached bilingual and mode settings, not from the current selectors.
        /// </summary>
        private void AllFilesLayout(string[] files)
        {
            Client.MapModels.UserConfigurationVModel currentCfg = LocalClientService.GetUserConfiguration((Y, K) =>
            {
                return Y == CacheService.Current.User.UserName.ToLower();
            });
            var sourcecode = currentCfg.SoureLangCode;
            var targetcode = currentCfg.TargetLangCode;

            var doublelang = DoubleLangStringConverter(CacheService.Current.DoubleLangEnum.ToString());
            var translatemode = TranslateModeStringConverter(CacheService.Current.TranslateMode.ToString());
            // Index comes from IndexOf on the input array, so a repeated path shares the first
            // occurrence's number. For example, [a, b, a] gets 1, 2, 1. Assigning through the
            // setter also attaches the change handler and locks further loading.
            TranslateModels = new ObservableCollection<TranslateModel>(files.Select(x => new TranslateModel
            {
                SourcePath = x,
                StartFileType = GetFileType(Path.GetExtension(x)),
                Index = files.ToList().IndexOf(x) + 1,
                SourceLang = sourcecode,
                TargetLang = targetcode,
                DoubleLangType = doublelang,
                HasChilds = false,
                TranslateMode = translatemode
            }));
            // AllModels is set from Clone() of the new rows. OpenFileDics is regrouped from the
            // same paths so that the layout toggle can rebuild them.
            AllModels = TranslateModels.ToList().Clone();
            OpenFileDics = files.GroupBy(x => Path.GetDirectoryName(x)).ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>
        /// Maps a UI mode tag, ignoring case, to the name stored on a row. For example, "Exact"
        /// becomes "ExactMode". Any unknown tag gives "None".
        /// </summary>
        public string TranslateModeStringConverter(string tag)
        {
            switch (tag.ToLower())
            {
                case "normal":
                    return "NormalMode";
                case "exact":
                    return "ExactMode";
                case "ocr":
                    return "OCRMode";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Second step of the mode mapping, from the row's stored name to the TranslateMode enum
        /// name parsed in TranslateSingle. The full chain runs "Normal" to "NormalMode" to
        /// "OptimizeSpeed".
        /// </summary>
        public string TranslateModeStringConverter2(string mode)
        {
            switch (mode.ToLower())
            {
                case "normalmode":
                    return "OptimizeSpeed";
                case "exactmode":
                    return "OptimizeQuality";
                case "ocrmode":
                    return "Ocr";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Maps a DoubleLangEnum name to the EBilingualType name parsed in TranslateSingle, for
        /// example "AfterPage" to "CrossPageAndDestinationFirst". The match is case-sensitive, and
        /// any other text gives "None".
        /// </summary>
        public string DoubleLangStringConverter(string localdl)
        {
            switch (localdl)
            {
                case "CloseDoubleLang":
                    return "None";
                case "BeforeParagraph":
                    return "CrossParagraphAndSourceFirst";
                case "AfterParagraph":
                    return "CrossParagraphAndDestinationFirst";
                case "BeforeSentence":
                    return "CrossSentenceAndSourceFirst";
                case "AfterSentence":
                    return "CrossSentenceAndDestinationFirst";
                case "BeforePage":
                    return "CrossPageAndSourceFirst";
                case "AfterPage":
                    return "CrossPageAndDestinationFirst";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Classifies a file by its extension, which must include the dot, ignoring case. It is
        /// also used on a finished result's path to set CompleteFileType.
        /// </summary>
        public TransFileType GetFileType(string fileType)
        {
            var tranType = TransFileType.NotSupport;
            switch (fileType.ToLower())
            {
                case ".pdf":
                    tranType = TransFileType.Pdf;
                    break;
                case ".odt":
                    tranType = TransFileType.Odt;
                    break;
                case ".txt":
                    tranType = TransFileType.Text;
                    break;
                case ".bmp":
                case ".jpeg":
                case ".jpg":
                case ".gif":
                case ".jfif":
                case ".jp2":
                case ".png":
                case ".tif":
                case ".tiff":
                    tranType = TransFileType.ImageShow;
                    break;
                case ".doc":
                case ".docx":
                    tranType = TransFileType.WordOrDocx;
                    break;
                case ".ppt":
                case ".pptx":
                    tranType = TransFileType.Powerpoint;
                    break;
                case ".xls":
                case ".xlsx":
                    tranType = TransFileType.Excel;
                    break;
                default:
                    // Any other extension containing "htm", such as ".html" or ".xhtml", counts as
                    // Html. Everything else stays NotSupport.
                    var x = fileType.ToLower();
                    if (x.Contains("htm"))
                    {
                        tranType = TransFileType.Html;
                    }
                    break;
            }

            return tranType;
        }

        /// <summary>
        /// Several CanExecute delegates here also update state: counts, the header checkbox, and
        /// which option groups the panel shows. That state therefore refreshes whenever WPF
        /// requeries the commands.
        /// </summary>
        public void InitCommands()
        {
            DropErrorAction = () =>
            {
                IsCanGetFile = true;
                IsGetFilesBusy = false;
            };

            BeforeHandleDropFileAction = () =>
            {
                IsCanGetFile = false;
                IsGetFilesBusy = true;
            };

            // Opening the result file and opening its folder differ only in the flag passed with
            // TargetPath.
            OpenFileCommand = new RelayCommand<TranslateModel>(model =>
            {
                LocalClientService.OpenTransletedFile(model.TargetPath, false);
            });

            OpenDirCommand = new RelayCommand<TranslateModel>(model =>
            {
                LocalClientService.OpenTransletedFile(model.TargetPath, true);
            });

            // Clears the busy flags before laying out. Once rows exist, the IsCanGetFile setter
            // forces loading back off. A null or empty drop only shows an info message.
            DropEndCommand = new RelayCommand<List<string>>((files) =>
            {
                IsCanGetFile = true;
                IsGetFilesBusy = false;
                if (files != null && files.Any())
                {
                    AllFilesLayout(files.ToArray());
                    return;
                }

                MessageBase.Info("No files!");
            });

            RemoveSelectedCommand = new RelayCommand(() =>
            {
                // This query is lazy and reads Index. It is turned into a list before any row is
                // removed from TranslateModels.
                var selected = TranslateModels.Where(X => X.IsChecked).Select(X => X.Index);
                // When the checked count equals the full list's count, both lists are cleared in
                // one step instead of being removed row by row.
                if (selected.Count() == AllModels.Count)
                {
                    AllModels.Clear();
                    TranslateModels.Clear();
                    IsAllCheckedForCurrentPage = false;
                    return;
                }
                

                AllModels.Where(X => selected.Any(Y => Y == X.Index)).ToList().ForEach(X =>
                {
                    AllModels.Remove(X);
                });

                selected.ToList().ForEach(X => {
                    // Single needs exactly one visible row carrying each checked Index.
                    TranslateModels.Remove(TranslateModels.Single(y => y.Index == X));
                });

                if (AllModels.Any() == false)
                {
                    IsAllCheckedForCurrentPage = false;
                }
                UpdateIndexs();
            });

            // Empties both lists. The CanExecute delegate allows it only when rows exist and none
            // is Translating or Canceling.
            ClearTranslateListCommand = new RelayCommand(() =>
            {
                AllModels.Clear();
                TranslateModels.Clear();
                IsAllCheckedForCurrentPage = false;
            },
            () =>
            {
                if (TranslateModels != null && TranslateModels.Any())
                {
                    if (!TranslateModels.Any(X => X.Status == TranslateStatus.Translating)
                    && !TranslateModels.Any(X => X.Status == TranslateStatus.Canceling))
                    {
                        return true;
                    }                    
                }
                return false;
            });

            // Shows the row's Message, which TranslateSingle fills with the exception text when a
            // translation fails.
            ShowInfoCommand = new RelayCommand<TranslateModel>(model =>
            {
                MessageBase.Info(model.Message);
            });

            // Rebuilds the visible list from AllModels. The rows kept are the same objects as in
            // AllModels, so checking them also marks the full list.
            FilterFilesCommand = new RelayCommand(() =>
            {
                if (AllModels != null && AllModels.Any())
                {
                    var ischecked = IsAllCheckedForCurrentPage;

                    if (string.IsNullOrEmpty(SearchText))
                    {
                        // A null search is turned into an empty string. Contains("") is true, so
                        // an empty search keeps every row.
                        SearchText = string.Empty;
                    }

                    // The search ignores case and matches anywhere in the full path; when file
                    // extensions are selected, only rows with one of them are kept.
                    TranslateModels = new ObservableCollection<TranslateModel>(AllModels.Where(X => X.SourcePath.ToLower().Contains(SearchText.ToLower())
                        && (SelectedFileExtessions == null || SelectedFileExtessions.Any() == false || SelectedFileExtessions.Contains(Path.GetExtension(X.SourcePath).ToLower()))).ToList());

                    // If the header checkbox was on before filtering, every row of the new list is
                    // checked too, so the checkbox stays accurate.
                    if (ischecked)
                    {
                        TranslateModels.ForEach(X=> { X.IsChecked = true; });
                    }
                }
            });

            // Raises IsCancelAll so that the batch loop stops before its next row. It also runs
            // the CancelCommand of the row now Translating, which TranslateSingle bound to that
            // run's token.
            CancelTranslatesCommand = new RelayCommand(() =>
            {
                IsCancelAll = true;
                var current = TranslateModels.SingleOrDefault(x => x.Status == TranslateStatus.Translating);
                current?.CancelCommand.Execute(current);
            }, () =>
             {
                 // Side effect of CanExecute: it refreshes the selected and total counts and each
                 // kind's checked count.
                 if (TranslateModels != null && TranslateModels.Any())
                 {
                     SelectedCount = TranslateModels.Count(X => X.IsChecked);
                     AllCount = TranslateModels.Count;
                 }
                 else
                 {
                     SelectedCount = AllCount = 0;
                 }

                 if (SelectedModels != null && SelectedModels.Any() && TranslateModels != null)
                 {
                     SelectedModels.ForEach(X =>
                     {
                         X.Message = TranslateModels.Count(Y => Y.StartFileType == X.StartFileType && Y.IsChecked).ToString();
                     });
                 }

                 // Enabled only while a run is busy and no files are being collected.
                 return IsBusy && !IsGetFilesBusy;
             });


            // Removes the row from both lists, matching AllModels by Index, and then renumbers.
            // The CanExecute delegate always allows it.
            DeleteCurrentTranslateCommand = new RelayCommand<TranslateModel>(model =>
            {
                AllModels.Remove(AllModels.Single(X => X.Index == model.Index));
                TranslateModels.Remove(model);
                UpdateIndexs();
            }, model =>
           {
               return true;
           });

            // Runs one row with a progress of 1 of 1. The completion callback clears the busy
            // state and progress and asks WPF to requery commands. It then posts
            // "UpdateLeftWordsCount". The command is disabled while anything is busy.
            StartCurrentTranslateCommand = new RelayCommand<TranslateModel>(async model =>
            {
                CurrentTranslateIndex = 1;
                TotalTranslateCount = 1;
                await TranslateSingle(model, () =>
                {
                    IsBusy = false;
                    IsCancelAll = false;
                    BusyPercent = 0.0;
                    CurrentTranslateIndex = TotalTranslateCount = 0;
                    CommandManager.InvalidateRequerySuggested();
                    MessageBase.Notify("UpdateLeftWordsCount", "");
                });
            }, model => !IsBusy);

            StartTranslatesCommand = new RelayCommand(async () =>
            {
                await TranslateMutils();
            }, () =>
            {
                // Picks the option groups the panel offers from the kinds of checked files. The
                // first matching branch wins. For example, all PDFs show split and output types,
                // all images show output types only, and all Word files show split only.
                if (SetTranslateOptionsViewModel != null)
                {
                    if (TranslateModels != null && TranslateModels.Any())
                    {
                        // Any checked file without split support hides both groups. With nothing
                        // checked this Any is false, and the next All is true on an empty set, so
                        // both groups are shown.
                        if (TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.IsSplitSet(x.SourcePath) != true))
                        {
                            SetTranslateOptionsViewModel.IsShowSplit = false;
                            SetTranslateOptionsViewModel.IsShowTypes = false;
                        }
                        else if (TranslateModels.Where(X => X.IsChecked).All(x => LocalHelper.LocalHelper.isPdf(x.SourcePath)))
                        {
                            SetTranslateOptionsViewModel.IsShowSplit = true;
                            SetTranslateOptionsViewModel.IsShowTypes = true;
                        }
                        else if (TranslateModels.Where(X => X.IsChecked).All(x => LocalHelper.LocalHelper.isImage(x.SourcePath)))
                        {
                            SetTranslateOptionsViewModel.IsShowSplit = false;
                            SetTranslateOptionsViewModel.IsShowTypes = true;
                        }
                        else if (TranslateModels.Where(X => X.IsChecked).All(x => LocalHelper.LocalHelper.isWord(x.SourcePath)))
                        {
                            SetTranslateOptionsViewModel.IsShowTypes = false;
                            SetTranslateOptionsViewModel.IsShowSplit = true;                            
                        }
                        else if (TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.isWord(x.SourcePath))
                            && TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.isPdf(x.SourcePath))
                            && !TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.isImage(x.SourcePath)))
                        {
                            SetTranslateOptionsViewModel.IsShowTypes = false;
                            SetTranslateOptionsViewModel.IsShowSplit = true;
                        }
                        else if (TranslateModels.Where(X => X.IsChecked).Any(x => !LocalHelper.LocalHelper.isWord(x.SourcePath))
                            && TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.isPdf(x.SourcePath))
                            && TranslateModels.Where(X => X.IsChecked).Any(x => LocalHelper.LocalHelper.isImage(x.SourcePath)))
                        {
                            SetTranslateOptionsViewModel.IsShowSplit = false;
                            SetTranslateOptionsViewModel.IsShowTypes = true;
                        }
                        else
                        {
                            SetTranslateOptionsViewModel.IsShowSplit = false;
                            SetTranslateOptionsViewModel.IsShowTypes = false;
                        }
                    }
                }

                // Starting requires at least one checked row and no row in Translating or
                // Canceling.
                if (TranslateModels != null)
                {
                    if (TranslateModels.Any(X => X.IsChecked == true))
                    {
                        if (!TranslateModels.Any(X => X.Status == TranslateStatus.Translating)
                        && !TranslateModels.Any(X => X.Status == TranslateStatus.Canceling))
                        {
                            return true;
                        }
                    }
                }

                return false;
            });

            DeleteSelectItemsCommand = new RelayCommand(() =>
            {
                // The checked rows are copied with ToList first, so removing them does not change
                // the collection being enumerated. AllModels loses the same rows, matched by Index.
                TranslateModels.Where(X => X.IsChecked).ToList().ForEach(X =>
                {
                    AllModels.RemoveAll(Y => Y.Index == X.Index);
                    TranslateModels.Remove(X);
                });
                UpdateIndexs();
            }, () =>
            {
                // Deleting is offered only while at least one visible row is checked.
                return (TranslateModels != null && TranslateModels.Any(X => X.IsChecked));
            });

            // Sets every visible row's check to the header value. CanExecute recomputes the header
            // from the rows, so a manual row change keeps it in sync.
            ChangedCheckedAllCommand = new RelayCommand<bool>(ischecked =>
            {
                TranslateModels.ForEach(x =>
                 {
                     x.IsChecked = ischecked;
                 });
            }, (ischceked) =>
            {
                if (TranslateModels != null && TranslateModels.Any())
                {
                    IsAllCheckedForCurrentPage = TranslateModels.All(X => X.IsChecked == true);
                }
                return TranslateModels != null && TranslateModels.Any();
            });

            // True loads the default selectors through UseDirectoryLayout and leaves the rows
            // untouched. False rebuilds the rows from OpenFileDics, grouped by folder, which
            // resets their per-row settings to the cached defaults.
            ChangedLayoutCommand = new RelayCommand<bool>(val =>
            {
                if (val)
                {
                    UseDirectoryLayout();
                    return;
                }

                if (OpenFileDics.Any())
                {
                    AllFilesLayout(OpenFileDics.SelectMany(x => x.Value).ToArray());
                }
            });

            // Makes sure the options view model exists when at least one row is checked.
            ShowTranslateOptions4MutilCommand = new RelayCommand(() =>
            {
                var temp = TranslateModels.Where(x => x.IsChecked).ToList();

                if (temp.Any())
                {
                    SetTranslateOptionsViewModel = SetTranslateOptionsViewModel ?? new SetTranslateOptionsViewModel();
                }

            });

            ShowTranslateOptionsCommand = new RelayCommand<TranslateModel>(model =>
             {

             });

            // The file collection runs through ExecuteRequestHandleAsync. Its callback flag b
            // drives the busy state: loading is locked while b is true. A non-empty result is then
            // laid out as rows.
            OpenFilesToTranslateCommand = new RelayCommand(async () =>
            {
                OpenFileDialogEx dialog = LocalHelper.LocalHelper.GetDirSelectFiles();

                if (dialog != null)
                {
                    var returnvalue = await this.ExecuteRequestHandleAsync(GetAllFiles(dialog), "GetDirSelectFiles", null, false, true, b =>
                    {
                        IsCanGetFile = !b;
                        IsGetFilesBusy = b;
                    });
                    if (returnvalue != null && returnvalue.Any())
                    {
                        AllFilesLayout(returnvalue.ToArray());
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the thread pool. Each selected name is joined to the dialog's folder, and both
        /// lists then go through Distinct. A selected file is kept when its extension equals a
        /// filter, ignoring case.
        /// </summary>
        private Task<List<string>> GetAllFiles(OpenFileDialogEx o)
        {
            return Task.Run(() =>
            {
                string[] Filters = LocalHelper.LocalHelper.TranslateFileFormats.Split(',');
                var allpath = o.FileNames.Select(X => Path.Combine(o.SelectPath, X)).ToList();

                var FileInfos = allpath.Select(str => new FileInfo(str)).ToList();

                // A selected name that is an existing folder adds every file beneath it, at any
                // depth, that matches "*" plus a filter. For example, folder docs with filter
                // ".pdf" adds each PDF under docs.
                return FileInfos.Where(@file => Filters.ToList().Any(f => f.ToLower() == @file.Extension.ToLower()))
                                .Select(t => t.FullName).Concat(FileInfos.Where(@file => Directory.Exists(@file.FullName)).ToList()
                                .SelectMany(@file => Filters.SelectMany(filte => Directory.GetFiles(@file.FullName, "*" + filte, SearchOption.AllDirectories)))).ToList().Distinct().ToList();
            });
        }

        /// <summary>
        /// This is async void, so nothing awaits it. The other three default loaders run even when
        /// loading the languages throws.
        /// </summary>
        private async void UseDirectoryLayout()
        {
            try
            {
                await GetDefaultLang();
            }
            catch (Exception ex)
            {
                // A failed or empty language list is logged and leaves the languages unset.
                Log.Error("GetUserLanguageTypeList", ex);
            }

            GetDefaultDoubleLang();
            GetDefaultTranslateMode();
            GetDefaultSplitInfo();
        }

        /// <summary>
        /// Translates one row and awaits its completion. It sets IsBusy but never clears it: the
        /// Complete callback or the batch loop does that. Afterwards it resets the row's split
        /// counters and clears TranslateModel.
        /// </summary>
        private async Task TranslateSingle(TranslateModel model, Action Complete, Action Successed = null, Action Failed = null, Action Canceled = null)
        {
            TranslateModel = model;
            IsBusy = true;
            // Progress callback. When a split file reports a nested BeginTranslateSplit step,
            // Percent first takes the nested value. The step's overall percent is then written
            // anyway, rounded, with NaN read as 0. For example, 42.6 gives "43" and then 43.
            Func<StepInfo<CS_MergeTranslateStep>, Task> BackAction = (step) =>
            {
                switch (step.Child?.Name)
                {
                    case CS_MergeTranslateStep.BeginTranslateSplit:
                        var child = ((StepInfo)step.Child).Child.To<CS_TranslateStep>();
                        switch (child.Child.Name)
                        {
                            default:
                                if (model.TotalSplitCount > 1)
                                {
                                    model.Percent = ((StepInfo)step.Child).Child.Percent;
                                }
                                break;
                        }
                        break;
                }
                string current = double.IsNaN(step.Percent) ? "0" : step.Percent.ToString("F0");

                model.Percent = double.Parse(current);

                return Task.CompletedTask;
            };           

            // Receives the number of parts the file was split into. IsSplit is true only for more
            // than one part.
            Func<int, Task> BackCountAction = (count) =>
            {
                model.TotalSplitCount = count;
                model.IsSplit = count > 1;
                return Task.CompletedTask;
            };

            // Each finished part moves CurrentSplitIndex forward but never past the total. With 3
            // parts it goes 0, 1, 2, 3 and then stays at 3.
            Func<string, Task> splitFileTranslateAction = (str) =>
            {
                if (model.TotalSplitCount > 1 && model.TotalSplitCount != model.CurrentSplitIndex)
                    model.CurrentSplitIndex++;
                return Task.CompletedTask;
            };

            // A new token source is made for each run. Its token goes into the request, and the
            // row's cancel command below cancels it.
            var cancelTokenSource = new CancellationTokenSource();

            // The anonymous object gathers every value once, for logging (its ToString lists them)
            // and to fill TranslateParam. tgtDir falls back to the stored "TranslatePath" value
            // when the row has no folder. splitPages is null unless pre-split is on.
            var translateParam = new
            {
                messageId = Guid.NewGuid(),
                isDetectSrcLanguage = IsDetectSourceLang,
                srcFullPath = model.SourcePath,
                tgtDir = model.TranslateDir ?? LocalClientService.GetDicStrsTableData("TranslatePath"),
                tgtFileTypeForPdfOrImage = model.OutputType.ToString().ToEnum<TgtFileTypeForPdfOrImage>(),
                srcLanguageType = model.SourceLang.ToEnum<LanguageType>(),
                tgtLanguageType = model.TargetLang.ToEnum<LanguageType>(),
                IsDebug = CacheService.Current.IsDebug,
                translateMode = TranslateModeStringConverter2(model.TranslateMode).ToEnum<TranslateMode>(),
                splitPages = model.IsPreSplit ? (int?)model.PreSplitCount : null,
                token = cancelTokenSource.Token,
                RunMode = RunMode.Standard,
                BilingualType = model.DoubleLangType.ToEnum<EBilingualType>(),
            };

            TranslateParam param = new TranslateParam()
            {
                MessageId = translateParam.messageId,
                IsDetectSrcLanguage = translateParam.isDetectSrcLanguage,
                SrcFullPath = translateParam.srcFullPath,
                TgtDir = translateParam.tgtDir,
                TgtFileTypeForPdfOrImage = translateParam.tgtFileTypeForPdfOrImage,
                SrcLanguageType = translateParam.srcLanguageType,
                TgtLanguageType = translateParam.tgtLanguageType,
                BilingualType = translateParam.BilingualType,
                EngineType = null,
                RunMode = translateParam.RunMode,
                TranslateMode = translateParam.translateMode,
                SplitPages = translateParam.splitPages,
                PreviousPages=default(int?),
            };
            // The output folder must exist before the request is sent. If it cannot be created,
            // this can switch TgtDir to the source file's folder.
            HandleTargetDir(param);
            model.Status = TranslateStatus.Translating;
            Log.Info("TranslateSingle ->" + translateParam.ToString(), null);
            // Replaces the row's CancelCommand, so the toolbar, the message handler and the row
            // button all cancel this run's token. The guard cancels only once and marks the row
            // Canceling.
            model.CancelCommand = new RelayCommand<TranslateModel>(_model =>
            {
                if (!cancelTokenSource.IsCancellationRequested)
                {
                    cancelTokenSource.Cancel();
                    _model.Status = TranslateStatus.Canceling;
                }
            });

            // The run is recorded as a local event before the request. The success, failure and
            // cancel callbacks below close that record with their own outcome.
            var cache = LocalClientService.RecordLocalEvent("Translate", model.SourcePath);
            BusyMessage = model.SourcePath;
            await TranslateSingleFromView(param, @file =>
            {
                model.Status = TranslateStatus.Successed;
                model.CompleteFileType = GetFileType(Path.GetExtension(@file));
                model.TargetPath = @file;
                LocalClientService.SuccessedLocalEvent(@file, model.SourcePath, "Translate");
                Successed?.Invoke();
                BusyMessage = model.SourcePath + "->Successed";
            }, ex =>
             {
                 model.Status = TranslateStatus.Failed;
                LocalClientService.CancelOrFailedLocalEvent("Failed", "Translate", ex);
                 model.Message = ex.Message;
                 Failed?.Invoke();
                 BusyMessage = model.SourcePath + "->Failed";
             }, () =>
             {
                 model.Status = TranslateStatus.Canceled;
                 LocalClientService.CancelOrFailedLocalEvent("Canceled", "Translate");
                 Canceled?.Invoke();
                 BusyMessage = model.SourcePath + "->Canceled";
             }, 
             BackAction,
             BackCountAction,            
             splitFileTranslateAction,
             translateParam.token);

            // A 200 ms pause follows the request, before Complete runs and the split state is
            // reset.
            await Task.Delay(200);
            
            Complete?.Invoke();
            model.IsSplit = false;
            model.CurrentSplitIndex = 0;
            model.TotalSplitCount = 0;
            TranslateModel = null;
        }

        /// <summary>
        /// Creates the target folder if it is missing. On any error it logs, switches to the source
        /// file's folder and tries again.
        /// </summary>
        private static void HandleTargetDir(TranslateParam TranslateParam)
        {
            try
            {
                if (!Directory.Exists(TranslateParam.TgtDir))
                    Directory.CreateDirectory(TranslateParam.TgtDir);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                TranslateParam.TgtDir = Path.GetDirectoryName(TranslateParam.SrcFullPath);
                HandleTargetDir(TranslateParam);
            }
        }

        /// <summary>
        /// Works on a snapshot of the checked rows, marked Ready and run one after another.
        /// BusyPercent is set after each row: with 4 rows it goes 25, 50, 75, 100. A cancel stops
        /// the running row through its token and ends the loop before the next one.
        /// </summary>
        private async Task TranslateMutils()
        {
            var models = TranslateModels.Where(x => x.IsChecked).ToList();
            models.ForEach(X => { X.Status = TranslateStatus.Ready; });
            IsBusy = true;
            TotalTranslateCount = models.Count;
            for(int i = 0; i< models.Count;i++)
            {
                CurrentTranslateIndex = i + 1;
                if(IsCancelAll)
                {
                    // The rows from this loop position on have not run yet, so they are marked
                    // Canceled; the rows before it keep the status they finished with.
                    models.Skip(i).ForEach(x =>
                    {
                        x.Status = TranslateStatus.Canceled;
                    });
                    break;
                }
                var model = models[i];                                
                BusyMessage = model.SourcePath + "-> Translating...";
                await TranslateSingle(model, () => { });
                BusyMessage = model.SourcePath + "-> Complete ...";
                BusyPercent = (i + 1) / (double)models.Count * 100;
                await Task.Delay(200);
            }
            // Shared run state is cleared only after the loop ends, whether it finished or stopped
            // on cancel.
            IsBusy = false;
            IsCancelAll = false;
            BusyPercent = 0.0;
            CommandManager.InvalidateRequerySuggested();
            CurrentTranslateIndex = TotalTranslateCount = 0;
            TranslateModel = null;
        }

        /// <summary>
        /// Awaits MergeTranslateFileAsync through ExecuteRequestHandleAsync. The error callback
        /// sends OperationCanceledException and TaskCanceledException to canceled and any other
        /// exception to Failed. A non-empty returned path counts as success and is passed to
        /// Successes, and the value is returned as it is.
        /// </summary>
        public async Task<string> TranslateSingleFromView(TranslateParam TranslateParam, Action<string> Successes, Action<Exception> Failed, Action canceled, Func<StepInfo<CS_MergeTranslateStep>, Task> cb = null, Func<int, Task> splitCount = null, Func<string, Task> splitFileTranslated = null, CancellationToken token = default(CancellationToken))
        {
            var returnvalue = await this.ExecuteRequestHandleAsync(ClientManager.MergeTranslateFileAsync(TranslateParam, cb, splitCount, splitFileTranslated, token), "MergeTranslateFileAsync", exception =>
             {
                 if (exception is OperationCanceledException || exception is TaskCanceledException)
                     canceled();
                 else
                     Failed(exception);
             }, false, false, null);

            if (!string.IsNullOrEmpty(returnvalue))
            {
                Successes(returnvalue);
            }

            return returnvalue;
        }
    }
}
