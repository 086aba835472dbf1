namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// On is 0 and is the default. Specific is On under the name the certificate
    /// authentication attribute reads: only the certificates listed are trusted.
    /// </summary>
    public enum TrustMode
    {
        On,
        Off,
        Specific = On
    }
}
