namespace Meldanix.Unity.Services.MeldanixServices
{
    /// <summary>
    /// This enum represents the serialization format version number for DocumentField
    /// </summary>
    internal enum FieldSerializationVersion
    {
        /// <summary>
        /// The Field was serialized using the version 1 format
        /// </summary>
        Version1 = 1,
        /// <summary>
        /// The Field was serialized using the version 2 format
        /// </summary>
        Version2
    }
}
