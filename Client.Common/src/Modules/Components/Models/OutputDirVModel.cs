using Client.Modules.Components.Enums;

namespace Client.Modules.Components.Models
{
    /// <summary>
    /// Where translations go: next to each source file or into the chosen folder.
    /// </summary>
    public class OutputDirVModel
    {
        public OutputDirType OutputDirType { get; set; }

        public string Name { get; set; }
    }
}
