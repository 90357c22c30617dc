namespace Client.Common
{
    /// <summary>
    /// A language: its code and its name in the current language.
    /// </summary>
    public class FlagModel
    {
        public string LangCode { get; set; }

        public string Name { get; set; }
    }
}
