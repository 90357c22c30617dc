using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using Client.Common.Base;
using Client.EntityModels.Login;
using Client.MapModels;
using Client.Service.LocalService;

namespace Client.Service.WcfService
{
    /// <summary>
    /// The client's local records: settings, user configurations, events and memories, kept in
    /// one JSON file in the user's local application-data folder.
    /// </summary>
    public class LocalClientService
    {
        public class LocalStore
        {
            public Dictionary<string, string> DicStrs { get; set; } = new Dictionary<string, string>();

            public List<UserConfigurationVModel> UserConfigurations { get; set; } = new List<UserConfigurationVModel>();

            public List<LocalEventModel> Events { get; set; } = new List<LocalEventModel>();

            public List<MFModel> Memories { get; set; } = new List<MFModel>();
        }

        private static readonly object locker = new object();

        private static LocalStore store;

        /// <summary>
        /// The translations recorded in this session, shown by the batch panel.
        /// </summary>
        public static ObservableCollection<LocalTransModel> TransList { get; } = new ObservableCollection<LocalTransModel>();

        private static string StorePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Client", "local.json"); }
        }

        private static LocalStore Store
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(StorePath) ? JsonSerializer.Deserialize<LocalStore>(File.ReadAllText(StorePath)) : new LocalStore();
                }
                return store;
            }
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllText(StorePath, JsonSerializer.Serialize(Store));
        }

        /// <summary>
        /// A saved setting; "TranslatePath" defaults to a Translated folder under Documents.
        /// </summary>
        public string GetDicStrsTableData(string key)
        {
            lock (locker)
            {
                if (Store.DicStrs.TryGetValue(key, out var value))
                {
                    return value;
                }
            }
            return key == "TranslatePath" ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Translated") : null;
        }

        /// <summary>
        /// The first saved configuration that match accepts (given its user name and itself), else
        /// the default one from Chinese to English.
        /// </summary>
        public UserConfigurationVModel GetUserConfiguration(Func<string, UserConfigurationVModel, bool> match)
        {
            lock (locker)
            {
                return Store.UserConfigurations.FirstOrDefault(x => match(x.UserName, x))
                    ?? new UserConfigurationVModel { SoureLangCode = "ZH", TargetLangCode = "EN" };
            }
        }

        /// <summary>
        /// Saves a new open event; a "Translate" one also joins the session's batch list, which is
        /// then told to scroll to its 1-based number.
        /// </summary>
        public LocalEventModel RecordLocalEvent(string type, string info)
        {
            LocalEventModel model = type == "Translate" ? new LocalTransModel { SourcePath = info } : new LocalEventModel();
            model.Type = type;
            model.Info = info;
            model.Time = DateTime.Now;
            lock (locker)
            {
                Store.Events.Add(model);
                Save();
            }
            if (model is LocalTransModel trans)
            {
                TransList.Add(trans);
                MessageBase.NotifyObject("ScrollToBatch", TransList.Count);
            }
            return model;
        }

        /// <summary>
        /// The saved events of a type, the newest for each Info.
        /// </summary>
        public List<LocalEventModel> GetLocalEvents(string type)
        {
            lock (locker)
            {
                return Store.Events.Where(x => x.Type == type).GroupBy(x => x.Info).Select(x => x.Last()).ToList();
            }
        }

        /// <summary>
        /// Closes the newest open event of the type for this source as Successed and keeps the
        /// translated file in the memories list.
        /// </summary>
        public void SuccessedLocalEvent(string file, string source, string type)
        {
            lock (locker)
            {
                var model = Store.Events.LastOrDefault(x => x.Type == type && x.Status == null && x.Info == source);
                if (model != null)
                {
                    model.Status = "Successed";
                    if (model is LocalTransModel trans)
                    {
                        trans.TargetPath = file;
                    }
                }
                Store.Memories.Add(new MFModel { Name = Path.GetFileName(file), FileNameComplete = file, Time = DateTime.Now });
                Save();
            }
        }

        public void CancelOrFailedLocalEvent(string status, string type, Exception ex = null)
        {
            lock (locker)
            {
                var model = Store.Events.LastOrDefault(x => x.Type == type && x.Status == null);
                if (model != null)
                {
                    model.Status = status;
                    model.Message = ex?.Message;
                }
                Save();
            }
        }

        /// <summary>
        /// The memories and translated files saved from one date to another, both included.
        /// </summary>
        public List<MFModel> GetMemories(DateTime from, DateTime to)
        {
            lock (locker)
            {
                return Store.Memories.Where(x => x.Time.Date >= from.Date && x.Time.Date <= to.Date).ToList();
            }
        }

        public void AddMemory(MFModel memory)
        {
            lock (locker)
            {
                Store.Memories.Add(memory);
                Save();
            }
        }

        /// <summary>
        /// Opens the file, or its folder with the file selected.
        /// </summary>
        public static void OpenTransletedFile(string path, bool openDir)
        {
            if (openDir)
            {
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
            else
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
        }
    }
}
