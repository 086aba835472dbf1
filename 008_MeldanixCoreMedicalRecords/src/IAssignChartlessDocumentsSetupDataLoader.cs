namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Loads the setup data used when assigning chartless documents.
    /// </summary>
    public interface IAssignChartlessDocumentsSetupDataLoader {
        /// <summary>
        /// Loads using the given session.
        /// </summary>
        AssignChartlessDocumentsSetupData LoadData(Session session);
    }
}
