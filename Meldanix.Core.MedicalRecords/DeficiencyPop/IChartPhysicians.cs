/*
 * Declares a public, read-only contract that pairs a chart ID with the IDs of physicians in
 * several roles. Single roles are plain longs, while consulting physicians come as an array.
 */
using System;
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
namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	public interface IChartPhysicians
	{
		long ChartID { get; }
		long AdmittingPhysicianID { get; }
		long AttendingPhysicianID { get; }
		long PrimaryCarePhysicianID { get; }
		long ReferringPhysicianID { get; }
		/// <summary>
		/// Being an array, it can hold any number of consulting physician IDs, and nothing in this
		/// contract rules out a null or empty one.
		/// </summary>
		long[] ConsultingPhysicianIDs { get; }
	}
}
