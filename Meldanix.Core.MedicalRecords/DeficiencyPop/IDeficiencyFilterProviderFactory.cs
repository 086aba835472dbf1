/*
 * Declares an internal factory that hands out an IDeficiencyFilterProvider. It also offers
 * ClearFilter, a void call without arguments whose effect is left to the implementation.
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
	internal interface IDeficiencyFilterProviderFactory
	{
		IDeficiencyFilterProvider GetDeficiencyFilterProvider();
		void ClearFilter();
	}
}
