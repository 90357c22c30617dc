using Client.EntityModels.Login;
using Client.Modules.Components.Enums;

namespace Client.Service.StaticService
{
    /// <summary>
    /// The session's shared state: the signed-in user and the choices the views share.
    /// </summary>
    public class CacheService
    {
        public static CacheService Current { get; } = new CacheService();

        public string FindText { get; set; }

        public string ReplaceText { get; set; }

        public string SepicalLang { get; set; } = "en-US";

        public string DomainType { get; set; }

        public bool IsPDF { get; set; }

        public bool IsIMG { get; set; }

        public bool IsDebug { get; set; }

        public UserModel User { get; set; }

        public DoubleLangEnum DoubleLangEnum { get; set; } = DoubleLangEnum.CloseDoubleLang;

        /// <summary>
        /// Matched by name to the Tag of a translate mode: Exact, Normal or OCR.
        /// </summary>
        public string TranslateMode { get; set; } = "Normal";
    }
}
