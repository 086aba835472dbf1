using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Audit;
using Meldanix.Core.Healthcare;
using PatientLogItem = Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes.PatientLogItem;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Data Object for mrconfcodexpatient, lists Confidentiality Codes Applied for a particular Patient
	/// </summary>
	public class ConfidentialityCodeXPatient : CoreDataObjectContainerDataSourceBased<mrconfcodexpatient>
	{
		/// <summary>
		/// ID of the Confidentialty code applied
		/// </summary>
		public long ConfidentialityCodeID
		{
			get { return this.dataObject.confcodenum; }
			private set { this.dataObject.confcodenum = value; }
		}

		/// <summary>
		/// ID of the Patient (MasterPatientIndex)
		/// </summary>
		public long MpiID
		{
			get { return this.dataObject.mpinum; }
			private set { this.dataObject.mpinum = value; }
		}

		/// <summary>
		/// Get list of the confidentiality codes that have been applied to a specific patient.  
		/// </summary>
		/// <param name="dataSourceName">The dataSource name for the control the patients are in</param>
		/// <param name="mpiID">Patient's MasterPatientIndex ID(MasterPatientIndex.MpiNum)</param>
		/// <returns>A <see cref="ConfidentialityCodeXPatientList"/> list containing any Patients that has confidentiality codes applied to them</returns>
		internal static ConfidentialityCodeXPatientList GetConfidentialityCodesByMpiID(string dataSourceName, long mpiID)
		{

			var confCodeXPatientItem = new ConfidentialityCodeXPatientDataAccess(dataSourceName);

			return confCodeXPatientItem.GetConfidentialityCodesByMpiID(mpiID);
		}

		/// <summary>
		/// Gets all confidentiality codes that are applied to a list of patients
		/// </summary>
		/// <param name="dataSourceName">The dataSource name for the control the patients are in</param>
		/// <param name="mpiIDs">List of MPIs</param>
		/// <returns>A <see cref="ConfidentialityCodeXPatientListByMPIID"/> list containing any Patients that have confidentiality codes applied to them</returns>
		internal static ConfidentialityCodeXPatientListByMPIID GetAllConfidentialityCodesForPatient(string dataSourceName, IEnumerable<long> mpiIDs)
		{
			var confCodeXPatientItem = new ConfidentialityCodeXPatientDataAccess(dataSourceName);

			return confCodeXPatientItem.GetAllConfidentialityCodesForPatient(mpiIDs);
		}

		/// <summary>
		/// Gets non-VVIP confidentiality codes that are applied to a list of patients
		/// </summary>
		/// <param name="dataSourceName">The dataSource name for the control the patients are in</param>
		/// <param name="mpiIDs">List of MPIs</param>
		/// <returns>A <see cref="ConfidentialityCodeXPatientListByMPIID"/> list containing any Patients that have confidentiality codes applied to them</returns>
		internal static ConfidentialityCodeXPatientListByMPIID GetNonVVIPConfidentialityCodesForPatient(string dataSourceName, IEnumerable<long> mpiIDs)
		{
			var confCodeXPatientItem = new ConfidentialityCodeXPatientDataAccess(dataSourceName);

			return confCodeXPatientItem.GetNonVVIPConfidentialityCodesForPatient(mpiIDs);
		}

		/// <summary>
		/// Determines whether non-VVIP patient is accessible for current authenticated user
		/// </summary>
		/// <param name="session">The <see cref="Session"/> from which this request is being made</param>
		/// <param name="mpiid">number ID of the master patient index</param>
		/// <returns>whether the patient is accessible for current authenticated user</returns>
		internal static bool IsPatientAccessibleForNonVVIPConfidentialityCodesForCurrentUser(Session session, long mpiid)
		{
			var confCodeXPatientItem = new ConfidentialityCodeXPatientDataAccess(session.DataSourceName);
			var codeXUserGroup = new UserGroupXConfidentialityCodeDataAccess(session.DataSourceName);
			// Only non-VVIP codes are compared, so this result says nothing about VVIP access.
			var patientCodes = confCodeXPatientItem.GetNonVVIPConfidentialityCodesForPatient(mpiid);
			var userCodes = codeXUserGroup.GetConfidentialityCodeIDsForCurrentUser(session.User.ID);

			return IsPatientAccessibleForNonVVIPConfidentialityCodesForCurrentUser(patientCodes, userCodes);
		}

		/// <summary>
		/// Determines whether non-VVIP patient is accessible for current authenticated user
		/// </summary>
		/// <param name="patientCodes">list of patient confidentiality codes</param>
		/// <param name="userCodes">list of user confidentiality codes</param>
		/// <returns>whether patient is accessible for current user.</returns>
		internal static bool IsPatientAccessibleForNonVVIPConfidentialityCodesForCurrentUser(IEnumerable<long> patientCodes, IEnumerable<long> userCodes)
		{
			// The user needs every code on the patient. An empty patient list returns true, and so
			// does a patient whose codes are all in the user's list. For example, patient {4, 7}
			// with user {4} returns false.
			foreach (long code in patientCodes)
			{
				// userCodes is enumerated once per patient code, so a lazy source is re-run each
				// time.
				if (!userCodes.Contains(code))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines whether specified patient is a VVIP.
		/// </summary>
		/// <param name="session">The <see cref="Session"/> from which this request is being made</param>
		/// <param name="mpiID">The MPI ID.</param>
		/// <returns>Whether patient is a VVIP</returns>
		internal static bool IsPatientVVIP(Session session, long mpiID)
		{
			var confCodeXPatientItem = new ConfidentialityCodeXPatientDataAccess(session.DataSourceName);
			return confCodeXPatientItem.IsPatientVVIP(mpiID);
		}

		/// <summary>
		/// Updates the confidentiality codes that are applied to a particular patient
		/// </summary>
		/// <param name="session">The <see cref="Session"/> from which this request is being made</param>
		/// <param name="mpiID">The patient to update code for</param>
		/// <param name="confidentialityCodeIDs">The list of confidentiality codeIDs to apply code for</param>
		internal static void UpdateConfidentialityCodes(Session session, long mpiID, IEnumerable<long> confidentialityCodeIDs)
		{
			const string _UPDATE_ConfidentialityCodes = "Insufficient privilege to modify confidentiality codes.";

			if (!Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ModifyConfidentialityCodes))
			{
				throw new System.ArgumentException(_UPDATE_ConfidentialityCodes);
			}

			// existingCodes is a lazy query over the database result, which is loaded eagerly here
			// and is read before the delete below.
			var existingCodes = GetConfidentialityCodesByMpiID(session.DataSourceName, mpiID).Select(cc => cc.ConfidentialityCodeID);
			// Lazy. It is evaluated only at the HasItems checks after delete and add, but it reads
			// the already-materialised list, so those writes do not change it.
			var codesToRemove = existingCodes.Except(confidentialityCodeIDs);
			// Unlike the document path, codes are not filtered for values of 0 or below, and
			// duplicates in the input are still inserted twice by add.
			var codesToAdd = confidentialityCodeIDs.Except(existingCodes);
			// The patient path replaces rather than diffs: every row for the patient is deleted
			// and the full requested set is reinserted. An empty or null-free empty request leaves
			// the patient with no codes.
			delete(session.DataSourceName, mpiID);
			if (confidentialityCodeIDs.HasItems())
			{
				add(session.DataSourceName, mpiID, confidentialityCodeIDs);
			}

			// Audit entries are derived from the set difference, not from the delete and reinsert,
			// so unchanged codes are not logged.
			if (codesToAdd.HasItems())
			{
				List<PatientLogItem.Added> logItems = new List<PatientLogItem.Added>();
				foreach (var item in codesToAdd)
				{
					var entry = AuditEntry.NewEntry<PatientLogItem.Added>(session);
					entry.MPIID = mpiID;
					entry.ConfidentialityCodeID = item;
					logItems.Add(entry);
				}
				DBAuditBase<mrconfcodelog>.SaveList(logItems, session.DataSourceName);
			}

			if (codesToRemove.HasItems())
			{
				List<PatientLogItem.Removed> removedLogItems = new List<PatientLogItem.Removed>();
				foreach (var removeItem in codesToRemove)
				{
					var removedEntry = AuditEntry.NewEntry<PatientLogItem.Removed>(session);
					removedEntry.MPIID = mpiID;
					removedEntry.ConfidentialityCodeID = removeItem;
					removedLogItems.Add(removedEntry);
				}
				DBAuditBase<mrconfcodelog>.SaveList(removedLogItems, session.DataSourceName);
			}

		}

		/// <summary>
		/// Inserts into DB
		/// </summary>
		/// <param name="dataSourceName">The data source name that data need to insert into</param>
		/// <param name="mpiID">The patient's MpiNum(mpinum) from mrconfcodexpatient table</param>
		/// <param name="confidentialityCodeIDs">confidentiality codes to insert confcodenum</param>
		private static void add(string dataSourceName, long mpiID, IEnumerable<long> confidentialityCodeIDs)
		{
			var dataAccess = new ConfidentialityCodeXPatientDataAccess(dataSourceName);

			foreach (long code in confidentialityCodeIDs)
			{
				var codeXPatient = new ConfidentialityCodeXPatient();
				codeXPatient.ConfidentialityCodeID = code;
				codeXPatient.MpiID = mpiID;
				dataAccess.Insert(codeXPatient);
			}
		}

		/// <summary>
		/// Delete all codes by mpi id
		/// </summary>
		/// <param name="dataSourceName">The data source name that data need to delete on</param>
		/// <param name="mpiID">The patient's MpiNum(mpinum) from mrconfcodexpatient table</param>
		private static void delete(string dataSourceName, long mpiID)
		{
			var dataAccess = new ConfidentialityCodeXPatientDataAccess(dataSourceName);

			dataAccess.DeleteAllByMpiID(mpiID);
		}
	}
}
