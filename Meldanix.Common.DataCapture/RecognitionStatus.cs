namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// How a data capture (recognition) call ended; only Success counts as success.
    /// </summary>
    public enum RecognitionStatus
    {
        Success,
        Failure,
        Fault,
        FatalException,
    }
}
