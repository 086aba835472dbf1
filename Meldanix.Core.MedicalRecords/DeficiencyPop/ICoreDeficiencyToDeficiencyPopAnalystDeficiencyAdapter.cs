/*
 * Declares the internal contract for turning core DocumentDeficiency items into
 * DeficiencyPopAnalystDeficiency items. Physicians are supplied in a dictionary keyed by physician
 * ID.
 */
using System;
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface ICoreDeficiencyToDeficiencyPopAnalystDeficiencyAdapter
	{
		/// <summary>
		/// The dictionary is read-only, so the adapter can look physicians up but cannot change the
		/// mapping it is handed.
		/// </summary>
		IEnumerable<DeficiencyPopAnalystDeficiency> ToDeficiencyPopAnalystDeficiencies(
			IEnumerable<DocumentDeficiency> coreDeficiencies,
			IReadOnlyDictionary<long, Physician> physiciansByPhysicianID);
	}
}
