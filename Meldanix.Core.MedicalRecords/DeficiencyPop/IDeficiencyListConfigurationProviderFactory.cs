/*
 * Declares an internal factory that builds an IDeficiencyListConfigurationProvider for a given UI
 * context. Because that provider is IDisposable, the caller that obtains it is responsible for
 * disposing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDeficiencyListConfigurationProviderFactory
	{
		IDeficiencyListConfigurationProvider GetDeficiencyListConfigurationProvider(UIContextType currentUIContextType);
	}
}
