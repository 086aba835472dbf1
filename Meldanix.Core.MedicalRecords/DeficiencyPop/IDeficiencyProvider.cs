/*
 * Declares an internal holder of deficiencies that exposes the whole set and its count, plus
 * lookup, removal and membership checks by deficiency ID.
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
	internal interface IDeficiencyProvider
	{
		IEnumerable<IDeficiencyPopDeficiency> Deficiencies { get; }
		long DeficiencyCount { get; }

		IDeficiencyPopDeficiency GetDeficiency(long deficiencyID);
		/// <summary>
		/// RemoveDeficiency returns nothing, so a caller that needs to know whether the ID was
		/// present can call ContainsDeficiency first.
		/// </summary>
		void RemoveDeficiency(long deficiencyID);
		bool ContainsDeficiency(long deficiencyID);
	}
}
