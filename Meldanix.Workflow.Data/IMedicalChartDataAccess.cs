/*
 * Declares per-chart lookups of admission, patient, physician, coding and charge details, each
 * taking a data source name and a chart ID. Most getters share one shape: a bool result with the
 * value in an out parameter. The nullable annotation on that parameter shows which values may be
 * null, such as admit source, physician names and department, and which are declared non-null,
 * such as admit type, facility, patient names and code arrays. Multi-valued fields, namely
 * diagnosis codes, procedure codes, consulting physicians and occupied unit names, come back as
 * string arrays. The two coding-queue log methods report failure through both the bool and a
 * nullable failure message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	/// <summary>
	/// Data Access methods for working with medical charts
	/// </summary>
    public interface IMedicalChartDataAccess
    {
		/// <summary>
		/// A DateTime out value cannot be null, so a failed lookup cannot show in the value itself;
		/// callers have only the bool to go on.
		/// </summary>
		bool GetAdmitDate(string dataSourceName, long chartID, out DateTime admitDate);

		bool GetAdmitSource(string dataSourceName, long chartID, out string? admitSource);

		bool GetAdmittingPhysicianFullName(string dataSourceName, long chartID, out string? fullName);

		bool GetAttendingPhysicianFullName(string dataSourceName, long chartID, out string? fullName);

		bool GetAdmitType(string dataSourceName, long chartID, out string admitTypeName);

		bool GetDepartmentName(string dataSourceName, long chartID, out string? deptName);

		bool GetDiagnosisCodes(string dataSourceName, long chartID, out string[] diagCodes);

		bool GetDiagnosisRelatedGroups(string dataSourceName, long chartID, out string[] drgs);

		bool GetDischargeDate(string dataSourceName, long chartID, out DateTime dischargeDate);

		bool GetDisposition(string dataSourceName, long chartID, out string? disposition);

		bool GetFacilityName(string dataSourceName, long chartID, out string facilityName);

		bool GetFinancialClass(string dataSourceName, long chartID, out string? financialClass);

		bool GetLengthOfStay(string dataSourceName, long chartID, out long lengthOfStay);

		bool GetPatientDOB(string dataSourceName, long chartID, out DateTime patDOB);

		bool GetPatientFirstName(string dataSourceName, long chartID, out string patFN);

		bool GetPatientLastName(string dataSourceName, long chartID, out string patLN);

		/// <summary>
		/// Sex comes back as a long rather than a string, unlike the other patient fields.
		/// </summary>
		bool GetPatientSex(string dataSourceName, long chartID, out long patSex);

		bool GetPayor(string dataSourceName, long chartID, out string? payorCode);

		bool GetProcedureCodes(string dataSourceName, long chartID, out string[] procCodes);

		bool GetServiceType(string dataSourceName, long chartID, out string? servType);

		bool GetTotalCharges(string dataSourceName, long chartID, out decimal totalCharge);

		bool GetPatientType(string dataSourceName, long chartID, out string? patType);

		bool GetConsultingPhysicianFullName(string dataSourceName, long chartID, out string[] fullNames);

		bool GetReferringPhysicianFullName(string dataSourceName, long chartID, out string? fullName);

		bool GetPrimaryCarePhysicianFullName(string dataSourceName, long chartID, out string? fullName);

		bool GetAllOccupiedMedUnitNames(string dataSourceName, long chartID, out string[] medunitnames);

		/// <summary>
		/// Unlike the getters above, returns the array directly with no success flag.
		/// </summary>
		long[] GetDocumentTypesOnChart(string dataSourceName, long chartID);

		IEnumerable<IChartTaskListxDocType> GetDocumentTypeSystemTasks(string dataSourceName);

		bool AddLogsWhenEnteringCodingQueue(string dataSourceName, long chartID, long lifeCycleID, long queueID, out string? failureMsg);

		bool UpdateLogsWhenExitingCodingQueue(string dataSourceName, long chartID, long queueID, long userID, out string? failureMsg);

		/// <summary>
		/// Maps a wfItemNum value to a chart ID, returned as a bare long with no success flag.
		/// </summary>
		long GetChartIDByWFItemNum(string dataSourceName, long wfItemNum);   
	}
}
