namespace Client.Modules.Components.Models
{
    /// <summary>
    /// A choice shown by its Header and known by its Tag.
    /// </summary>
    public class MenuInfoVModel
    {
        public string Header { get; set; }

        public object Tag { get; set; }
    }
}
