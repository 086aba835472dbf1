using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// The data access layer for Chart Search Fields.
    /// </summary>
    internal class ChartSearchFieldDataAccess : DataAccessBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSearchFieldDataAccess"/> class.
        /// </summary>
        /// <param name="datasourceName">The name of the database from which the data will be retrieved.</param>
        public ChartSearchFieldDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Get all the Chart search fields for the provided context.
        /// </summary>
        /// <param name="context"> The context. </param>
        /// <returns> The enabled search fields for the context, ordered by sequence number. </returns>
        internal ChartSearchFieldList GetSearchFields(UIContextType context)
        {
            // The 0 fills the NotEquals parameter, so rows whose enabled column is 0 are excluded.
            return getSearchFieldsQuery.ExecuteListAs<ChartSearchFieldList>(NewDataOperation(), context, 0);
        }

        /// <summary>
        /// This query is built once and shared by all instances; its two parameters take the
        /// context and the disabled value in order.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery getSearchFieldsQuery =
        Meldanix.Data.StaticQuery.Select.From<chtsearchfieldcfg>()
                .Where.Column(chtsearchfieldcfg.Columns.UICONTEXT).Equals.Value
                .And.Column(chtsearchfieldcfg.Columns.CHTSRCHFLDENABLED).NotEquals.Value
                .OrderAscendingBy.Column(chtsearchfieldcfg.Columns.SEQNUM)
        .EndQuery;

    }
}
