namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// How a keyword value was extracted; the capture client sends it as its number (no file
    /// names its values).
    /// </summary>
    public enum DataCaptureExtractStatus
    {
    }
}
