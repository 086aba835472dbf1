namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    /// <summary>
    /// Provides physician information from Epic.
    /// </summary>
    public interface IPhysicianProvider
    {
        /// <summary>
        /// Retrieve Epic physician information.
        /// </summary>
        /// <param name="assignedPhysicianId">The system id for the assigned physician.</param>
        /// <returns>An Epic Identifier object that contains the physician ID.</returns>
        IEpicIdentifier GetPhysician(long assignedPhysicianId);
    }
}
