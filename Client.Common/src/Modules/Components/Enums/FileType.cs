namespace Client.Modules.Components.Enums
{
    /// <summary>
    /// The key of LocalHelper's FileTypeExtessions, which nothing fills yet.
    /// </summary>
    public enum FileType
    {
    }
}
