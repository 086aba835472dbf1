/*
 * Stores a minute entry that sits under a section in the agenda tree and takes its place in the
 * agenda item's ordered event list. On the first save it stamps the event time from the data
 * source clock. It then saves a new event-order row and links that row's ID to the minute before
 * the base save writes the minute. Delete removes the linked event-order row first, then the
 * minute.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class MinuteEntity: AmEntityItem<Minute>, ITreeItemEntity
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // The Type field must be set; the failure message comes from the localized string
                // table.
                yield return new DataValidator("Type", true, Strings.GetString("STR_AM_MINUTE_TYPE_REQUIRED"));
            }
        }

        public override bool Save()
        {
            // Only new minutes get a time and an event-order row, so later edits keep the original
            // place in the sequence.
            if(IsNew)
            {
                //Setting the event data
                DateTime eventTime = DataSource.GetDataSourceTime(Session.DataSourceName);
                // The time goes into both the backing column and the model so that the two stay in
                // agreement.
                SetValue("ameventtime", eventTime);
                Model.Date = eventTime;

                //Adding an event order
                long seq = GetNextSequenceNumberForAgendaItem(Model.AgendaItemID);
                // This row is saved before base.Save so that its ID can be written into
                // amaieventordernum on the minute being saved.
                var eventOrder = new AgendaItemEventOrder
                {
                    AgendaItemID = Model.AgendaItemID,
                    SequenceNumber = seq
                };
                var eventOrderID = SaveItem(eventOrder);
                SetValue("amaieventordernum", eventOrderID);
                Model.AgendaItemEventOrderID = eventOrderID;
            }

            return base.Save();
        }

        public override bool Delete()
        {
            // Removes the event-order row that this minute points to, so that no orphaned row is
            // left in the agenda item's sequence.
            var query = CreateUnnamedQuery("amaieventorder");
            query.AddConstraint("amaieventordernum", Model.AgendaItemEventOrderID);
            query.ExecuteForDelete();

            return base.Delete();
        }

        #endregion

        #region ITreeItemEntity

        /// <summary>
        /// The tree parent of a minute is its section.
        /// </summary>
        public long ParentId { get { return Model.SectionID; } set { Model.SectionID = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// Returns 0 when the agenda item has no event orders and otherwise the highest number plus
        /// one; for existing numbers 0, 1 and 4 it returns 5, so gaps are not reused.
        /// </summary>
        private long GetNextSequenceNumberForAgendaItem(long agendaItemID)
        {
            var sequenceNumber = 0L;

            var query = CreateUnnamedQuery("amaieventorder");
            query.AddConstraint("agendaitemnum", agendaItemID);

            var orderCollection = new AgendaItemEventOrderCollection(query.Execute().ToElementList());
            if(orderCollection != null && orderCollection.HasItems())
            {
                sequenceNumber = orderCollection.Max(order => order.SequenceNumber) + 1;
            }

            return sequenceNumber;
        }

        #endregion
    }
}
