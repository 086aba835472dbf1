namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// On is 0 and is the default.
    /// </summary>
    public enum TrustMode
    {
        On,
        Off
    }
}
