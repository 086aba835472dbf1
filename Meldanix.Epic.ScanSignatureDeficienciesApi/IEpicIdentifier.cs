namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Provides data required to identify a person or object in Epic.
    /// </summary>
    public interface IEpicIdentifier
    {
        /// <summary>
        /// Retrieves the ID of the person or object.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Retrieves the type of the person or object.
        /// </summary>
        string Type { get; }
    }
}
