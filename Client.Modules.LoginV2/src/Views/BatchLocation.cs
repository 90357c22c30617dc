namespace Client.Modules.LoginV2.Views
{
    /// <summary>
    /// The corner the batch panel sits in.
    /// </summary>
    public enum BatchLocation
    {
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    }
}
