using Client.EntityModels.Login;

namespace Client.Service.LocalService
{
    /// <summary>
    /// A recorded translation: the source file and, once it succeeds, the translated file.
    /// </summary>
    public class LocalTransModel : LocalEventModel
    {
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
    }
}
