/*
 * Writes agenda and minutes changes: minute order and deletion, links between agenda items and
 * forms, outlines, sections, section-item links, minutes history, meeting-media links and live or
 * on-demand instance counters. New records go through the inherited Insert, and the other methods
 * run query fields or a delete through a data operation from NewDataOperation. Update queries take
 * the new values first and the row key last.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    internal partial class MinutesDataAccess : DataAccessBase
    {
        public void UpdateMinuteSequence(long minuteId, long newSequence)
        {
            _updateMinuteSequenceQuery.Execute(NewDataOperation(), newSequence, minuteId);
        }

        public void DeleteMinute(long minuteID)
        {
            _deleteMinuteQuery.Execute(NewDataOperation(), minuteID);
        }

        public void DeleteMinute(List<long> minuteIDs)
        {
            InClauseList minuteList = new InClauseList(minuteIDs);

            // Event-order rows for the listed minutes are deleted before the minutes themselves,
            // and both queries use the same InClauseList.
            _deleteMinutesEventOrderQuery.Execute(NewDataOperation(), minuteList);
            _deleteMinutesQuery.Execute(NewDataOperation(), minuteList);
        }

        public void AddAgendaItemFormInstance(AgendaItemFormInstance itemFormInstance)
        {
            Insert(itemFormInstance);
        }

        public void UpdateAgendaItemFormInstance(AgendaItemFormInstance itemFormInstance)
        {
            // The row is matched by AgendaItemID, passed last, and the form fields before it are
            // the new values.
            _updateItemFormLinkQuery.Execute(NewDataOperation(), itemFormInstance.FormID, itemFormInstance.FormRevisionNumber, itemFormInstance.FormItemType, itemFormInstance.FormInstanceType, itemFormInstance.AgendaItemID);
        }

        public void DeleteAgendaItemFormInstance(AgendaItemFormInstance itemFormInstance)
        {
            // Only AgendaItemID is read, so the other form fields on the argument do not affect
            // which rows go.
            _deleteItemFormLinkQuery.Execute(NewDataOperation(), itemFormInstance.AgendaItemID);
        }

        public long AddAgendaOutline(AgendaOutline outline)
        {
            Insert(outline);
            // The returned ID is read from the object after Insert, so it depends on Insert
            // filling it in.
            return outline.ID;
        }

        public long AddAgendaSection(AgendaSection section)
        {
            Insert(section);
            return section.ID;
        }

        public void AddSectionItemLink(MeetingXAgendaItem link)
        {
            Insert(link);
        }

        public void DeleteAgendaSection(long sectionID)
        {
            WhereClause whereClause = new WhereClause();
            // Matches rows whose AGENDASECTIONNUM column equals sectionID.
            whereClause.Add(amagendasection.Columns.AGENDASECTIONNUM, sectionID);
            NewDataOperation().Delete<amagendasection>(whereClause);
        }

        public void UpdateAgendaSection(AgendaSection agendaSection)
        {
            // The section ID, passed last, selects the row, and the other fields are written as
            // given.
            _updateAgendSectionQuery.Execute(NewDataOperation(), agendaSection.Name, agendaSection.ParentID, agendaSection.Sequence, agendaSection.Number, agendaSection.StartTime, agendaSection.ID);
        }

        public void AddMinutesHistory(MinutesHistory minutesHistory)
        {
            Insert(minutesHistory);
        }

        public void InsertMeetingXMedia(MeetingXMedia link)
        {
            Insert(link);
        }

        internal void IncrementLiveInstance(long meetingId)
        {
            _updateLiveInstanceQuery.Execute(NewDataOperation(), meetingId);
        }

        internal void IncrementVODInstance(long mediaId)
        {
            // Keyed by media ID, unlike the live counter above, which is keyed by meeting ID.
            _updateVODInstanceQuery.Execute(NewDataOperation(), mediaId);
        }
    }
}
