namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What a capture configuration item tells capture to do.
    /// </summary>
    public enum ConfigurationAction
    {
        CaptureDoNotProcess
    }
}
