/*
 * Links patients, by MPI ID, to confidentiality codes, and replaces a patient's whole set of codes
 * in one update. The update checks the session's privilege, reads the current links, deletes all
 * of them and inserts the requested ones. It then writes audit entries only for the codes added or
 * removed, found by comparing the old and new sets. The read must come before the delete, because
 * the audit comparison depends on the prior links.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Audit;
using Meldanix.Core.Healthcare.Audit;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix;

namespace Meldanix.Core.Healthcare
{
    public class ConfidentialityCodeXPatient : CoreDataObjectContainerDataSourceBased<mrconfcodexpatient>
    {
        /// <summary>
        /// Starts from a fresh empty record so the setters work in an object initializer, as add
        /// uses them.
        /// </summary>
        public ConfidentialityCodeXPatient()
            : base()
        {
            dataObject = new mrconfcodexpatient();
        }
        public ConfidentialityCodeXPatient(mrconfcodexpatient mrconfcodexpatient)
            : base()
        {
            dataObject = mrconfcodexpatient;
        }
        public long ConfidentialityCodeID
        {
            get
            {
                return dataObject.confcodenum;
            }
            set
            {
                dataObject.confcodenum = value;
            }
        }
        public long MpiID
        {
            get
            {
                return dataObject.mpinum;
            }
            set
            {
                dataObject.mpinum = value;
            }
        }

        /// <summary>
        /// Inserts one link row per ID exactly as given, so a repeated ID is inserted again.
        /// </summary>
        private static void add(string dataSourceName, long mpiID, IEnumerable<long> confidentialityCodeIDs)
        {
            var dataAccess = new ConfidentialityCodeXPatientDataAccess(dataSourceName);
            foreach (var confidentialityCodeID in confidentialityCodeIDs)
            {
                dataAccess.Insert(
                    new ConfidentialityCodeXPatient
                    {
                        ConfidentialityCodeID = confidentialityCodeID,
                        MpiID = mpiID
                    });
            }
        }
        /// <summary>
        /// Removes all of the patient's links in one call, whatever their codes.
        /// </summary>
        private static void delete(string dataSourceName, long mpiID)
        {
            var dataAccess = new ConfidentialityCodeXPatientDataAccess(dataSourceName);
            dataAccess.Delete(mpiID);
        }

        public static ConfidentialityCodeXPatientList GetConfidentialityCodes(string dataSourceName, long mpiID)
        {
            var dataAccess = new ConfidentialityCodeXPatientDataAccess(dataSourceName);
            return dataAccess.GetConfidentialityCodes(mpiID);
        }

        public static void UpdateConfidentialityCodes(Session session, long mpiID, IEnumerable<long> confidentialityCodeIDs)
        {
            // Fails before any read or write when the session lacks the privilege, leaving links
            // and audit entries untouched.
            if (!Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ModifyConfidentialityCodes))
            {
                throw new System.ArgumentException("Insufficient privilege to modify confidentiality codes.");
            }
            // Select is lazy, but the list it reads is loaded here, so the delete that follows
            // does not change the old set used for auditing.
            var existingConfidentialityCodes = GetConfidentialityCodes(session.DataSourceName, mpiID).Select(confidentialityCode => confidentialityCode.ConfidentialityCodeID);
            delete(session.DataSourceName, mpiID);
            // When no IDs are requested, the patient is left with no codes after the delete.
            if (confidentialityCodeIDs.HasItems())
            {
                add(session.DataSourceName, mpiID, confidentialityCodeIDs);
            }
            // Except yields distinct values; for example, old {1, 2} and new {2, 3} give one add
            // entry for 3 and one remove entry for 1, while code 2 is deleted and reinserted with
            // no audit entry.
            var newConfidentialityCodes = confidentialityCodeIDs.Except(existingConfidentialityCodes);
            if (newConfidentialityCodes.HasItems())
            {
                ConfidentialityCodeLogAuditEntry.SaveList(newConfidentialityCodes.Convert(confidentialityCodeID => ConfidentialityCodeLogAuditEntry.GetAddPatientConfidentialityCodeLogAuditEntry(session, confidentialityCodeID, mpiID)), session.DataSourceName);
            }
            var deletedConfidentialityCodes = existingConfidentialityCodes.Except(confidentialityCodeIDs);
            if (deletedConfidentialityCodes.HasItems())
            {
                ConfidentialityCodeLogAuditEntry.SaveList(deletedConfidentialityCodes.Convert(confidentialityCodeID => ConfidentialityCodeLogAuditEntry.GetRemovePatientConfidentialityCodeLogAuditEntry(session, confidentialityCodeID, mpiID)), session.DataSourceName);
            }
        }
    }
}
