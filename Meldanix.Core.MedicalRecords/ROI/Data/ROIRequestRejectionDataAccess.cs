/*
 * Reads and writes the rejection records of a release request. Insert passes a rejection straight
 * to a new data operation. GetRequestRejections runs one static joined query for a request ID and
 * wraps each row's rejection and reason objects, together with the session, into list entries.
 * Each call opens its own data operation, so the session and the static query are the only state
 * the calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestRejectionDataAccess : DataAccessBaseSessionAware
    {
        internal ROIRequestRejectionDataAccess(Session session) : base(session)
        {
        }

        internal void Insert(ROIRequestRejection rejection)
        {
            this.NewDataOperation().Insert(rejection);
        }

        /// <summary>
        /// Newest rejection first, each paired with its reason.
        /// </summary>
        internal ROIRequestRejectionList GetRequestRejections(long requestID)
        {
            var rejectionList = new ROIRequestRejectionList();

            // The request ID is the query's only parameter and fills its single Equals.Value slot.
            var parameters = new object[]
            {
                requestID,
            };

            var rejections = _getRejectionsByRequestID.ExecuteList(this.NewDataOperation(), parameters);
            // Each row carries the columns of both tables, so one row yields a rejection and its
            // reason together.
            foreach (var rejection in rejections)
            {
                var dataObject = rejection.GetDataObject<roirequestxrejection>();
                var reasonObject = rejection.GetDataObject<roirejectreason>();
                rejectionList.Add(new ROIRequestRejection(this.Session, dataObject, reasonObject));
            }

            // When no rows match, the list comes back empty rather than null.
            return rejectionList;
        }

        /// <summary>
        /// The left join keeps a rejection whose reason row is missing; its reason object then
        /// holds no matched data.
        /// </summary>
        private static IQuery _getRejectionsByRequestID = Select
                .Columns(roirejectreason.Columns.All, roirequestxrejection.Columns.All)
                .From<roirequestxrejection>()
                .LeftOuterJoin<roirejectreason>()
                .On.Column(roirejectreason.Columns.REJECTREASONNUM).Equals
                .Column(roirequestxrejection.Columns.REJECTREASONNUM)
                .Where.Column(roirequestxrejection.Columns.ROIREQUESTNUM).Equals.Value
                .OrderDescendingBy.Column(roirequestxrejection.Columns.REJECTEDDATE)
                .EndQuery;
    }
}
