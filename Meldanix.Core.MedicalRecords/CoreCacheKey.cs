namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The session cache keys the medical records views keep their state under.
    /// </summary>
    internal static class CoreCacheKey
    {
        /// <summary>The Epic deficiency view's cache map (analysis tab document types by facility).</summary>
        public const CacheKey CacheMap = CacheKey.SD4ECacheMap;
    }
}
