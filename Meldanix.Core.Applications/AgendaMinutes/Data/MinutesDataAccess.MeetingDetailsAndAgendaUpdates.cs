/*
 * Reads and writes the data behind meeting agendas and minutes: roll calls, sponsors, speakers,
 * templates, supporting documents, item types, members, motions, sections and agenda items. Read
 * methods run a query and unpack each joined result row with GetDataObject<T>, once per table in
 * the join, then wrap the records in domain objects and lists. Write methods run update, insert or
 * delete statements. Every statement gets its own operation from NewDataOperation, so a method
 * that issues several statements, such as DeleteAgendaItem, runs them one after another, and the
 * order it uses matters.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    internal partial class MinutesDataAccess : DataAccessBase
    {
        #region data methods

        /// <summary>
        /// Folds the flat join rows (one per roll call item) into one entry per roll call. It
        /// starts a new group whenever the roll call ID differs from the previous row's, so it
        /// assumes rows for the same roll call come back next to each other. If they are not
        /// adjacent, that roll call shows up as more than one entry. Example: rows with roll call
        /// IDs 5, 5, 7 give two entries, 5 with two items and 7 with one.
        /// </summary>
        public RollCallWithItemsList GetMeetingRollCallList(long meetingID, OutlineType outlineType)
        {
            DataOperation dataOperation = NewDataOperation();
            var allRollCall = _rollCallQuery.ExecuteList(dataOperation, meetingID, outlineType);
            RollCallWithItemsList rReturn = new RollCallWithItemsList();
            bool bUpdated = false;
            RollCall roll = null;
            RollCallWithItems rollCallListItem = new RollCallWithItems();

            foreach (var callAndItem in allRollCall)
            {
                RollCall rollCall = new RollCall(callAndItem.GetDataObject<amrollcall>(), callAndItem.GetDataObject<amaieventorder>());
                RollCallItem rollCallItem = new RollCallItem(callAndItem.GetDataObject<amrollcallitem>());

                // This is true only on the first row. It seeds the previous-roll-call marker so
                // the first row counts as a match.
                if (roll == null)
                    roll = rollCall;

                // This is empty only on the first row. After that the else branch always sets a
                // roll call before the group is replaced.
                if (rollCallListItem.RollCall == null)
                {
                    rollCallListItem.RollCall = rollCall;
                    rollCallListItem.RollCallItems = new RollCallItemList();
                }

                //If we are still looking at the sare roll call add the items
                if (rollCall.ID == roll.ID)
                {
                    rollCallListItem.RollCallItems.Add(rollCallItem);
                    bUpdated = true;
                   
                }
                else
                {
                    // When a new roll call ID appears, the finished group is stored, and a fresh
                    // group is started with the current row's item.
                    rReturn.Add(rollCallListItem);
                    rollCallListItem = new RollCallWithItems();
                    rollCallListItem.RollCall = rollCall;
                    rollCallListItem.RollCallItems = new RollCallItemList();
                    rollCallListItem.RollCallItems.Add(rollCallItem);
                }
                // This remembers the current row's roll call, so the next row is compared against
                // it.
                roll = rollCall;
            }
            // The first row always takes the matching branch, so this flag is false only when the
            // query returned no rows. The last group is appended here because the loop only stores
            // a group when the next one begins.
            if (bUpdated)
            {
                rReturn.Add(rollCallListItem);
            }

            return rReturn;
        }

        public Organization GetOrganizationFromMeetingID(long meetingID)
        {
            // This joins organization to meeting type to meeting on their shared keys. The single
            // Value placeholder is filled with meetingID when the query runs, so the organization
            // is found through the meeting's type.
            var select = (Select.From<amorganization>().InnerJoin<ammeetingtype>()
                .On.Column(amorganization.Columns.AMORGANNUM).Equals.Column(ammeetingtype.Columns.AMORGANNUM)
                .InnerJoin<ammeeting>()
                .On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Column(ammeeting.Columns.AMMEETINGTYPENUM))
                .Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value.EndQuery;

            return new Organization(select.Execute(NewDataOperation(), meetingID).GetDataObject<amorganization>());
        }

        public SponsorList GetMeetingItemSponsors(long meetingID, OutlineType outlineType)
        {
            // The outline type is passed as a long here, while the roll call query receives the
            // enum itself.
            var sponsors = _itemSponsorsQuery.ExecuteList(NewDataOperation(), meetingID, (long)outlineType);
            SponsorList rReturn = new SponsorList();

            foreach (var sponsor in sponsors)
            {
                // Each sponsor gets the session as well as its row, unlike the speaker and roll
                // call objects in this file.
                rReturn.Add(new Sponsor(_session, sponsor.GetDataObject<amaisponsor>()));
            }

            return rReturn;
        }

        public ItemSpeakerList GetMeetingItemSpeakers(long meetingID)
        {
            var speakers = _itemSpeakersQuery.ExecuteList(NewDataOperation(), meetingID);
            ItemSpeakerList rReturn = new ItemSpeakerList();

            foreach (var speaker in speakers)
            {
                rReturn.Add(new ItemSpeaker(speaker.GetDataObject<amaispeaker>()));
            }

            return rReturn;
        }

        /// <summary>
        /// This is a lookup by speaker primary key. It returns null when no row matches.
        /// </summary>
        public ItemSpeaker GetItemSpeaker(long itemSpeakerId)
        {
            var where = new WhereClause();
            var na = NewDataOperation();
            where.Add(amaispeaker.Columns.AMAISPEAKERNUM, itemSpeakerId);
            amaispeaker speaker = na.Select<amaispeaker>(where);
            if (speaker != null)
                return new ItemSpeaker(speaker);
            return null;
        }

        public MeetingTypeList GetMeetingTypes()
        {
            return NewDataOperation().SelectList<MeetingTypeList>();
        }
        /// <summary>
        /// Each result row pairs one meeting type with one motion type. A meeting type tied to
        /// several motion types therefore appears once per pairing, with only the IDs and names
        /// copied out.
        /// </summary>
        public MeetingTypeXMotionTypeList GetMeetingTypesAssociatedWithMotionTypes()
        {
            MeetingTypeXMotionTypeList list = new MeetingTypeXMotionTypeList();
            var motions = _meetingTypesWithMotionTypesQuery.ExecuteList(NewDataOperation());
            foreach (var motion in motions)
            {
                ammeetingtype meetingType =  motion.GetDataObject<ammeetingtype>();
                ammotiontype motionType = motion.GetDataObject<ammotiontype>();

                MeetingTypeXMotionType meetingTypeXMotionType = new MeetingTypeXMotionType
                {
                    MeetingTypeID = meetingType.ammeetingtypenum,
                    MeetingTypeName = meetingType.ammeetingtypename,
                    MotionTypeID = motionType.motiontypenum,
                    MotionTypeName = motionType.motiontypename
                };

                list.Add(meetingTypeXMotionType);
            }
            return list;
        }
        public MinutesHistoryList GetMinutesHistoryList(long meetingID)
        {
            var history = _minutesHistoryQuery.ExecuteList(NewDataOperation(), meetingID);
            MinutesHistoryList rReturn = new MinutesHistoryList();

            foreach (var minutes in history)
            {
                rReturn.Add(new MinutesHistory(minutes.GetDataObject<amminutehistory>(),
                    minutes.GetDataObject<useraccount>()));
            }

            return rReturn;
        }

        /// <summary>
        /// This returns null when the template query finds no row.
        /// </summary>
        public MeetingDocumentTemplate GetDocumentGenerationTemplate(long templateId)
        {
            var template = _documentGenerationTemplateQuery.Execute(NewDataOperation(), templateId);
            if (template != null)
                return new MeetingDocumentTemplate(template.GetDataObject<amdocgentemplate>());

            return null;
        }

        public MinutesDocumentTemplateList GetDocumentGenerationTemplateList(long meetingID, DocGenType documentType)
        {
            var templates = _documentGenerationTemplateListQuery.ExecuteList(NewDataOperation(), meetingID, (long) documentType);
            MinutesDocumentTemplateList rReturn = new MinutesDocumentTemplateList();
            foreach (var template in templates)
            {
                rReturn.Add(new MinutesDocumentTemplate(template.GetDataObject<amdocgentemplate>()));
            }

            return rReturn;
        }

        public SupportingDocumentList GetItemDocumentListByOutlineId(long outlineId)
        {
            var documents = _itemDocumenttListByOutlineIDQuery.ExecuteList(NewDataOperation(), outlineId);
            SupportingDocumentList rReturn = new SupportingDocumentList();
            foreach (var doc in documents)
            {
                rReturn.Add(new SupportingDocument(doc.GetDataObject<amagendaitemxid>()));
            }
            return rReturn;
        }

        /// <summary>
        /// Each row joins an agenda item type to its form. The form's ID, item type and highest
        /// revision number are copied onto the same ItemType as the type's ID, name and flags.
        /// </summary>
        public ItemTypes GetAgendaItemTypeAndFormList()
        {
            var types = _agendaItemTypeQuery.ExecuteList(NewDataOperation());
            ItemTypes rReturn = new ItemTypes();

            foreach (var type in types)
            {
                var itemType = type.GetDataObject<amagendaitemtype>();
                var itemForm = type.GetDataObject<ufform>();
                rReturn.Add(new ItemType()
                {
                    ID = itemType.agendaitemtypenum,
                    Name = itemType.agendaitemtypname,
                    Flags = itemType.flags,
                    FormID = itemForm.ufformnum,
                    FormItemType = itemForm.itemtypenum,
                    FormRevisionNumber = itemForm.maxrevnum,
                });
            }

            return rReturn;
        }
        public AgendaItemFormInstanceList GetAgendaItemFormInstanceListForMeeting(long meetingID, OutlineType outlineType)
        {
            var formInstances = _agendaItemFormLinksByOutlineIDQuery.ExecuteList(NewDataOperation(), meetingID, outlineType );
            AgendaItemFormInstanceList rReturn = new AgendaItemFormInstanceList();
            foreach (var form in formInstances)
            {
                rReturn.Add(new AgendaItemFormInstance(form.GetDataObject<ufforminstance>()));
            }
            return rReturn;
        }

        /// <summary>
        /// Only the meeting numbers are returned, not full meeting objects.
        /// </summary>
        public List<long> GetFutureMeetingListForOrganization(DateTime beginDate, long organizationID)
        {
            var meetings = _futureMeetingListByOrganizationIDQuery.ExecuteList(NewDataOperation(), beginDate, organizationID);
            List<long> rReturn = new List<long>();
            foreach (var meeting in meetings)
            {
                rReturn.Add(meeting.GetDataObject<ammeeting>().ammeetingnum);
            }
            return rReturn;
        }

        public MeetingXMemberList GetFutureMeetingListForMember(DateTime beginDate, long organizationID, long memberID)
        {
            var members = _futureMeetingMemberListForMemberQuery.ExecuteList(NewDataOperation(), beginDate, organizationID, memberID);
            MeetingXMemberList rReturn = new MeetingXMemberList();
            foreach (var member in members)
            {
                rReturn.Add(new MeetingXMember(member.GetDataObject<ammeetingxmember>()));
            }
            return rReturn;
        }

        /// <summary>
        /// The section flag, outline type and parent section are passed straight through to the
        /// query as filters.
        /// </summary>
        public AgendaItemList GetMinutesOutlineItemsList(long meetingID, long ISASECTION, long outlineType, long parentSectionID)
        {
            var items = _queryMinitesOutlineItemsList.ExecuteList(NewDataOperation(), meetingID, ISASECTION, outlineType, parentSectionID);
            AgendaItemList rReturn = new AgendaItemList();
            foreach (var item in items)
            {
                rReturn.Add(new AgendaItem(item.GetDataObject<amagendaitem>()));
            }
            return rReturn;
        }

        public MeetingXMemberList GetMeetingXMemberList(long meetingID)
        {
            var memberList = new MeetingXMemberList();
            var members = _memberListQuery.ExecuteList(NewDataOperation(), meetingID);
            foreach (var member in members)
            {
                var newMember = new MeetingXMember(member.GetDataObject<ammeetingxmember>());
                memberList.Add(newMember);
            }

            return memberList;
        }

        public MeetingXMedia GetMeetingXMedia(long meetingID)
        {
            // The single media-link row is mapped directly into a MeetingXMedia by ExecuteAs.
            return _mediaLinkLookup.ExecuteAs<MeetingXMedia>(NewDataOperation(), meetingID);
        }

        public MeetingFieldToKeywordTypeList GetMeetingFieldToKeywordType(long meetingType)
        {
            var meetingFieldToKeywordTypeList = new MeetingFieldToKeywordTypeList();
            foreach (var meetingFieldToKeywordType in _meetingFieldToKeywordTypeQuery.ExecuteList<amkeywordmap>(NewDataOperation(), meetingType))
            {
                meetingFieldToKeywordTypeList.Add(new MeetingFieldToKeywordType(meetingFieldToKeywordType));
            }

            return meetingFieldToKeywordTypeList;
        }

        /// <summary>
        /// The next sequence is the current maximum plus one. The count of documents is checked so
        /// that an item with no documents gets 0 and is not treated as having a maximum. Example:
        /// documents with sequences 0 to 3 give max 3 and count 4, so the result is 4. With no
        /// documents the result stays 0.
        /// </summary>
        public long GetNextSupportingDocumentSequenceNumber(long itemID)
        {
            var sequenceNumber = 0L;

            var result = _itemDocumentMaxSequenceNumberByItemIDQuery.Execute(NewDataOperation(), itemID);
            if (result != null)
            {
                var maxSequenceNumber = MeldanixConvert.ConvertToInt64InvariantCulture(result.GetSqlMax(amagendaitemxid.Columns.SEQNUM));
                if (MeldanixConvert.ConvertToInt64InvariantCulture(result.GetSqlCount(amagendaitemxid.Columns.AGENDAITEMNUM)) > 0)
                    sequenceNumber = maxSequenceNumber + 1;
            }

            return sequenceNumber;
        }

        public bool SupportingDocumentExistsForAgendaItem(long agendaItemID, long supportingDocumentItemID)
        {
            var exists = false;

            // Both the positive and the negative form of the ID are passed, so the query can match
            // the document whichever sign it was stored with. Passing 42 or -42 gives identical
            // query arguments.
            var absoluteId = Math.Abs(supportingDocumentItemID);
            var negativeId = -Math.Abs(supportingDocumentItemID);

            var result = _itemDocumentExistsQuery.Execute(NewDataOperation(), agendaItemID, absoluteId, negativeId);
            if (result != null)
                exists = MeldanixConvert.ConvertToInt64InvariantCulture(result.GetSqlCount(amagendaitemxid.Columns.ITEMNUM)) > 0;
            return exists;
        }

        public MinutesMotion GetMotion(long motionId)
        {
            MinutesMotion motion = null;

            // This returns null when no motion has that ID.
            var agendaMotion = _getMotionById.Execute<ammotion>(NewDataOperation(), motionId);
            if (agendaMotion != null)
            {
                motion = new MinutesMotion(agendaMotion);
            }
            return motion;
        }
        #endregion

        #region query methods

        /// <summary>
        /// Any session-aware object attached to this data access is given the same session that
        /// this class holds.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        /// <summary>
        /// The returned ID is read from the object after Insert, so callers get whatever value
        /// Insert leaves there.
        /// </summary>
        public long AddSectionText(SectionText sectionText)
        {
            this.Insert(sectionText);
            return sectionText.ID;
        }

        /// <summary>
        /// The section's parent and sequence are updated, then its hidden item is given the same
        /// sequence. Both statements must run so the section and its hidden item stay in step.
        /// </summary>
        public void UpdateSectionParent(long sectionId, long hiddenItemId, long newParentSectionID, long newSequence)
        {
            _updateSectionParentAndSequenceQuery.Execute(NewDataOperation(), newParentSectionID, newSequence, sectionId);
            _updateSectionHiddenItemSequenceQuery.Execute(NewDataOperation(), newSequence, sectionId, hiddenItemId);
        }

        /// <summary>
        /// This works like UpdateSectionParent but leaves the parent unchanged. The hidden item's
        /// sequence is again set to match the section's.
        /// </summary>
        public void UpdateSectionSequence(long sectionId, long hiddenItemId, long newSequence)
        {
            _updateSectionSequenceQuery.Execute(NewDataOperation(), newSequence, sectionId);
            _updateSectionHiddenItemSequenceQuery.Execute(NewDataOperation(), newSequence, sectionId, hiddenItemId);
        }

        public void DeleteSectionText(long sectionID)
        {
            var where = new WhereClause();
            where.Add(amsectiontext.Columns.AGENDASECTIONNUM, sectionID);
            NewDataOperation().Delete<amsectiontext>(where);
        }

        public long AddAgendaItem(AgendaItem agendaItem)
        {
            this.Insert(agendaItem);
            return agendaItem.ID;
        }

        /// <summary>
        /// Removes an agenda item together with its dependent rows: its roll call, its motions, its
        /// minutes, its form (a Unity form document or a plain form link), its speakers and its
        /// sponsors. After those it removes the item and its event order row. The item is loaded
        /// before its own row is deleted, because the form branch needs the loaded item's flags.
        /// </summary>
        public void DeleteAgendaItem(long itemID)
        {
            // Only a single roll call is fetched for the item, and it is deleted through
            // DeleteRollCall, which takes a list of IDs.
            var rollCall = Select.From<amrollcall>().Where.Column(amrollcall.Columns.AGENDAITEMNUM).Equals.Value.EndQuery.Execute<amrollcall>(NewDataOperation(), itemID);
            if (rollCall != null)
            {
                DeleteRollCall(new List<long> { rollCall.amrollcallnum });
            }

            var motions = Select.From<ammotion>().Where.Column(ammotion.Columns.AGENDAITEMNUM).Equals.Value.EndQuery.ExecuteList<ammotion>(NewDataOperation(), itemID);
            var items = new List<long>();
            // With no motions, DeleteMotion is not called at all.
            if (motions.Count > 0)
            {
                foreach (var motion in motions)
                {
                    items.Add(motion.motionnum);
                }
                DeleteMotion(items);
            }

            _deleteMinutes.Execute(NewDataOperation(), itemID);
            // This lookup must come before the item delete at 391, since it reads the item's Unity
            // form flag and document ID.
            var item = AgendaItem.GetItemByID(_session, itemID);
            // Items backed by a Unity form have their form document removed through
            // AgendaUnityFormsDataAccess. Other items only lose their form link row.
            if (item.IsBackedByUnityForm)
            {
                var sqlAgendaForms = new AgendaUnityFormsDataAccess(_session);
                sqlAgendaForms.DeleteAgendaItemUnityForm(item.UnityFormDocumentId);
            }
            else
            {
                _deleteItemFormLinkQuery.Execute(NewDataOperation(), itemID);
            }
            DeleteItemSpeakers(itemID);
            _deleteSponsors.Execute(NewDataOperation(), itemID);
            _deleteAgendaItemQuery.Execute(NewDataOperation(), itemID);
            _deleteItemEventOrderQuery.Execute(NewDataOperation(), itemID);
        }

        /// <summary>
        /// Title, number, event time and event point are written in one statement, and the sequence
        /// is written in a second. Both statements are keyed by the item's ID.
        /// </summary>
        public void UpdateAgendaItem(AgendaItem agendaItem)
        {
            _updateAgendaItemQuery.Execute(NewDataOperation(), agendaItem.Title, agendaItem.Number, agendaItem.EventTime,
                agendaItem.EventPointID, agendaItem.ID);
            _updateAgendaItemSequenceQuery.Execute(NewDataOperation(), agendaItem.Sequence, agendaItem.ID);
        }

        public void UpdateAgendaItemTargetMeeting(AgendaItem agendaItem)
        {
            _updateAgendaItemTargetMeetingQuery.Execute(NewDataOperation(), agendaItem.MeetingTypeID, agendaItem.TargetMeetingId, agendaItem.ID);
        }

        public void UpdateAgendaItemEventPoint(AgendaItem agendaItem)
        {
            _updateAgendaItemEventPointQuery.Execute(NewDataOperation(), agendaItem.EventPointID,
                  agendaItem.ID);
        }
        /// <summary>
        /// The event point is written together with the event time, not just the time.
        /// </summary>
        public void UpdateAgendaItemEventTime(AgendaItem agendaItem)
        {
            _updateAgendaItemEventTimeQuery.Execute(NewDataOperation(), agendaItem.EventPointID, agendaItem.EventTime,
                  agendaItem.ID);
        }

        public void UpdateItemParent(long itemId, long newParentID, long newSequence)
        {
            _updateItemParentQuery.Execute(NewDataOperation(), newParentID, newSequence, itemId);
        }

        public void UpdateItemSequence(long itemId, long newSequence)
        {
            _updateItemSequenceQuery.Execute(NewDataOperation(), newSequence, itemId);
        }

        /// <summary>
        /// Like the existence check, both signed forms of the attachment ID are passed so the
        /// stored row matches either way.
        /// </summary>
        public void UpdateItemAttachmentSequence(long agendaItemId, long attachmentId, long newSequence)
        {
            var absoluteId = Math.Abs(attachmentId);
            var negativeId = -Math.Abs(attachmentId);

            _updateItemAttachmentSequenceQuery.Execute(NewDataOperation(), newSequence, agendaItemId, absoluteId, negativeId);
        }

        public void UpdateItemToSection(long itemID)
        {
            // This sets the item's section flag to true, turning an existing item into a section.
            _updateItemToSectionQuery.Execute(NewDataOperation(), true, itemID);
        }

        public void UpdateSectionNumberAndTitle(long sectionId, string newNumber, string newTitle)
        {
            _updateSectionNumberAndTitleQuery.Execute(NewDataOperation(), newNumber, newTitle, sectionId);
        }

        public void UpdateItemNumberAndTitle(long itemId, string newNumber, string newTitle)
        {
            _updateItemNumberAndTitleQuery.Execute(NewDataOperation(), newNumber, newTitle, itemId);
        }

        public long AddAgendaText(AgendaText agendaText)
        {
            this.Insert(agendaText);
            return agendaText.ID;
        }

        public void DeleteAgendaText(long itemID)
        {
            var where = new WhereClause();
            where.Add(amagendatext.Columns.AGENDAITEMNUM, itemID);
            NewDataOperation().Delete<amagendatext>(where);
        }
        public void AddItemDocument(SupportingDocument supportingDocument)
        {
            this.Insert(supportingDocument);
        }
        /// <summary>
        /// This deletes every supporting document row linked to the item. DeleteDocument below
        /// removes just one, matched by both the item and the document number.
        /// </summary>
        public void DeleteDocuments(long itemID)
        {
            var where = new WhereClause();
            where.Add(amagendaitemxid.Columns.AGENDAITEMNUM, itemID);
            NewDataOperation().Delete<amagendaitemxid>(where);
        }

        public void DeleteDocument(long itemID, long documentId)
        {
            var where = new WhereClause();
            where.Add(amagendaitemxid.Columns.AGENDAITEMNUM, itemID);
            where.Add(amagendaitemxid.Columns.ITEMNUM, documentId);
            NewDataOperation().Delete<amagendaitemxid>(where);
        }

        public void AddAttendee(Member member)
        {
            this.Insert(member);
        }

        public void UpdateAttendee(Member member)
        {
            // Only the name fields and title are updated, matched by the member's ID.
            _updateMemberQuery.Execute(NewDataOperation(), member.FirstName, member.MiddleName, member.LastName, member.Title, member.ID);
        }

        public void DeleteAttendee(Member member)
        {
            _deleteMemberQuery.Execute(NewDataOperation(), member.ID);
        }

        public void AddAttendeeToMeeting(MeetingXMember meetingXMember)
        {
            this.Insert(meetingXMember);
        }

        public void UpdateAttendeeInMeeting(MeetingXMember meetingXMember)
        {
            // The meeting-member row is matched by the meeting and member pair, and only its
            // sequence and role are changed.
            _updateMeetingXMemberQuery.Execute(NewDataOperation(), meetingXMember.Sequence, meetingXMember.RoleID, meetingXMember.MeetingID, meetingXMember.MemberID);
        }
        #endregion
    }
}
