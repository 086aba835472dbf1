/*
 * Stores a roll call under a section together with its member roll call items. Loading a stored
 * roll call reads its items with member names, attendance status and description, and role name,
 * in seqnum order. A new roll call gets an event-order row whose sequence number is the count of
 * existing rows for the agenda item. The roll call is then saved, followed by every changed item.
 * Delete removes the items and the event-order row before the roll call itself.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class RollCallEntity : AmEntityItem<RollCall>, ITreeItemEntity
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // There are no validation rules, so any roll call passes.
                yield break;
            }
        }

        /// <summary>
        /// Check to see if the item has an ID, if it does, it is existing in the database and we must get the additional members
        /// </summary>
        /// <returns></returns>
        public override bool OnItemInitialized()
        {
            if(ID > 0)
            {
                var query = CreateUnnamedQuery("amrollcallitem");
                query.AddColumn("ammembernum.firstname");
                query.AddColumn("ammembernum.lastname");
                query.AddColumn("amattendtypenum.amattendstatus");
                query.AddColumn("amrolenum.amrolename");
                query.AddColumn("amattendtypenum.amattenddescription");
                // The dotted columns bring member, attendance type and role values into each item
                // row.
                query.AddConstraint("amrollcallnum", base.ID);
                query.AddSort("seqnum");
                var items = new RollCallItemCollection(query.Execute().ToElementList());

                // The items are set only for stored roll calls; a new one gets no rollcallitems
                // value here.
                SetValue("rollcallitems", items.BackingElementList);
            }

            return base.OnItemInitialized();
        }

        public override bool Save()
        {
            if (IsNew)
            {
                //Adding an event order
                var query = CreateUnnamedQuery("amaieventorder");
                query.AddConstraint("agendaitemnum", Model.AgendaItemID);
                // The sequence is the row count rather than the highest number plus one: with
                // three rows numbered 0, 1 and 4, the new row gets 3.
                var seq = query.ExecuteForCount();
                var eventOrder = new AgendaItemEventOrder
                                     {
                                         AgendaItemID = Model.AgendaItemID,
                                         SequenceNumber = seq
                                     };
                var eventOrderID = SaveItem(eventOrder);
                SetValue("amaieventordernum", eventOrderID);
                Model.AgendaItemEventOrderID = eventOrderID;

            }

            //Saving the roll call
            var retVal = base.Save();
            // When the roll call fails to save, its items are not saved.
            if (!retVal)
            {
                return retVal;
            }

            //Saving all the roll call items
            var items = Model.RollCallItems;
            foreach (var item in items.Where(item => item.IsDirty))
            {
                // Each changed item gets the roll call's ID, which for a new roll call exists only
                // after base.Save.
                item.RollCallID = ID;
                SaveItem(item);
            }

            return retVal;
        }

        //Deleting the roll call will also delete all the roll call items.
        public override bool Delete()
        {
            // Items go first, then this roll call's event-order row, then the roll call.
            var query = CreateUnnamedQuery("amrollcallitem");
            query.AddConstraint("amrollcallnum", this.ID);
            query.ExecuteForDelete();
            var query2 = CreateUnnamedQuery("amaieventorder");
            query2.AddConstraint("amaieventordernum", Model.AgendaItemEventOrderID);
            query2.ExecuteForDelete();

            return base.Delete();
        }

        #endregion

        #region ITreeItemEntity

        /// <summary>
        /// The tree parent of a roll call is its section.
        /// </summary>
        public long ParentId { get { return Model.SectionID; } set { Model.SectionID = value; } }

        #endregion
    }
}
