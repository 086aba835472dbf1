namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// An EOB keyword value the user located on a document, sent as learned data.
    /// </summary>
    public class LearnedEOBKeywordData
    {
    }
}
