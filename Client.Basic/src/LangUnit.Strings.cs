/*
 * Declares the text keys of the language files as string dependency properties of LangUnit, so
 * views can bind to the current language's text and are notified when it is set.
 * LanguageManager.LoadLanguage loads a ResourceDictionary and builds a new LangUnit. It walks the
 * public string properties by reflection and copies in each key whose name equals a property name.
 * A key the file lacks leaves that property at its registered default of null. Each wrapper and
 * its static field share one name, since Register takes nameof of the wrapper and the loader
 * matches keys on that name.
 */
using System.Windows;

namespace Client.Basic
{
    /// <summary>
    /// The strings of the current language, one property a key of the language file.
    /// </summary>
    public partial class LangUnit
    {
        /// <summary>
        /// Registered under the name StringWindow_SetLang with a null default. LoadLanguage reaches
        /// values only through public string properties found by Type.GetProperties, which lists
        /// properties and not static fields. A key of this name is therefore copied only when
        /// LangUnit has a property of the same name.
        /// </summary>
        public static readonly DependencyProperty StringWindow_SetLangProperty =
            DependencyProperty.Register(nameof(StringWindow_SetLang), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// The same rule holds for StringWindow_Settings: the key in the language file must match
        /// the name passed to Register letter for letter, because LoadLanguage looks each name up
        /// with ResourceDictionary.Contains.
        /// </summary>
        public static readonly DependencyProperty StringWindow_SettingsProperty =
            DependencyProperty.Register(nameof(StringWindow_Settings), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// Like every wrapper here, it only forwards to GetValue and SetValue on its registered
        /// field. The value lives in the property system, so a binding to it updates when
        /// LoadLanguage or any other caller sets it.
        /// </summary>
        public string StringView_AutoDetective
        {
            // WPF bindings and XAML read and write the value through GetValue and SetValue
            // directly and skip this getter, so a check added here would not run for them.
            get => (string)GetValue(StringView_AutoDetectiveProperty);

            // LanguageManager sets the value through this setter with PropertyInfo.SetValue. A
            // dictionary entry that is not a string makes that call throw, since the property type
            // is string.
            set => SetValue(StringView_AutoDetectiveProperty, value);
        }

        /// <summary>
        /// Renaming the wrapper also renames the registered property, through nameof. The matching
        /// key in every language file has to be renamed with it, or the value stays null after
        /// loading.
        /// </summary>
        public static readonly DependencyProperty StringView_AutoDetectiveProperty =
            DependencyProperty.Register(nameof(StringView_AutoDetective), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// The seven StringMenu_EBilingualType strings from here on match the seven values of
        /// DoubleLangEnum in count. DoubleLangEnum's own summary says DoubleLangStringConverter
        /// turns each value into an EBilingualType name.
        /// </summary>
        public string StringMenu_EBilingualTypeNone
        {
            get => (string)GetValue(StringMenu_EBilingualTypeNoneProperty);

            set => SetValue(StringMenu_EBilingualTypeNoneProperty, value);
        }

        /// <summary>
        /// A language file without this key leaves the value null. LoadLanguage builds a new
        /// LangUnit each time, so a value starts from this default and not from the previous
        /// language's text.
        /// </summary>
        public static readonly DependencyProperty StringMenu_EBilingualTypeNoneProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeNone), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_EBilingualTypeCrossParagraphAndSourceFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossParagraphAndSourceFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossParagraphAndSourceFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossParagraphAndSourceFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossParagraphAndSourceFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_EBilingualTypeCrossParagraphAndDestinationFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossParagraphAndDestinationFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossParagraphAndDestinationFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossParagraphAndDestinationFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossParagraphAndDestinationFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// Paragraph, sentence and page each come in a SourceFirst and a DestinationFirst form;
        /// with None that gives the seven layout strings.
        /// </summary>
        public string StringMenu_EBilingualTypeCrossSentenceAndSourceFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossSentenceAndSourceFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossSentenceAndSourceFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossSentenceAndSourceFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossSentenceAndSourceFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_EBilingualTypeCrossSentenceAndDestinationFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossSentenceAndDestinationFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossSentenceAndDestinationFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossSentenceAndDestinationFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossSentenceAndDestinationFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_EBilingualTypeCrossPageAndSourceFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossPageAndSourceFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossPageAndSourceFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossPageAndSourceFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossPageAndSourceFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_EBilingualTypeCrossPageAndDestinationFirst
        {
            get => (string)GetValue(StringMenu_EBilingualTypeCrossPageAndDestinationFirstProperty);

            set => SetValue(StringMenu_EBilingualTypeCrossPageAndDestinationFirstProperty, value);
        }

        public static readonly DependencyProperty StringMenu_EBilingualTypeCrossPageAndDestinationFirstProperty =
            DependencyProperty.Register(nameof(StringMenu_EBilingualTypeCrossPageAndDestinationFirst), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// The Exact, Normal and OCR mode texts follow. TranslateModel keeps a row's mode as a
        /// string, which LangDisplayConverter shows when ConverterParameter is TranslateMode.
        /// </summary>
        public string StringMenu_ExactMode
        {
            get => (string)GetValue(StringMenu_ExactModeProperty);

            set => SetValue(StringMenu_ExactModeProperty, value);
        }

        public static readonly DependencyProperty StringMenu_ExactModeProperty =
            DependencyProperty.Register(nameof(StringMenu_ExactMode), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_NormalMode
        {
            get => (string)GetValue(StringMenu_NormalModeProperty);

            set => SetValue(StringMenu_NormalModeProperty, value);
        }

        public static readonly DependencyProperty StringMenu_NormalModeProperty =
            DependencyProperty.Register(nameof(StringMenu_NormalMode), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringMenu_OCRMode
        {
            get => (string)GetValue(StringMenu_OCRModeProperty);

            set => SetValue(StringMenu_OCRModeProperty, value);
        }

        public static readonly DependencyProperty StringMenu_OCRModeProperty =
            DependencyProperty.Register(nameof(StringMenu_OCRMode), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// The four converter labels, Auto, Docx, Xlsx and Pptx, are listed in the same order as
        /// TranslateModel.OutputType's documented keys: 0 Auto, 1 Word, 2 Excel, 3 PowerPoint.
        /// </summary>
        public string StringLabel_ConverterAuto
        {
            get => (string)GetValue(StringLabel_ConverterAutoProperty);

            set => SetValue(StringLabel_ConverterAutoProperty, value);
        }

        public static readonly DependencyProperty StringLabel_ConverterAutoProperty =
            DependencyProperty.Register(nameof(StringLabel_ConverterAuto), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringLabel_ConverterDocx
        {
            get => (string)GetValue(StringLabel_ConverterDocxProperty);

            set => SetValue(StringLabel_ConverterDocxProperty, value);
        }

        public static readonly DependencyProperty StringLabel_ConverterDocxProperty =
            DependencyProperty.Register(nameof(StringLabel_ConverterDocx), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringLabel_ConverterXlsx
        {
            get => (string)GetValue(StringLabel_ConverterXlsxProperty);

            set => SetValue(StringLabel_ConverterXlsxProperty, value);
        }

        public static readonly DependencyProperty StringLabel_ConverterXlsxProperty =
            DependencyProperty.Register(nameof(StringLabel_ConverterXlsx), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringLabel_ConverterPptx
        {
            get => (string)GetValue(StringLabel_ConverterPptxProperty);

            set => SetValue(StringLabel_ConverterPptxProperty, value);
        }

        public static readonly DependencyProperty StringLabel_ConverterPptxProperty =
            DependencyProperty.Register(nameof(StringLabel_ConverterPptx), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// Eight StringFlags strings follow, one per code in the suffix. LangDisplayConverter with
        /// ConverterParameter Flag shows a code through ToDisplayFlag, and FlagModel pairs such a
        /// code with its name in the current language.
        /// </summary>
        public string StringFlags_ZH
        {
            get => (string)GetValue(StringFlags_ZHProperty);

            set => SetValue(StringFlags_ZHProperty, value);
        }

        public static readonly DependencyProperty StringFlags_ZHProperty =
            DependencyProperty.Register(nameof(StringFlags_ZH), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_EN
        {
            get => (string)GetValue(StringFlags_ENProperty);

            set => SetValue(StringFlags_ENProperty, value);
        }

        public static readonly DependencyProperty StringFlags_ENProperty =
            DependencyProperty.Register(nameof(StringFlags_EN), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_JA
        {
            get => (string)GetValue(StringFlags_JAProperty);

            set => SetValue(StringFlags_JAProperty, value);
        }

        public static readonly DependencyProperty StringFlags_JAProperty =
            DependencyProperty.Register(nameof(StringFlags_JA), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_KO
        {
            get => (string)GetValue(StringFlags_KOProperty);

            set => SetValue(StringFlags_KOProperty, value);
        }

        public static readonly DependencyProperty StringFlags_KOProperty =
            DependencyProperty.Register(nameof(StringFlags_KO), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_FR
        {
            get => (string)GetValue(StringFlags_FRProperty);

            set => SetValue(StringFlags_FRProperty, value);
        }

        public static readonly DependencyProperty StringFlags_FRProperty =
            DependencyProperty.Register(nameof(StringFlags_FR), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_DE
        {
            get => (string)GetValue(StringFlags_DEProperty);

            set => SetValue(StringFlags_DEProperty, value);
        }

        public static readonly DependencyProperty StringFlags_DEProperty =
            DependencyProperty.Register(nameof(StringFlags_DE), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_ES
        {
            get => (string)GetValue(StringFlags_ESProperty);

            set => SetValue(StringFlags_ESProperty, value);
        }

        public static readonly DependencyProperty StringFlags_ESProperty =
            DependencyProperty.Register(nameof(StringFlags_ES), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringFlags_RU
        {
            get => (string)GetValue(StringFlags_RUProperty);

            set => SetValue(StringFlags_RUProperty, value);
        }

        public static readonly DependencyProperty StringFlags_RUProperty =
            DependencyProperty.Register(nameof(StringFlags_RU), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// Six status texts follow, one per TranslateStatus value with the same suffix, Ready
        /// through Failed. A row's Status bound through LangDisplayConverter with
        /// ConverterParameter Status arrives as its enum name, for example Canceling, and goes to
        /// LocalHelper.GetTranslateStatusWithName.
        /// </summary>
        public string StringView_TranslateStatusReady
        {
            get => (string)GetValue(StringView_TranslateStatusReadyProperty);

            set => SetValue(StringView_TranslateStatusReadyProperty, value);
        }

        public static readonly DependencyProperty StringView_TranslateStatusReadyProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusReady), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringView_TranslateStatusTranslating
        {
            get => (string)GetValue(StringView_TranslateStatusTranslatingProperty);

            set => SetValue(StringView_TranslateStatusTranslatingProperty, value);
        }

        public static readonly DependencyProperty StringView_TranslateStatusTranslatingProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusTranslating), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringView_TranslateStatusCanceling
        {
            get => (string)GetValue(StringView_TranslateStatusCancelingProperty);

            set => SetValue(StringView_TranslateStatusCancelingProperty, value);
        }

        public static readonly DependencyProperty StringView_TranslateStatusCancelingProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusCanceling), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringView_TranslateStatusCanceled
        {
            get => (string)GetValue(StringView_TranslateStatusCanceledProperty);

            set => SetValue(StringView_TranslateStatusCanceledProperty, value);
        }

        public static readonly DependencyProperty StringView_TranslateStatusCanceledProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusCanceled), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        /// <summary>
        /// The suffix matches the TranslateStatus member Successed letter for letter, and so must
        /// the key in each language file.
        /// </summary>
        public string StringView_TranslateStatusSuccessed
        {
            get => (string)GetValue(StringView_TranslateStatusSuccessedProperty);

            set => SetValue(StringView_TranslateStatusSuccessedProperty, value);
        }

        public static readonly DependencyProperty StringView_TranslateStatusSuccessedProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusSuccessed), typeof(string), typeof(LangUnit), new PropertyMetadata(null));

        public string StringView_TranslateStatusFailed
        {
            get => (string)GetValue(StringView_TranslateStatusFailedProperty);

            set => SetValue(StringView_TranslateStatusFailedProperty, value);
        }

        /// <summary>
        /// Register runs once per name when LangUnit's static fields initialize. Registering the
        /// same name twice for LangUnit throws, so a new key needs a name not used in any part of
        /// this partial class.
        /// </summary>
        public static readonly DependencyProperty StringView_TranslateStatusFailedProperty =
            DependencyProperty.Register(nameof(StringView_TranslateStatusFailed), typeof(string), typeof(LangUnit), new PropertyMetadata(null));
    }
}
