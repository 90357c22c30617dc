/*
 * Six states of a translation row; Ready, the first, is the default.
 */
namespace Client.Modules.Components.Enums
{
    public enum TranslateStatus
    {
        Ready,
        Translating,
        Canceling,
        Canceled,
        Successed,
        Failed
    }
}
