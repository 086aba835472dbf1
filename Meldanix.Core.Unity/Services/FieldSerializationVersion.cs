namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// Different field serialization versions.
    /// </summary>
    /// <remarks>
    /// These are not numbers that relate to Unity codebase versions, rather they relate to their versions per the
    /// descriptions below.
    /// </remarks>
    public enum FieldSerializationVersion
    {
        /// <summary>
        /// This version does not contain additional information relating to
        /// the hierarchical index for multi-field columns.
        /// </summary>
        Version1 = 1,
        /// <summary>
        /// This version contains a 'StorageType' for multi-field columns.
        /// </summary>
        Version2 = 2
    }
}
