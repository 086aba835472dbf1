namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Used to represent the signature status type.
    /// </summary>
    public enum SignatureStatus
    {
        /// <summary>
        /// Incomplete Type
        /// </summary>
        Incomplete = 1,

        /// <summary>
        /// Complete Type
        /// </summary>
        Complete = 2,

        /// <summary>
        /// Declined Type
        /// </summary>
        Declined = 3
    }
}
