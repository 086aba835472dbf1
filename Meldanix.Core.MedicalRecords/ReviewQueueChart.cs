using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Data;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a wrapper around chart and chartxreviewqueue Schema objects.
    /// </summary>
    public class ReviewQueueChart : Chart
    {
        /// <summary>
        /// Initializes a new instance of the ReviewQueueChart class.
        /// </summary>
        public ReviewQueueChart() 
            : base() { }

        /// <summary>
        /// Initializes a new instance of the ReviewQueueChart class.
        /// </summary>
        /// <param name="chartDataObject">The chart schema object to contain.</param>
        /// <param name="queueDataObject">The chartxreviewqueue schema object to contain.</param>
        /// <param name="facility">Medical Facility associated with the chart.</param>
        public ReviewQueueChart(chart chartDataObject, chartxreviewqueue queueDataObject, MedicalFacility facility) 
        {
            // The chart fields come from the chart row, while the dates and status come from the
            // queue link row for that chart.
            this.dataObject = chartDataObject;
            this.EffectiveDate = queueDataObject.availabledate;
            this.ExpirationDate = queueDataObject.expiredate;
            // The stored status is narrowed to int before the enum cast, so values outside int
            // range are truncated.
            this.ChartReviewQueueStatus = (ReviewQueueChartStatus)(int)queueDataObject.status;
            this.Facility = facility;
        }

        /// <summary>
        /// gets a list of charts for a review queue administrator.
        /// </summary>
        /// <param name="session">the dataSource session.</param>
        /// <param name="queueID">the review queue ID.</param>
        /// <returns>a list of charts.</returns>
        public static ChartList GetChartsForQueueAdmin(Session session, long queueID)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            // The admin and reviewer calls go to separate data layer queries that return different
            // chart sets for the same queue.
            return dataAccess.GetReviewQueueAdminCharts(queueID);
        }

        /// <summary>
        /// Gets a list of charts for a review queue reviewer.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queueID">The review queue ID.</param>
        /// <returns>A list of charts.</returns>
        public static ChartList GetChartsForReviewer(Session session, long queueID)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.GetReviewQueueReviewerCharts(queueID);
        }

        /// <summary>
        /// Marks a review queue for the specified chart as complete.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queueID">The review queue ID.</param>
        /// <param name="chartID">The chart who's review queue needs to be marked as complete.</param>
        public static void MarkAsComplete(Session session, long queueID, long chartID)
        {
            // Only the session is checked; queue and chart IDs are passed through as they are.
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, "session");

            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            dataAccess.MarkChartAsComplete(queueID, chartID);
        }
    }

    /// <summary>
    /// List of review queue charts.
    /// </summary>
    public class ReviewQueueChartList : DataObjectList<ReviewQueueChart>
    {
        /// <summary>
        /// Initializes a new instance of the ReviewQueueChartList class.
        /// </summary>
        public ReviewQueueChartList() 
            : base() { }
    }
}
