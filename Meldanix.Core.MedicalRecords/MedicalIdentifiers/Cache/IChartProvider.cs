/*
 * Declares the two chart lookups a chart cache depends on: one by external chart identifier and
 * one by internal chart number.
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
namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache
{
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;

    /// <summary>
    /// Chart lookups by external identifier or chart number.
    /// </summary>
    internal interface IChartProvider
    {
        /// <summary>
        /// Accepts only the chart identifier interface, so record or index identifiers cannot be
        /// passed here.
        /// </summary>
        Chart FromChartIDNumber(IChartExternalID chartExternalID);

        Chart ChartFromInternalID(long chtnum);

    }
}
