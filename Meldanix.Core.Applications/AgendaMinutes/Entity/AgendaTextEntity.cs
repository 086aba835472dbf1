namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Entity;
    using Meldanix.Entity.Common;
    using Meldanix.Localization;

    /// <summary>
    /// Entity that represents an Agenda Text item.
    /// </summary>
    public class AgendaTextEntity : AmEntityItem<AgendaText>
    {
        /// <summary>
        /// Gets the data validations that will be used when this entity is saved.
        /// </summary>
        /// <remarks>
        /// To keep this software product modular, 
        /// the code that may evoke plug ins should exist in the canvas layer.
        /// </remarks>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield return new DataValidator("TextTypeId", true, Strings.GetString("STR_AM_TEXTTYPEREQUIRED"));
            }
        }

        /// <summary>
        /// Sets the AMFieldName and EntityTypeNum field values in the field history item.
        /// </summary>
        /// <param name="historyItem">The field history item.</param>
        protected override void OnBeforeFieldHistoryLogged(EntityItem historyItem)
        {
            // Get AgendaTextName from AgendaItemFieldTypes
            AgendaItemFieldType agendaTextType = this.AllAgendaItemFieldTypes.FirstOrDefault(field => field.Id == this.Model.TextTypeId);
            if (agendaTextType != null)
            {
                // The field type's name is cut to the history name field's length, so for example
                // a 60-character name becomes 40 characters when that field is 40 long.
                historyItem.SetValue("etfieldname", agendaTextType.Name.Substring(0, Math.Min(agendaTextType.Name.Length, (int)historyItem.Type.NameField.Length)));
            }
            
            // The history entry is filed under entity type 25957 and keyed on the agenda item, not
            // on the text row.
            historyItem.SetValue("entitytypenum", 25957L);
            historyItem.SetValue("etitemid", this.Model.AgendaItemId);
            base.OnBeforeFieldHistoryLogged(historyItem);
        }

        /// <summary>
        /// Logs a history item that maintains a list of field changes made to an entity.
        /// </summary>
        /// <param name="entityDataAccess">The data access object used during processing.</param>
        /// <param name="transactionId">The transaction in which this operation should be performed.  If zero, then no transaction.</param>
        /// <param name="effectiveChangeList">A list of effective changes.</param>
        protected override void LogItemChanges(EntityDataAccess entityDataAccess, long transactionId, Dictionary<string, ChangedItem> effectiveChangeList = null)
        {
            // If event logging is not suppressed, log the event
            if (this.SuppressEventLogging)
            {
                return;
            }

            // A null change list means the text row was just created, so it is logged as created;
            // otherwise it is logged as modified.
            if (effectiveChangeList == null)
            {
                this.RecordChangeHistory(entityDataAccess, transactionId, EventLogType.Created);
                // Bit 2 of EventLogging turns on the created event and bit 4 the modified event;
                // the change history is recorded either way.
                if ((this.Type.EventLogging & 2L) != 0)
                {
                    // The created event passes its resource key as it is, while the modified event
                    // below passes the looked-up string.
                    this.Repository.WriteToEventLog(this.Session, 3L, 25957L, this.Model.AgendaItemId, "STR_RC_ITEMCREATED", entityDataAccess, transactionId);
                }

                return;
            }

            this.RecordChangeHistory(entityDataAccess, transactionId, EventLogType.Modified, effectiveChangeList);
            if ((this.Type.EventLogging & 4L) != 0)
            {
                this.Repository.WriteToEventLog(this.Session, 2L, 25957L, this.Model.AgendaItemId, Strings.GetString("STR_RC_ITEMMODIFIED"), entityDataAccess, transactionId);
            }
        }
    }
}
