/*
 * A bindable row of the translation list, where every property stores its field and raises
 * PropertyChanged under its own name. A row either describes one source file, with its languages,
 * layout, mode, split and output options and its progress, or, as a summary row, counts a file
 * type through StartFileType, Message and CancelCommand. Clone copies every writable property into
 * a fresh instance by reflection.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Client.Common.ViewModel;
using Client.EntityModels.Enums;
using Client.Modules.Components.Enums;

namespace Client.Modules.Components.Models
{
    /// <summary>
    /// A row of the file-translation list: a source file, its options and its progress.
    /// </summary>
    public class TranslateModel : ViewModelBase, ICloneable
    {
        /// <summary>
        /// Every setter in this class stores the field and then raises PropertyChanged without
        /// comparing old and new values, so assigning the same value still notifies bindings.
        /// </summary>
        bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; RaisePropertyChanged(nameof(IsChecked)); }
        }

        bool _IsRecentEdit;
        public bool IsRecentEdit
        {
            get { return _IsRecentEdit; }
            set { _IsRecentEdit = value; RaisePropertyChanged(nameof(IsRecentEdit)); }
        }

        /// <summary>
        /// Clone keeps Index as it is, so a copy reports the same position as its source until
        /// changed.
        /// </summary>
        int _Index;
        public int Index
        {
            get { return _Index; }
            set { _Index = value; RaisePropertyChanged(nameof(Index)); }
        }

        string _SourcePath;
        public string SourcePath
        {
            get { return _SourcePath; }
            set { _SourcePath = value; RaisePropertyChanged(nameof(SourcePath)); }
        }

        string _TargetPath;
        public string TargetPath
        {
            get { return _TargetPath; }
            set { _TargetPath = value; RaisePropertyChanged(nameof(TargetPath)); }
        }

        TransFileType _StartFileType;
        /// <summary>
        /// The type of the source file; on a summary row, the type it counts.
        /// </summary>
        public TransFileType StartFileType
        {
            get { return _StartFileType; }
            set { _StartFileType = value; RaisePropertyChanged(nameof(StartFileType)); }
        }

        /// <summary>
        /// A new row starts with both file types at NotSupport, the first TransFileType value,
        /// until they are set.
        /// </summary>
        TransFileType _CompleteFileType;
        public TransFileType CompleteFileType
        {
            get { return _CompleteFileType; }
            set { _CompleteFileType = value; RaisePropertyChanged(nameof(CompleteFileType)); }
        }

        string _SourceLang;
        public string SourceLang
        {
            get { return _SourceLang; }
            set { _SourceLang = value; RaisePropertyChanged(nameof(SourceLang)); }
        }

        string _TargetLang;
        public string TargetLang
        {
            get { return _TargetLang; }
            set { _TargetLang = value; RaisePropertyChanged(nameof(TargetLang)); }
        }

        /// <summary>
        /// Held as a string code; LangDisplayConverter with ConverterParameter DoubleLang turns it
        /// into shown text.
        /// </summary>
        string _DoubleLangType;
        public string DoubleLangType
        {
            get { return _DoubleLangType; }
            set { _DoubleLangType = value; RaisePropertyChanged(nameof(DoubleLangType)); }
        }

        /// <summary>
        /// Also a string code, shown through LangDisplayConverter with ConverterParameter
        /// TranslateMode.
        /// </summary>
        string _TranslateMode;
        public string TranslateMode
        {
            get { return _TranslateMode; }
            set { _TranslateMode = value; RaisePropertyChanged(nameof(TranslateMode)); }
        }

        bool _IsPreSplit;
        public bool IsPreSplit
        {
            get { return _IsPreSplit; }
            set { _IsPreSplit = value; RaisePropertyChanged(nameof(IsPreSplit)); }
        }

        int _PreSplitCount;
        public int PreSplitCount
        {
            get { return _PreSplitCount; }
            set { _PreSplitCount = value; RaisePropertyChanged(nameof(PreSplitCount)); }
        }

        bool _IsOutput;
        public bool IsOutput
        {
            get { return _IsOutput; }
            set { _IsOutput = value; RaisePropertyChanged(nameof(IsOutput)); }
        }

        int _OutputType;
        /// <summary>
        /// The split-output key: 0 Auto, 1 Word, 2 Excel, 3 PowerPoint.
        /// </summary>
        public int OutputType
        {
            get { return _OutputType; }
            set { _OutputType = value; RaisePropertyChanged(nameof(OutputType)); }
        }

        string _TranslateDir;
        /// <summary>
        /// The folder the translation is written to; null takes the TranslatePath setting.
        /// </summary>
        public string TranslateDir
        {
            get { return _TranslateDir; }
            set { _TranslateDir = value; RaisePropertyChanged(nameof(TranslateDir)); }
        }

        /// <summary>
        /// Starts at SourceDir, the first OutputDirType value.
        /// </summary>
        OutputDirType _OutputDirType;
        public OutputDirType OutputDirType
        {
            get { return _OutputDirType; }
            set { _OutputDirType = value; RaisePropertyChanged(nameof(OutputDirType)); }
        }

        bool _HasChilds;
        public bool HasChilds
        {
            get { return _HasChilds; }
            set { _HasChilds = value; RaisePropertyChanged(nameof(HasChilds)); }
        }

        /// <summary>
        /// Starts at Ready, the first TranslateStatus value. Bound through LangDisplayConverter
        /// with ConverterParameter Status, the value becomes its name, for example Failed, before
        /// LocalHelper.GetTranslateStatusWithName looks it up.
        /// </summary>
        TranslateStatus _Status;
        public TranslateStatus Status
        {
            get { return _Status; }
            set { _Status = value; RaisePropertyChanged(nameof(Status)); }
        }

        string _Message;
        /// <summary>
        /// The error of a failed row; on a summary row, the number of checked rows of its type.
        /// </summary>
        public string Message
        {
            get { return _Message; }
            set { _Message = value; RaisePropertyChanged(nameof(Message)); }
        }

        ICommand _CancelCommand;
        /// <summary>
        /// Cancels the row's running translation; on a summary row, unchecks the rows of its type.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _CancelCommand; }
            set { _CancelCommand = value; RaisePropertyChanged(nameof(CancelCommand)); }
        }

        double _Percent;
        public double Percent
        {
            get { return _Percent; }
            set { _Percent = value; RaisePropertyChanged(nameof(Percent)); }
        }

        bool _IsSplit;
        public bool IsSplit
        {
            get { return _IsSplit; }
            set { _IsSplit = value; RaisePropertyChanged(nameof(IsSplit)); }
        }

        int _TotalSplitCount;
        public int TotalSplitCount
        {
            get { return _TotalSplitCount; }
            set { _TotalSplitCount = value; RaisePropertyChanged(nameof(TotalSplitCount)); }
        }

        int _CurrentSplitIndex;
        public int CurrentSplitIndex
        {
            get { return _CurrentSplitIndex; }
            set { _CurrentSplitIndex = value; RaisePropertyChanged(nameof(CurrentSplitIndex)); }
        }

        /// <summary>
        /// A new row holding the same values, with no listeners of its own.
        /// </summary>
        public object Clone()
        {
            // The new row has its own PropertyChanged with no handlers and its own empty list of
            // registered messages, so nothing bound to or registered by this row follows the copy.
            var clone = new TranslateModel();
            // Takes every public property with a setter, including any ViewModelBase would add.
            // Values are assigned, not deep-copied, so the clone shares the same CancelCommand
            // instance as this row.
            foreach (var property in typeof(TranslateModel).GetProperties().Where(x => x.CanWrite))
            {
                // Goes through each setter, so the clone raises one PropertyChanged per property
                // while nothing listens yet.
                property.SetValue(clone, property.GetValue(this));
            }
            return clone;
        }
    }
}
