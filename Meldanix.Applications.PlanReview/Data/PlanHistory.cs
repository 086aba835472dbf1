/*
 * Wraps an eplanhistory row that records an event on a plan project: the project, the user, the
 * time, an event code and free-text details. Two derived properties read the stored values.
 * EventDate formats the creation time for display, and IsReviewEvent sorts the event code using
 * the nested EventType enum.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanHistory : CoreDataObjectContainerSessionBased< eplanhistory >
    {
        #region Properties

        /// <summary>
        /// Unique identifier for this object.
        /// </summary>
        public long ID
        {
            get { return dataObject.ephistorynum; }
            set { dataObject.ephistorynum = value; }
        }

        public long ProjectID
        {
            get { return dataObject.epprojectnum; }
            set { dataObject.epprojectnum = value; }
        }
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }
        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }
        public long Event
        {
            get { return dataObject.epeventid; }
            set { dataObject.epeventid = value; }
        }
        public string Details
        {
            get { return dataObject.epeventdetails; }
            set { dataObject.epeventdetails = value; }
        }
        /// <summary>
        /// Gives an empty string when BelviZaEmptyTime.IsBelviZaNull treats DateCreated as unset,
        /// and otherwise the current culture's short date form.
        /// </summary>
        public string EventDate => BelviZaEmptyTime.IsBelviZaNull(DateCreated)
                   ? string.Empty
                   : DateCreated.ToShortDateString();
        public bool IsReviewEvent
        {
            get
            {
                var isReviewEvent = false;
                var eventType = (EventType)Event;
                // Every named EventType member counts as a review event, so any stored code from 1
                // to 6 gives true. For example, Event 3 casts to ReviewApproved and returns true,
                // while 7 or 0 matches no case and stays false.
                switch (eventType)
                {
                    case EventType.SetGroup:
                    case EventType.InReview:
                    case EventType.ReviewApproved:
                    case EventType.ReviewRejected:
                    case EventType.Unassigned:
                    case EventType.ReviewWaived:
                        isReviewEvent = true;
                        break;
                }
                return isReviewEvent;
            }
        }
        #endregion ~ Properties
        /// <summary>
        /// Backed by long so that the stored Event value casts straight to it.
        /// </summary>
        public enum EventType : long
        {
            SetGroup = 1,
            InReview = 2,
            ReviewApproved = 3,
            ReviewRejected = 4,
            Unassigned = 5,
            ReviewWaived = 6
        }
    }
    public class PlanHistoryList : DataObjectList< PlanHistory >
    {
    }
}
