namespace Client.MapModels
{
    /// <summary>
    /// A user's saved default source and target languages.
    /// </summary>
    public class UserConfigurationVModel
    {
        public string UserName { get; set; }

        public string SoureLangCode { get; set; }

        public string TargetLangCode { get; set; }
    }
}
