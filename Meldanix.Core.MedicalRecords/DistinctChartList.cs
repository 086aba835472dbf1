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
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List data object of type chart, that does not allow use of duplicate chart entries
    /// </summary>
    public class DistinctChartList : ChartList
    {
        /// <summary>
        /// Adds the chart specified to this Distinct List.
        /// A chart that is already in the list is not added again.
        /// </summary>
        /// <param name="item">Chart object to add to the ChartList</param>
        public override void Add(Chart item)
        {
            if (item == null)
            {
                throw new MedicalRecordsException("Cannot add a null Chart to a DistinctChartList.");
            }

            // Duplicates are detected with Contains, which relies on the Chart equality in use.
            // Adding a duplicate is ignored rather than raising an error.
            if (Contains(item) == false)
            {
                base.Add(item);
            }
        }
    }
}
