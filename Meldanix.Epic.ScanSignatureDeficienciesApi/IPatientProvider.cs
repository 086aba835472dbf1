namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Provides information about a Patient from Epic.
    /// </summary>
    public interface IPatientProvider
    {
        /// <summary>
        /// Retrieve Epic patient information.
        /// </summary>
        /// <returns>An Epic Identifier object that contains the patient ID.</returns>
        IEpicIdentifier GetPatient();
    }
}
