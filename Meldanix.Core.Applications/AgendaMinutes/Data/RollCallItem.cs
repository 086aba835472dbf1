/*
 * Wraps an amrollcallitem row holding one member's role, attendance type and sequence within a
 * roll call. Each single-item method creates a MinutesDataAccess and makes one call. Each list
 * method creates one MinutesDataAccess and calls it once per element, in list order. Deletes
 * identify an item by the pair of roll call ID and member ID.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class RollCallItem : CoreDataObjectContainerSessionBased<amrollcallitem>
    {
        public long RollCallID
        {
            get { return dataObject.amrollcallnum; }
            set { dataObject.amrollcallnum = value; }
        }

        public long MemberID
        {
            get { return dataObject.ammembernum; }
            set { dataObject.ammembernum = value; }
        }

        public long RoleID
        {
            get { return dataObject.amrolenum; }
            set { dataObject.amrolenum = value; }
        }

        public long AttendanceTypeID
        {
            get { return dataObject.amattendtypenum; }
            set { dataObject.amattendtypenum = value; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
            set { dataObject.seqnum = value; }
        }

        public RollCallItem()
            : base()
        {
        }

        public RollCallItem(amrollcallitem item)
            : base()
        {
            this.dataObject = item;
        }

        public static void Add(Session session, RollCallItem rollCallItem)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.AddRollCallItem(rollCallItem);
        }

        public static void AddList(Session session, List<RollCallItem> rollCallItemList)
        {
            var dataAccess = new MinutesDataAccess(session);

            // A null list is ignored rather than rejected, though the data access has already been
            // constructed. An empty list also makes no calls.
            if (rollCallItemList == null)
                return;

            // Each item is added separately, so if one call throws, the items before it have
            // already been passed to the data access and the rest are skipped.
            foreach (var t in rollCallItemList)
            {
                dataAccess.AddRollCallItem(t);
            }
        }

        public static void Update(Session session, RollCallItem rollCallItem)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateRollCallItem(rollCallItem);
        }

        public static void UpdateList(Session session, List<RollCallItem> rollCallItemList)
        {
            var dataAccess = new MinutesDataAccess(session);

            if (rollCallItemList == null)
                return;

            foreach (var t in rollCallItemList)
            {
                dataAccess.UpdateRollCallItem(t);
            }
        }

        public static void Delete(Session session, long rollCallId, long memberId)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteRollCallItem(rollCallId, memberId);
        }

        /// <summary>
        /// Only RollCallID and MemberID are used from each item, so items with just those two
        /// fields set are enough.
        /// </summary>
        public static void DeleteList(Session session, List<RollCallItem> rollCallItemList)
        {
            var dataAccess = new MinutesDataAccess(session);

            if (rollCallItemList == null)
                return;

            foreach (var t in rollCallItemList)
            {
                dataAccess.DeleteRollCallItem(t.RollCallID, t.MemberID);
            }
        }

    }
}
