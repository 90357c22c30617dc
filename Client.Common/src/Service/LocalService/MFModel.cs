using System;
using Client.MapModels;

namespace Client.Service.LocalService
{
    /// <summary>
    /// A memory or a translated file in the memories list.
    /// </summary>
    public class MFModel : FileInfoVModel
    {
        public string Name { get; set; }

        public DateTime Time { get; set; }
    }
}
