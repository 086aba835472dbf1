/*
 * Loads roirequestxmrn link rows for many requests at once, each joined to its medrec row, and
 * wraps each pair in an ROIRequestXMRN bound to the session. Request IDs are split into IN-clause
 * groups with one query per group, and the results are appended in group order; an empty ID list
 * skips the query and returns an empty list.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestXMRNDataAccess : DataAccessBaseSessionAware
    {
        /// <summary>
        /// This is a left outer join, so a link row whose MRNUM has no medrec match is still
        /// returned; both tables' columns are selected so each row can be split back into two data
        /// objects.
        /// </summary>
        private static IQuery _getForRequests =
            Select.Columns(medrec.Columns.All, roirequestxmrn.Columns.All)
                .From<roirequestxmrn>().LeftOuterJoin<medrec>().On.Column(
                    roirequestxmrn.Columns.MRNUM).Equals.Column(
                    medrec.Columns.MRNUM).Where.Column(
                    roirequestxmrn.Columns.ROIREQUESTNUM).In.Values
                .EndQuery;

        internal ROIRequestXMRNDataAccess(Session session) : base(session) { }

        internal ROIRequestXMRNList GetForRequestIDs(IEnumerable<long> requestIDs)
        {
            var result = new ROIRequestXMRNList();
            if (requestIDs.HasItems())
            {
                foreach (InClauseList valuesList in requestIDs.Slice().AsInClauseList())
                {
                    foreach (AggregateDataObject adb in _getForRequests.ExecuteList(NewDataOperation(), valuesList))
                    {
                        // Splits the aggregate row into its two typed data objects before wrapping
                        // them.
                        result.Add(new ROIRequestXMRN(Session, adb.GetDataObject<roirequestxmrn>(), adb.GetDataObject<medrec>()));
                    }
                }
            }

            return result;
        }
    }
}
