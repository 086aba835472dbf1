/*
 * Represents a period during which a physician is on hold, and keeps one physician's holds from
 * overlapping. Insert and update first load every hold for the same user and compare the date
 * ranges. Update and delete also refuse to rewrite periods that have already started or ended.
 * Delete shortens an active hold so that it ends today instead of removing it, unless the hold
 * started today. All persistence goes through PhysicianOnHoldDataAccess built from the instance's
 * Session, so Session must be set before the instance methods run.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    public class PhysicianOnHold : CoreDataObjectContainerSessionBased<physicianonhold>
    {
        #region Constructors

        public PhysicianOnHold()
        {
        }

        /// <summary>
        /// Use this constructor, or set Session, before calling TryInsert, TryUpdate or Delete,
        /// since each of them builds its data access from Session.
        /// </summary>
        public PhysicianOnHold(Session session)
        {
            this.Session = session;
        }
        #endregion
        #region Public Properties

        public DateTime EndDate
        {
            get { return this.dataObject.enddate; }
            set { this.dataObject.enddate = value; }
        }

        public string Reason
        {
            get { return this.dataObject.reasontext; }
            set { this.dataObject.reasontext = value; }
        }
        
        public DateTime StartDate
        {
            get { return this.dataObject.startdate; }
            set { this.dataObject.startdate = value; }
        }
        
        public long UserID
        {
            get { return this.dataObject.physusernum; }
            set { this.dataObject.physusernum = value; }
        }
        #endregion
        #region Static Methods

        public static PhysicianOnHold GetHold(Session session, long physicianId, DateTime startDate, DateTime endDate)
        {
            PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(session);

            return da.GetHold(physicianId, startDate, endDate);
        }

        public static PhysicianOnHoldList GetHolds(Session session, long physicianId)
        {
            PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(session);

            return da.GetHolds(physicianId);
        }

        public static PhysicianOnHoldList GetHolds(Session session)
        {
            PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(session);

            return da.GetHolds();
        }

        public static PhysicianOnHoldList GetActiveAndFutureHolds(Session session)
        {
            PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(session);

            return da.GetActiveAndFutureHolds();
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Returns false without writing when the new range overlaps an existing hold of the same
        /// UserID; otherwise it inserts the hold and returns true.
        /// </summary>
        public bool TryInsert()
        {
            bool validHold = ValidateNewHoldDateRange(this);


            if (validHold)
            {
                PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(this.Session);

                da.Insert(this);
            }

            return validHold;
        }

        /// <summary>
        /// The original dates identify the stored row: Update is keyed by the original start date,
        /// and validation skips the hold whose dates equal both originals.
        /// </summary>
        public bool TryUpdate(DateTime originalHoldStartDate, DateTime originalEndDate)
        {
            //Check for potential past dates conflict
            if (originalHoldStartDate <= DateTime.Now && StartDate != originalHoldStartDate)
            {
                // Once a hold has started, its start date is frozen; only the end date may still
                // change.
                return false;
            }

            //Check for potential past dates conflict
            if(originalEndDate <= DateTime.Now)
            {
                // A hold whose original end is already past cannot be edited at all, not even its
                // end date.
                return false;
            }

            bool validHold = ValidateExistingHoldDateRange(this, originalHoldStartDate, originalEndDate);

            if (validHold)
            {
                PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(this.Session);

                da.Update(this, originalHoldStartDate);
            }

            return validHold;
        }

        public bool Delete()
        {
            bool success = false;

            PhysicianOnHoldDataAccess da = new PhysicianOnHoldDataAccess(this.Session);

            // Check to see if the hold is Active ((start date) on or before current date and (end date) after current date)
            if (this.StartDate <= DateTime.Now && this.EndDate > DateTime.Now)
            {
                // Check to see if hold was started today
                if (this.StartDate != DateTime.Now.Date)
                {
                    //Modify the Hold, Active
                    DateTime endDate = this.EndDate;
                    // Truncates the hold to today's midnight. For example, a hold from three days
                    // ago to next week becomes three days ago to today, and then goes through
                    // TryUpdate with the old end as the original. The change to EndDate stays on
                    // this object even if that update returns false.
                    this.EndDate = DateTime.Now.Date;

                    success = TryUpdate(this.StartDate, endDate);
                    return success;
                }
            }

            // Check to see if the hold is in the Future [(start date) after the current date] OR
            // if the hold was Active (see above) and was started today, so it can simply be deleted
            if (this.StartDate > DateTime.Now || this.StartDate == DateTime.Now.Date)
            {
                // Reached for holds that start later than now, or that start exactly at today's
                // midnight, including active holds that began today.
                da.Delete(this);
                success = true;
            }
            else
            {
                // Ended holds that did not start at today's midnight are left in place, and the
                // method reports false.
                success = false;
            }

            return success;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Runs three overlap tests against each existing hold, treating ends as exclusive. With an
        /// existing hold from the 1st to the 10th, a new hold from the 5th to the 12th fails the
        /// first test. A hold from the 10th to the 15th passes all three, so back-to-back holds are
        /// allowed.
        /// </summary>
        private bool ValidateNewHoldDateRange(PhysicianOnHold hold)
        {
            PhysicianOnHoldList currentHoldList = PhysicianOnHold.GetHolds(Session, hold.UserID);
            bool validHold = true;

            foreach (PhysicianOnHold currentHold in currentHoldList)
            {
                if ((hold.StartDate >= currentHold.StartDate && hold.StartDate < currentHold.EndDate) ||
                    (hold.EndDate > currentHold.StartDate && hold.EndDate <= currentHold.EndDate) ||
                    (hold.StartDate <= currentHold.StartDate && hold.EndDate >= currentHold.EndDate))
                {
                    validHold = false;
                    break;
                }
            }

            return validHold;
        }

        /// <summary>
        /// Uses the same tests as ValidateNewHoldDateRange, but skips the hold being edited by
        /// matching both original dates. Any other stored hold with exactly those dates is skipped
        /// as well.
        /// </summary>
        private bool ValidateExistingHoldDateRange(PhysicianOnHold hold, DateTime origionalStartDate, DateTime origionalEndDate)
        {
            PhysicianOnHoldList currentHoldList = GetHolds(Session, hold.UserID);
            bool validHold = true;

            foreach (PhysicianOnHold currentHold in currentHoldList)
            {
                // Skip the hold that's being updated
                if (currentHold.StartDate == origionalStartDate && currentHold.EndDate == origionalEndDate)
                    continue;

                if ((hold.StartDate >= currentHold.StartDate && hold.StartDate < currentHold.EndDate) ||
                    (hold.EndDate > currentHold.StartDate && hold.EndDate <= currentHold.EndDate) ||
                    (hold.StartDate <= currentHold.StartDate && hold.EndDate >= currentHold.EndDate))
                {
                    validHold = false;
                    break;
                }
            }

            return validHold;
        }
        #endregion

    }
}
