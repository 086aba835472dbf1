/*
 * Wraps an eplanreviewcycle data row so that its cycle ID, project, dates and status are read and
 * written through to the row's columns. The status is kept as a long column, cast to and from
 * ReviewCycleStatus, and turned into a localized label. A list type holds several cycles.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass]
    public class PlanReviewCycle : DataObjectContainer<eplanreviewcycle>
    {
        /// <summary>
        /// Numeric values are stored in the status column, so do not renumber existing members.
        /// </summary>
        public enum ReviewCycleStatus : long
        {
            None = 0,
            Open = 1,
            Closed = 2,
            Canceled = 3,
            /// <summary>
            /// Cancelled shares the value 3 with Canceled, so either spelling stores 3 and reaches
            /// the Canceled case in StatusString.
            /// </summary>
            Cancelled = Canceled
        }

        public PlanReviewCycle()
        {
        }

        public PlanReviewCycle(eplanreviewcycle reviewCycle)
        {
            // Every property setter below then writes into the row held in dataObject.
            dataObject = reviewCycle;
        }

        [ElementField]
        public long ID
        {
            get { return dataObject.epreviewcyclenum; }
            set { dataObject.epreviewcyclenum = value; }
        }

        [ElementField]
        public long ProjectID
        {
            get { return dataObject.epprojectnum; }
            set { dataObject.epprojectnum = value; }
        }

        [ElementField]
        public DateTime StartDate
        {
            get { return dataObject.epdatestart; }
            set { dataObject.epdatestart = value; }
        }

        [ElementField]
        public DateTime EndDate
        {
            get { return dataObject.epdateend; }
            set { dataObject.epdateend = value; }
        }

        [ElementField]
        public DateTime DueDate
        {
            get { return dataObject.epduedate; }
            set { dataObject.epduedate = value; }
        }

        [ElementField]
        public DateTime ReviewerDueDate
        {
            get { return dataObject.epreviewerduedate; }
            set { dataObject.epreviewerduedate = value; }
        }

        [ElementField]
        public ReviewCycleStatus Status
        {
            // The cast does no range check, so a stored 5 becomes an undefined status rather than
            // an error.
            get { return (ReviewCycleStatus)dataObject.status; }
            set { dataObject.status = (long)value; }
        }

        [ElementField]
        public long ReviewCycleNumber { get; set; } = 0;

        /// <summary>
        /// None, and any value with no member, yields an empty string rather than a localized
        /// label.
        /// </summary>
        public string StatusString
        {
            get
            {
                switch (Status)
                {
                    case ReviewCycleStatus.Open:
                        return Meldanix.Localization.Strings.GetString("STR_RC_OPEN");

                    case ReviewCycleStatus.Closed:
                        return Meldanix.Localization.Strings.GetString("STR_RC_CLOSED");

                    case ReviewCycleStatus.Canceled:
                        return Meldanix.Localization.Strings.GetString("STR_RC_CANCELED");
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Typed collection of cycles that adds no members of its own.
    /// </summary>
    [ElementClass]
    public class PlanReviewCycleList : DataObjectList<PlanReviewCycle>
    {
    }
}
