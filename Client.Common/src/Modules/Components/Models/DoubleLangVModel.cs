using Client.Modules.Components.Enums;

namespace Client.Modules.Components.Models
{
    /// <summary>
    /// A bilingual layout to choose.
    /// </summary>
    public class DoubleLangVModel
    {
        public DoubleLangEnum DoubleLangEnum { get; set; }

        public string Name { get; set; }

        public bool IsChecked { get; set; }
    }
}
