namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The level a capture configuration option applies at.
    /// </summary>
    public enum ConfigurationLevel
    {
        CaptureContent
    }
}
