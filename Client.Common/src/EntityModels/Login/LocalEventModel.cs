/*
 * Describes one client event for System.Text.Json, which writes a type discriminator, "event" for
 * this class and "translate" for LocalTransModel, so a list of events reads back into the right
 * types. Status and Message notify bindings on every set; Type, Info and Time are plain
 * properties.
 */
using System;
using System.Text.Json.Serialization;
using Client.Common.ViewModel;
using Client.Service.LocalService;

namespace Client.EntityModels.Login
{
    /// <summary>
    /// One recorded event of the client, such as a login or a translation.
    /// </summary>
    [JsonDerivedType(typeof(LocalEventModel), "event")]
    [JsonDerivedType(typeof(LocalTransModel), "translate")]
    public class LocalEventModel : ViewModelBase
    {
        public string Type { get; set; }

        public string Info { get; set; }

        string _Status;
        public string Status
        {
            get { return _Status; }
            set { _Status = value; RaisePropertyChanged(nameof(Status)); }
        }

        string _Message;
        public string Message
        {
            get { return _Message; }
            set { _Message = value; RaisePropertyChanged(nameof(Message)); }
        }

        public DateTime Time { get; set; }
    }
}
