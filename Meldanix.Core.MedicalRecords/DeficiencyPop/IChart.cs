/*
 * Declares an internal, read-only view of a patient chart: identifiers, patient demographics,
 * facility, VIP flag and admit and discharge dates. It exposes only getters, so consumers cannot
 * change a chart through it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IChart
	{
		long MPIID { get; }
		long MedicalRecordID { get; }
		long ID { get; }
		string PatientFirstName { get; }
		string PatientLastName { get; }
		string PatientMiddleName { get; }
		/// <summary>
		/// DateTime is a non-nullable value type, so a missing birth date cannot be shown as null
		/// through this property.
		/// </summary>
		DateTime PatientDOB { get; }
		string ChartIDNumber { get; }
		string MasterPatientIndexNumber { get; }
		string ChartAssigningAuthority { get; }
		string MasterPatientIndexAssigningAuthority { get; }
		long FacilityNumber { get; }
		bool IsVIP { get; }
		string MedicalRecordNumber { get; }
		DateTime AdmitDate { get; }
		DateTime DischargeDate { get; }
		string Gender { get; }
	}
}
