namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// A keyword value taken from one line item of an AP document.
    /// </summary>
    public class APLineItemKeywordValue : ExtractedKeywordValue
    {
    }
}
