namespace Client.Modules.Components.Enums
{
    /// <summary>
    /// The bilingual layouts, each turned into an EBilingualType name by DoubleLangStringConverter.
    /// </summary>
    public enum DoubleLangEnum
    {
        CloseDoubleLang,
        BeforeParagraph,
        AfterParagraph,
        BeforeSentence,
        AfterSentence,
        BeforePage,
        AfterPage
    }
}
