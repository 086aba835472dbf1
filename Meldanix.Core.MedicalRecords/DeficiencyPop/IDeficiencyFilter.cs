/*
 * Declares an internal filter step that takes a deficiency sequence and returns one of the same
 * type. Several filters can be chained by feeding each result into the next.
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
	internal interface IDeficiencyFilter
	{
		IEnumerable<IDeficiencyPopDeficiency> FilterDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies);
	}
}
