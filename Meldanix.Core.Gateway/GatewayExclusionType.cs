namespace Meldanix.Core.Gateway
{
    /// <summary>
    /// Represents the a classification for how a gateway entry should be handled - ie include or exclude
    /// </summary>
    public enum GatewayExclusionType
    {
        /// <summary>
        /// The entry is meant to be included
        /// </summary>
        Include,

        /// <summary>
        /// The entry is meant to excluded
        /// </summary>
        Exclued,
        Exclusion,
    }
}
