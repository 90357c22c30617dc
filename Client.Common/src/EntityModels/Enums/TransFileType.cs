namespace Client.EntityModels.Enums
{
    /// <summary>
    /// The summary rows of the file list skip the first three.
    /// </summary>
    public enum TransFileType
    {
        NotSupport,
        Html,
        Odt,
        Pdf,
        WordOrDocx,
        Excel,
        Powerpoint,
        ImageShow,
        Text
    }
}
