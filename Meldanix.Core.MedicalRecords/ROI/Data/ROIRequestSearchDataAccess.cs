/*
 * Writes the search row of an ROI request, either updating the row in place or inserting a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestSearchDataAccess : DataAccessBase
    {
        /// <summary>
        /// Passes only the session's data source name to the base class.
        /// </summary>
        public ROIRequestSearchDataAccess(Session session) : base(session.DataSourceName)
        {
        }

        /// <summary>
        /// Matches the row on the request number and returns true when the update changed any rows.
        /// </summary>
        internal bool Update(ROIRequestSearch search)
        {
            var operation = this.NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(roirequestsearch.Columns.ROIREQUESTNUM, search.RequestID);
            return (operation.Update(search, whereClause) != 0);
        }

        internal bool Insert(ROIRequestSearch search)
        {
            var operation = this.NewDataOperation();
            return operation.Insert(search);
        }
    }
}
