/*
 * Declares the five outcomes a form step can report, from Continue to Success.
 */
namespace Meldanix.Common.Forms
{
    public enum FormResult
    {
        Continue,
        ContinueDefault,
        ContinueYes,
        ContinueNo,
        Success,
    }
}
