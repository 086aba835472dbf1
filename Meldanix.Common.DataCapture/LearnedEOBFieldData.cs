namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An EOB header field the user located on a document, sent as learned data.
    /// </summary>
    public class LearnedEOBFieldData
    {
    }
}
