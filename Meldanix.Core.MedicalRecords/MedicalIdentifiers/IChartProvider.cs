using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    /// <summary>
    /// An interface for our chart provider
    /// </summary>
    internal interface IChartProvider
    {
        /// <summary>
        /// Finds a chart object from the given external chart ID
        /// </summary>
        /// <param name="chartExternalID"></param>
        Chart FromChartIDNumber(IChartExternalID chartExternalID);

        /// <summary>
        /// Finds a chart object from the given internal chart ID
        /// </summary>
        /// <param name="chtnum"></param>
        Chart ChartFromInternalID(long chtnum);

    }
}
