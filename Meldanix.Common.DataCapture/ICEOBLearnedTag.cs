namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// One header field or keyword tag learned from an EOB document.
    /// </summary>
    public class ICEOBLearnedTag
    {
    }
}
