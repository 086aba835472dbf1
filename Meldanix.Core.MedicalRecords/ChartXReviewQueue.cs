/*
 * Maps a chartxreviewqueue row to typed properties and provides static helpers that add charts to
 * a review queue or remove them through ChartXReviewQueueDataAccess. Both Add overloads adjust the
 * end date the same way before handing off, and the list overload passes every chart ID in one
 * data access call. ChartXReviewQueueList is an empty typed list of these rows.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartXReviewQueue : DataObjectContainer<chartxreviewqueue>
    {
        public DateTime AvailableDate { get { return this.dataObject.availabledate; } set { this.dataObject.availabledate = value; } }
        public long ChartID { get { return this.dataObject.chtnum; } set { this.dataObject.chtnum = value; } }
        public DateTime ExpiredDate { get { return this.dataObject.expiredate; } set { this.dataObject.expiredate = value; } }
        public long Flags { get { return this.dataObject.flags; } set { this.dataObject.flags = value; } }
        public long ReviewQueueID {
            get { return this.dataObject.mrreviewqueuenum; }
            set { this.dataObject.mrreviewqueuenum = value; }
        }
        /// <summary>
        /// The row stores status as a long; the getter casts it to the enum and the setter casts
        /// back, so a stored number with no named member still comes back as an enum value.
        /// </summary>
        public Common.MedicalRecords.ReviewQueueChartStatus Status {
            get { return (Common.MedicalRecords.ReviewQueueChartStatus)this.dataObject.status; }
            set { this.dataObject.status = (long)value; }
        }

        /// <summary>
        /// Unless toDate equals BelviZaEmptyTime.Value, it moves one day later, so a toDate at
        /// midnight becomes midnight of the following day; fromDate passes through unchanged.
        /// </summary>
        public static void Add(Session session, long reviewQueueID, List<long> chartIDs, DateTime fromDate, DateTime toDate) {
            if (toDate != BelviZaEmptyTime.Value) {
                toDate = toDate.AddDays(1);
            }

            ChartXReviewQueueDataAccess da = new ChartXReviewQueueDataAccess(session);
            da.AddCharts(reviewQueueID, chartIDs, fromDate, toDate);
        }

        /// <summary>
        /// Applies the same toDate adjustment as the list overload, for a single chart.
        /// </summary>
        public static void Add(Session session, long reviewQueueID, long chartID, DateTime fromDate, DateTime toDate) {
            if (toDate != BelviZaEmptyTime.Value) {
                toDate = toDate.AddDays(1);
            }

            ChartXReviewQueueDataAccess da = new ChartXReviewQueueDataAccess(session);
            da.AddChart(reviewQueueID, chartID, fromDate, toDate);
        }

        /// <summary>
        /// The guards throw if reviewQueueID is zero or chartIDs is empty, before any data access
        /// object is created.
        /// </summary>
        public static void Remove(Session session, long reviewQueueID, List<long> chartIDs) {
            Common.Guard.VerifyArgumentNotZero(reviewQueueID, "reviewQueueID");
            Common.Guard.VerifyArgumentNotZero(chartIDs.Count, "chartIDs.Count");

            ChartXReviewQueueDataAccess da = new ChartXReviewQueueDataAccess(session);
            da.RemoveCharts(reviewQueueID, chartIDs);
        }
    }

    public class ChartXReviewQueueList : DataObjectList<ChartXReviewQueue> {
    }
}
