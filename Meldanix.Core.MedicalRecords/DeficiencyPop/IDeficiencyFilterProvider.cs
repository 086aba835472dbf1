/*
 * Declares an internal source of IDeficiencyFilter instances. A caller gets the sequence from
 * GetFilters and can apply each filter in turn to a deficiency sequence.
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
	internal interface IDeficiencyFilterProvider
	{
		IEnumerable<IDeficiencyFilter> GetFilters();
	}
}
