using Meldanix.Core.Applications.PaperlessRegistrationForms.Data;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// A static class to query all of the PRF tables
    /// </summary>
    public static class PrfQuery
    {
        /// <summary>
        /// Gets a list of incomplete prf pending sets for a cpecified department
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <param name="departmentID">department id to get the incomplete pending sets</param>
        /// <returns>A list of prf pending sets</returns>
        public static PrfPendingSetList GetIncompletePrfPendingSetsForDeptID(string dataSourceName, long departmentID)
        {
            // Each query method builds a new data access object for the given data source and
            // keeps no state between calls.
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetIncompletePrfPendingSetsForDeptID(departmentID);
        }

        /// <summary>
        /// Gets a list of incomplete prf pending sets for all departments
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <returns>A list of prf pending sets</returns>
        public static PrfPendingSetList GetIncompletePrfPendingSetsForAllDepts(string dataSourceName)
        {
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetIncompletePrfPendingSetsForAllDepts();
        }

        /// <summary>
        /// Gets a department id for a specific department name
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <param name="departmentName">The department name to get the id for</param>
        /// <returns>The department id for the given department name</returns>
        public static long GetMedicalDepartmentIdByName(string dataSourceName, string departmentName)
        {
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetMedicalDepartmentIdByName(departmentName);
        }

        /// <summary>
        /// Gets a list of document types of forms that are pending that are within
        /// the given prf medical record id
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <param name="prfMedicalRecordID">prf medical record id to get the pending doc types for</param>
        /// <returns>A list of document types of doc types with pending forms</returns>
        public static DocumentTypeList GetPendingFormsDocumentTypesForPrfMedicalRecordID(string dataSourceName, string prfMedicalRecordID)
        {
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetPendingFormsDocTypesForPrfMedicalRecordID(prfMedicalRecordID);
        }

        /// <summary>
        /// Gets a list of Prf Packets for the specified department ID
        /// If the department ID is 0, packets for all departments are retrieved
        /// </summary>
        /// <param name="departmentID">Department ID to get the prf packets for (0 indicates all departments)</param>
        /// <param name="dataSourceName">The data source name</param>
        /// <returns>A list of PRF Packets</returns>
        public static PrfPacketList GetPrfPacketsForDepartmentID(long departmentID, string dataSourceName)
        {
            // An ID of 0 returns packets for every department, as the summary above states.
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetPrfPacketsForDepartmentID(departmentID, dataSourceName);
        }

        /// <summary>
        /// Gets the unity form read-only flag, this specifies if a form is currently locked down so it cannot be finished, but can be opened without a lock.
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <param name="docID">The document id of the Unity Form</param>
        /// <returns>The read-only flag</returns>
        public static bool GetUnityFormReadOnlyFlag(string dataSourceName, long docID)
        {
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);

            return dataAccess.GetUnityFormReadOnlyFlag(docID);
        }

        /// <summary>
        /// Gets the name of the workstation with lock or an empty string
        /// </summary>
        /// <param name="dataSourceName">The meldanix sql data source</param>
        /// <param name="userWithLockID">The id of the user with the lock on the item</param>
        /// <param name="docID">The DocumentId</param>
        /// <returns>The workstation name if the user with the lock is connected by workstation, else an empty string</returns>
        public static string GetLockedItemWorkstationName(string dataSourceName, long userWithLockID, long docID)
        {
            var dataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            // Returns an empty string when the lock holder is not connected through a workstation,
            // so callers should check for empty rather than null.
            return dataAccess.GetLockedItemWorkstationName(userWithLockID, docID);
        }
    }
}
