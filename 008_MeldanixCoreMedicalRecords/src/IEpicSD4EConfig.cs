namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Configuration for the Epic signature deficiency integration.
    /// </summary>
    public interface IEpicSD4EConfig {
        string ChartAssigningAuthority { get; }
        bool IsFilterPhysiciansByFacility { get; }
        bool IsServerSidePhysicianSearchEnabled { get; }
        /// <summary>
        /// Caps the rows a physician search returns.
        /// </summary>
        int MaxSearchResults { get; }
        EpicSD4ESortType Sort { get; }
    }
}
