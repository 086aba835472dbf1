namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The data capture server's answer to a call that returns only how it ended.
    /// </summary>
    public class EmptyResponse
    {
        public RecognitionStatus Result { get; set; }
    }
}
