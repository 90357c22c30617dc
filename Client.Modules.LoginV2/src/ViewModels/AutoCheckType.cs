namespace Client.Modules.LoginV2.ViewModels
{
    /// <summary>
    /// How the source language is found: detected, or the language the user picked.
    /// </summary>
    public enum AutoCheckType
    {
        AutoCheck,
        TextCode
    }
}
