// Stand-in for the translation service's contract types (Core.Model, Core.Helper,
// Core.ClientService.Model), which cannot be had here: the enums and parameters the client sends.
using System;

namespace Core.Model
{
    /// <summary>
    /// The split-output keys 0..3 of the options become these values through ToEnum.
    /// </summary>
    public enum TgtFileTypeForPdfOrImage
    {
        Auto = 0,
        TarWord = 1,
        TarExcel = 2,
        TarPwe = 3,
        Unkown
    }

    /// <summary>
    /// The language codes the stand-in service offers.
    /// </summary>
    public enum LanguageType
    {
        ZH,
        EN,
        JA,
        KO,
        FR,
        DE,
        ES,
        RU
    }

    public enum TranslateMode
    {
        None,
        OptimizeSpeed,
        OptimizeQuality,
        Ocr
    }

    public enum EBilingualType
    {
        None,
        CrossParagraphAndSourceFirst,
        CrossParagraphAndDestinationFirst,
        CrossSentenceAndSourceFirst,
        CrossSentenceAndDestinationFirst,
        CrossPageAndSourceFirst,
        CrossPageAndDestinationFirst
    }

    public enum RunMode
    {
        Standard
    }
}

namespace Core.ClientService.Model
{
    using Core.Model;

    public class TranslateParam
    {
        public Guid MessageId { get; set; }

        public bool IsDetectSrcLanguage { get; set; }

        public string SrcFullPath { get; set; }

        public string TgtDir { get; set; }

        public TgtFileTypeForPdfOrImage TgtFileTypeForPdfOrImage { get; set; }

        public LanguageType SrcLanguageType { get; set; }

        public LanguageType TgtLanguageType { get; set; }

        public EBilingualType BilingualType { get; set; }

        public string EngineType { get; set; }

        public RunMode RunMode { get; set; }

        public TranslateMode TranslateMode { get; set; }

        public int? SplitPages { get; set; }

        public int? PreviousPages { get; set; }
    }

    public enum CS_MergeTranslateStep
    {
        BeginTranslateSplit
    }

    public enum CS_TranslateStep
    {
        Translating
    }

    /// <summary>
    /// One step of a running translation: its name, its percent and the inner step it is at.
    /// </summary>
    public class StepInfo
    {
        public object Name { get; set; }

        public double Percent { get; set; }

        public StepInfo Child { get; set; }
    }

    public class StepInfo<T> : StepInfo
    {
        public new T Name
        {
            get { return (T)base.Name; }
            set { base.Name = value; }
        }

        public new StepInfo<T> Child
        {
            get { return base.Child as StepInfo<T>; }
            set { base.Child = value; }
        }
    }
}

namespace Core.Helper
{
    using Core.ClientService.Model;

    public static class EnumHelper
    {
        /// <summary>
        /// Enum.Parse ignoring case; a numeric string gives the value of that number.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static StepInfo<T> To<T>(this StepInfo step)
        {
            return step as StepInfo<T>;
        }
    }
}
