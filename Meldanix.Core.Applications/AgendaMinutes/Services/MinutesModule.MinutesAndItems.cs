/*
 * Saves a meeting's agenda and minutes content: minute entries with their event-order rows,
 * sponsors, agenda items and sections, and copies of items into other sections or into a minutes
 * outline. Public entry points first check the caller's write privileges on the meeting. They then
 * hand each incoming object to private helpers that build a Data record, add or update it through
 * the shared _session, and write the generated ID back onto the object, so callers can map
 * incoming IDs to stored ones through IdLink lists. When minutes are added, their event order is
 * added first, and a section row is added before the item that points at it. Items backed by a
 * unity form get their form document copied, attachments copied from the source item, and a
 * workflow started on the copied document, with workflow failures logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.WorkView;
using DataAccessFields = Meldanix.Applications.AgendaMinutes.Common.DataAccessFields;
using MeldanixCore = Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Minute = Meldanix.Applications.Minutes.Common.Minute;
using Meeting = Meldanix.Applications.Minutes.Common.Meeting;
using EventOrder = Meldanix.Applications.Minutes.Common.EventOrder;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class MinutesModule
    {
        /// <summary>
        /// Walks every minute of an item and adds, deletes or updates its row depending on saveType
        /// and the minute's state flags. CreateMinutesMeeting only inserts minutes that are not
        /// deleted, as fresh rows with fresh event orders. Any other save type deletes when the
        /// minute is deleted or forceDelete is set, adds when new, updates when altered, and writes
        /// nothing for unchanged minutes.
        /// </summary>
        private void UpdateItemMinutes(long itemID, Minutes minutes, SaveType saveType, bool forceDelete)
        {
            foreach (Minute minute in minutes)
            {
                Data.Minute data = new Data.Minute();

                // The ID is copied only when positive, so a minute that has not been stored keeps
                // whatever ID the new data record starts with.
                if (minute.ID > 0)
                    data.ID = minute.ID;

                data.Text = minute.Text;
                data.AgendaItemID = itemID;
                data.Type = (int)minute.Type;
                data.Flags = 0;
                // Minutes that are not activated store BelviZaEmptyTime.Value instead of
                // minute.EventTime.
                data.EventTime = minute.IsActivated() ? minute.EventTime : BelviZaEmptyTime.Value;
                // Taken from the current event order; on both add paths it is read again after
                // AddEventOrder has replaced the event order's ID with the stored one.
                data.EventOrderID = minute.EventOrder.ID;

                switch (saveType)
                {
                    case SaveType.CreateMinutesMeeting:
                        {
                            if (!minute.IsDeleted && !forceDelete)
                            {
                                // The event order must exist before the minute row, because the
                                // minute stores its ID; AddEventOrder writes that new ID back onto
                                // minute.EventOrder.
                                AddEventOrder(itemID, minute.EventOrder);
                                // Reset to 0 so that a minute that already has a stored ID is
                                // still inserted as a new row rather than reusing it.
                                data.ID = 0;
                                data.EventOrderID = minute.EventOrder.ID;
                                data.ID = Data.Minute.Add(_session, data);
                                // The generated ID is written back so the in-memory minute now
                                // refers to the newly inserted row.
                                minute.SetId(data.ID);
                            }

                            break;
                        }
                    default:
                        {
                            // Deletion takes priority over the new and altered flags; the event
                            // order is removed together with the minute, using the ID copied from
                            // minute.EventOrder above.
                            if (minute.IsDeleted || forceDelete)
                            {
                                Data.Minute.Delete(_session, minute.ID);
                                DeleteEventOrder(data.EventOrderID);
                            }
                            else if (minute.IsNew)
                            {
                                AddEventOrder(itemID, minute.EventOrder);
                                data.EventOrderID = minute.EventOrder.ID;
                                data.ID = Data.Minute.Add(_session, data);
                                minute.SetId(data.ID);
                            }
                            else if (minute.IsAltered)
                            {
                                // Updates the row with the minute's existing ID; the event order
                                // is only written when it carries its own change flag,
                                // independently of the minute's text.
                                Data.Minute.Update(_session, data);

                                if (minute.EventOrder.IsAltered)
                                {
                                    UpdateEventOrder(itemID, minute.EventOrder);
                                }
                            }

                            // Clean runs for added, updated, unchanged and force-deleted minutes,
                            // but a minute flagged as deleted keeps its state.
                            if (!minute.IsDeleted)
                                minute.Clean();

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Inserts every minute as a new row and returns two lists in input order that pair each
        /// minute's and each event order's incoming ID with its stored ID. Example: a minute sent
        /// with ID 7 and event order 9 that are stored as 812 and 530 gives links 7→812 and 9→530.
        /// </summary>
        public Tuple<List<IdLink>, List<IdLink>> AddMinutes(long meetingId, List<Minute> minutes)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            List<IdLink> minuteIdLinks = new List<IdLink>();
            List<IdLink> eventOrderIdLinks = new List<IdLink>();

            foreach (var minute in minutes)
            {
                long originalMinuteId = minute.ID;
                // The event order ID has to be read before AddMinute, because AddEventOrder
                // replaces it with the stored ID; minute.ID is not changed by AddMinute.
                long originalEventOrderId = minute.EventOrder.ID;

                var newIds = AddMinute(minute);

                minuteIdLinks.Add(new IdLink { OriginalId = originalMinuteId, NewId = newIds.Item1 });
                eventOrderIdLinks.Add(new IdLink { OriginalId = originalEventOrderId, NewId = newIds.Item2 });
            }

            return new Tuple<List<IdLink>, List<IdLink>>(minuteIdLinks, eventOrderIdLinks);
        }

        /// <summary>
        /// Adds the event order, then a minute row attached to minute.ParentID as its agenda item,
        /// ignoring any existing minute ID. It returns (new minute ID, new event order ID) and,
        /// unlike UpdateItemMinutes, does not write the minute ID back onto the object.
        /// </summary>
        private Tuple<long, long> AddMinute(Minute minute)
        {
            AddEventOrder(minute.ParentID, minute.EventOrder);

            Data.Minute dataMinute = new Data.Minute
            {
                ID = 0,
                Text = minute.Text,
                AgendaItemID = minute.ParentID,
                Type = (int)minute.Type,
                Flags = 0,
                EventTime = minute.IsActivated() ? minute.EventTime : BelviZaEmptyTime.Value,
                EventOrderID = minute.EventOrder.ID
            };

            dataMinute.ID = Data.Minute.Add(_session, dataMinute);
            return new Tuple<long, long>(dataMinute.ID, minute.EventOrder.ID);
        }

        /// <summary>
        /// After the privilege check, writes text, type and event time straight to the stored
        /// minute by its ID; eventTime is passed through without the activation check used when
        /// adding minutes.
        /// </summary>
        public void UpdateMinuteTextAndType(long meetingId, long minuteId, string newText, MinuteType newType, DateTime eventTime)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            Data.Minute.UpdateTextAndType(_session, minuteId, newText, newType, eventTime);
        }

        /// <summary>
        /// Inserts the item/member link, then marks the in-memory sponsor as saved and clears its
        /// change state.
        /// </summary>
        private void AddSponsor(long itemID, ItemSponsor sponsor)
        {
            Data.Sponsor data = new Data.Sponsor
            {
                ItemID = itemID,
                MemberID = sponsor.MemberID
            };

            Data.Sponsor.Add(_session, data);
            sponsor.SetAsSaved();
            sponsor.Clean();
        }

        /// <summary>
        /// The row is identified by the item and member pair alone; no sponsor ID is involved.
        /// </summary>
        private void DeleteSponsor(long itemID, long memberID)
        {
            Data.Sponsor data = new Data.Sponsor
            {
                ItemID = itemID,
                MemberID = memberID
            };

            Data.Sponsor.Delete(_session, data);
        }

        /// <summary>
        /// Inserts a sequence row for the item and writes the generated ID back onto eventOrder,
        /// which callers read right afterwards as the minute's EventOrderID.
        /// </summary>
        private void AddEventOrder(long itemID, EventOrder eventOrder)
        {
            Data.EventOrder orderData = new Data.EventOrder
            {
                AgendaItemID = itemID,
                Sequence = eventOrder.Sequence
            };

            long addedId = Data.EventOrder.Add(_session, orderData);

            eventOrder.SetId(addedId);
            eventOrder.Clean();
        }

        private void DeleteEventOrder(long eventOrderID)
        {
            // Only the ID is set, so the delete is keyed on that ID alone.
            Data.EventOrder orderData = new Data.EventOrder { ID = eventOrderID };
            Data.EventOrder.Delete(_session, orderData);
        }

        /// <summary>
        /// Rewrites the item and sequence of the existing row identified by eventOrder.ID, then
        /// clears the event order's change state.
        /// </summary>
        private void UpdateEventOrder(long itemID, EventOrder eventOrder)
        {
            Data.EventOrder orderData = new Data.EventOrder
            {
                AgendaItemID = itemID,
                ID = eventOrder.ID,
                Sequence = eventOrder.Sequence
            };

            Data.EventOrder.Update(_session, orderData);
            eventOrder.Clean();
        }

        /// <summary>
        /// After the privilege check, deletes each kind of object present in objectsToDelete in a
        /// fixed order: sections, items, motions, motion votes, minutes, then roll calls. Kinds
        /// with no entries are skipped.
        /// </summary>
        public void DeleteMeetingObjects(long meetingId, DeleteObjects objectsToDelete)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            if (objectsToDelete.ContainsSectionDeletes())
                DeleteSections(objectsToDelete.GetSectionDeletes());

            if (objectsToDelete.ContainsItemDeletes())
                DeleteItems(objectsToDelete.GetItemDeletes());

            if (objectsToDelete.ContainsMotionDeletes())
                DeleteMotions(objectsToDelete.GetMotionDeletes());

            if (objectsToDelete.ContainsMotionVoteDeletes())
                DeleteMotionVotes(objectsToDelete.GetMotionVoteDeletes());

            if (objectsToDelete.ContainsMinuteDeletes())
                DeleteMinutes(objectsToDelete.GetMinuteDeletes());

            if (objectsToDelete.ContainsRollCallDeletes())
                DeleteRollCalls(objectsToDelete.GetRollCallDeletes());
        }

        /// <summary>
        /// Adds each item through AddItem and returns item links for every item but section links
        /// only for items that are sections, so the lists can differ in length. Example: three
        /// items, one of them a section, give three item links and one section link.
        /// </summary>
        public Tuple<List<IdLink>, List<IdLink>> AddItems(long meetingId, List<Item> items)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            List<IdLink> itemIdLinks = new List<IdLink>();
            List<IdLink> sectionIdLinks = new List<IdLink>();

            foreach (var newItem in items)
            {
                // Both IDs are read before AddItem, because PersistNewItem and PersistNewSection
                // overwrite them on the item with the stored IDs.
                long originalItemId = newItem.ID;
                long originalSectionId = newItem.SectionID;

                AddItemResult result = AddItem(meetingId, newItem);

                itemIdLinks.Add(new IdLink { OriginalId = originalItemId, NewId = result.NewItemId });

                if (newItem.IsSection)
                    sectionIdLinks.Add(new IdLink { OriginalId = originalSectionId, NewId = result.NewSectionId });
            }

            return new Tuple<List<IdLink>, List<IdLink>>(itemIdLinks, sectionIdLinks);
        }

        /// <summary>
        /// Places an existing agenda item under the first entry of parentSections, builds an Item
        /// from its stored fields, and for each further entry adds a separate copy with its own
        /// copied form document, attachments and workflow. parentSections must hold at least one
        /// entry, since index zero is read unconditionally. The result lists the original item
        /// first, then the copies in parentSections order.
        /// </summary>
        public List<Item> AddItemsFromUnityForm(Data.Meeting meeting, Data.AgendaItem agendaItem, List<(AgendaSection ParentSection, Data.AgendaItem ParentAgendaItem)> parentSections)
        {
            List<Item> addedItems = new List<Item>();

            // If the itemForm instance is from another meetingType, OR the agendaItem is targeting another meeting,
            // clean up MeetingType and TargetMeeting IDs before moving on to Copy logic.
            if (agendaItem.MeetingTypeID != meeting.MeetingTypeID || agendaItem.TargetMeetingId != meeting.ID)
            {
                agendaItem.MeetingTypeID = meeting.MeetingTypeID;
                agendaItem.TargetMeetingId = meeting.ID;
                MeldanixCore.AgendaItem.UpdateTargetMeeting(_session, agendaItem);
            }

            var section = parentSections[0].ParentSection;
            var parentItem = parentSections[0].ParentAgendaItem;

            // The item goes after the section's current children; the number is kept on agendaItem
            // so that the link and the built Item use the same sequence.
            agendaItem.Sequence = MeldanixCore.AgendaSection.GetNextChildSequence(_session, section.ID);

            // Only the section link is written here; the agenda item row already exists and is not
            // added again.
            PersistItemSectionLink(agendaItem.ID, section.ID, meeting.ID, agendaItem.Sequence);

            string longTitle = GetLongTitleFromAgendaUnityForm(agendaItem);

            // A BelviZa null event time becomes DateTime.MinValue on the Item, and a null long
            // title becomes an empty string.
            Item addedItem = new Item(agendaItem.ID)
            {
                ClosedSession = agendaItem.ClosedSession,
                EventTime = BelviZaEmptyTime.IsBelviZaNull(agendaItem.EventTime)
                    ? DateTime.MinValue
                    : agendaItem.EventTime,
                Flags = agendaItem.Flags,
                MeetingTypeID = agendaItem.MeetingTypeID,
                Number = agendaItem.Number,
                OriginalParentSectionID = section.ID,
                ParentID = parentItem.ID,
                ParentSectionID = section.ID,
                Sequence = agendaItem.Sequence,
                Status = agendaItem.Status,
                Submitter = agendaItem.Submitter,
                TargetMeetingID = agendaItem.TargetMeetingId,
                ShortTitle = agendaItem.Title,
                LongTitle = longTitle ?? string.Empty,
                TypeID = agendaItem.AgendaItemTypeID,
                UserGroupID = agendaItem.UserGroupID,
                UnityFormDocumentId = agendaItem.UnityFormDocumentId
            };

            addedItem.Clean();
            // Attachments are read for the stored item ID and attached to the in-memory item after
            // its change state has been cleared.
            SupportingDocumentList attachmentList = GetSupportingDocumentsForItem(addedItem.ID);
            AddItemAttachmentsToItem(addedItem, attachmentList, meeting.ID);
            addedItems.Add(addedItem);

            AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(_session);

            // If there are multiple parent sections that target the item, we need to create
            // item clones for each section after the first parent.
            if (parentSections.Count > 1)
            {
                for (int i = 1; i < parentSections.Count; i++)
                {
                    var targetSection = parentSections[i].ParentSection;

                    var targetAgendaItem = parentSections[i].ParentAgendaItem;

                    //Need to get the next child sequence number for any subsequent sections.
                    long nextSequenceNumber =
                        MeldanixCore.AgendaSection.GetNextChildSequence(_session, targetSection.ID);

                    // Each copy gets this entry's parent agenda item, section and next free
                    // sequence, computed separately for each target section.
                    Item copiedItem = addedItem.Copy(targetAgendaItem.ID, targetSection.ID, nextSequenceNumber);
                    Document copiedDocument;


                    // Copy the itemForm document to the targetSection, assign its id to the new clone.
                    copiedItem.UnityFormDocumentId = agendaUnityFormsModule.CopyAgendaUnityFormDocument(
                        addedItem.UnityFormDocumentId, out copiedDocument);

                    // A negative ID is only traced as a document that was not found; the copy is
                    // still persisted with that value.
                    if (copiedItem.UnityFormDocumentId < 0)
                    {
                        DiagnosticsLogger.WriteTraceMessage(string.Format($"Document with id {copiedItem.UnityFormDocumentId} ") +
                                                            $"was not found when copying " +
                                                            $"item with id:{copiedItem.ID} in {nameof(AddItemsFromUnityForm)}.");
                    }

                    // Attachments are not persisted from the Item here; the next call copies them
                    // from the original item's ID to the copy's new ID.
                    PersistNewItem(meeting.ID, copiedItem, false);
                    AgendaModule.CopyUnityAndAgendaAttachments(addedItem.ID, copiedItem.ID,
                        new AttachmentCopyOptions(AttachmentCopyType.DefaultCopyAttachments));

                    copiedItem.Clean();
                    addedItems.Add(copiedItem);

                    // A workflow starts only when a copied document came back; a failure is logged
                    // and the loop continues with the remaining sections.
                    if (copiedDocument != null)
                    {
                        try
                        {
                            // Finally, start OnBase workflow. (Don't start for the base at index-zero, because the
                            // Start-Meeting event function will handle that)
                            StartWorkflowInstance(copiedDocument);
                        }
                        catch (Exception ex)
                        {
                            WriteErrorMessage(ex);
                            WriteErrorMessage($"Unable to start workflow instance for agenda item: '{copiedItem.ShortTitle}' with id: {copiedItem.ID};",
                                nameof(AddItemsFromUnityForm));
                        }
                    }
                }
            }

            return addedItems;
        }

        /// <summary>
        /// Loads the stored item and returns its current meeting type, item type, number, title,
        /// long title, target meeting and user group, with a null long title becoming an empty
        /// string.
        /// </summary>
        public UnityFormItemUpdateResult GetUnityFormItemUpdate(long meetingId, long itemId)
        {
            Data.AgendaItem targetItem = Data.AgendaItem.GetItemByID(_session, itemId);
            string longTitle = GetLongTitleFromAgendaUnityForm(targetItem);

            return new UnityFormItemUpdateResult(
                targetItem.MeetingTypeID,
                targetItem.AgendaItemTypeID, 
                targetItem.Number, 
                targetItem.Title,
                longTitle ?? string.Empty,
                targetItem.TargetMeetingId,
                targetItem.UserGroupID
            );
        }

        /// <summary>
        /// Copies each item into the meeting in input order. For items backed by a unity form, the
        /// form document is copied and its new ID replaces UnityFormDocumentId before the item is
        /// saved. Attachments are then copied from the source agenda item instead of being saved
        /// from the Item, and a workflow is started on the copied document. Other items go through
        /// AddItem with their own attachments.
        /// </summary>
        public CopyItemsResult CopyItems(long meetingId, List<Item> items)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            CopyItemsResult result = new CopyItemsResult();
            AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(_session);
            foreach (var newItem in items)
            {
                long originalItemId = newItem.ID;
                long originalSectionId = newItem.SectionID;

                long originalAgendaItemId = 0;
                Document copiedDocument = null;

                if (newItem.IsBackedByUnityForm) 
                {
                    // The source agenda item is found by the original document ID, which has to
                    // happen before that ID is replaced by the copy's.
                    originalAgendaItemId = MeldanixCore.AgendaItem.GetItemByUnityFormDocumentId(
                        _session, newItem.UnityFormDocumentId).ID;

                    // Copy the itemForm document
                    newItem.UnityFormDocumentId =
                        agendaUnityFormsModule.CopyAgendaUnityFormDocument(newItem.UnityFormDocumentId, out copiedDocument);
                    if(newItem.UnityFormDocumentId < 0)
                    {
                        DiagnosticsLogger.WriteTraceMessage($"Document with id { newItem.UnityFormDocumentId} was not found when copying "+ $"item with id:{newItem.ID}.");
                    }

                    // newItem.ID is still the incoming ID here because AddItem has not run yet, so
                    // the link pairs the original item with the new document.
                    result.ItemDocumentLinks.Add(new ItemDocumentLink(newItem.ID, newItem.UnityFormDocumentId));
                }

                // Form-backed items skip attachment saving here, because their attachments are
                // copied from the source agenda item below.
                bool includeAttachments = !newItem.IsBackedByUnityForm;
                AddItemResult addItemResult = AddItem(meetingId, newItem, includeAttachments);
                result.ItemIdLinks.Add(new IdLink(originalItemId, addItemResult.NewItemId));

                if (newItem.IsSection)
                    result.SectionIdLinks.Add(new IdLink(originalSectionId,
                        addItemResult.NewSectionId));

                if (newItem.IsBackedByUnityForm) 
                {
                    // AddItem has already set newItem.ID to the stored ID, so attachments flow
                    // from the source agenda item to the new one.
                    AgendaModule.CopyUnityAndAgendaAttachments(originalAgendaItemId, newItem.ID, new AttachmentCopyOptions(AttachmentCopyType.DefaultCopyAttachments));

                    // Start workflow (if not null)
                    if (copiedDocument != null)
                    {
                        try
                        {
                            StartWorkflowInstance(copiedDocument);
                        }
                        catch (Exception ex)
                        {
                            WriteErrorMessage(ex);
                            WriteErrorMessage($"Unable to start workflow instance for agenda item: '{newItem.ShortTitle}' with id: {newItem.ID};",
                                nameof(CopyItems));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A section first gets its section row, and the item's ParentID is set to that new section
        /// ID before the item row is written. Returns both IDs, with NewSectionId left at 0 for
        /// plain items.
        /// </summary>
        private AddItemResult AddItem(long meetingId, Item newItem, bool includeAttachments = true)
        {
            long newItemId = 0;
            long newSectionId = 0;

            if (newItem.IsSection)
            {
                newSectionId = PersistNewSection(meetingId, newItem);
                newItem.ParentID = newSectionId;
                newItemId = PersistNewItem(meetingId, newItem, includeAttachments);
            }
            else
            {
                newItemId = PersistNewItem(meetingId, newItem, includeAttachments);
            }

            return new AddItemResult(newItemId, newSectionId);
        }

        /// <summary>
        /// Builds the section row from the item's outline, parent section, number and sequence,
        /// using BelviZaEmptyTime.Value as start time when the item is not activated. The ID read
        /// from dataSection after Add is written to the item before PersistSectionFields, so the
        /// fields see the new section ID.
        /// </summary>
        private long PersistNewSection(long meetingId, Item item)
        {
            Data.AgendaSection dataSection = new Data.AgendaSection
            {
                AgendaOutlineID = item.OutlineID,
                Flags = item.Flags,
                ID = 0,
                Name = item.ShortTitle,
                Number = item.Number,
                ParentID = item.ParentSectionID,
                Sequence = item.Sequence,
                StartTime = item.IsActivated() ? item.EventTime : BelviZaEmptyTime.Value,
                IsNew = true
            };

            Data.AgendaSection.Add(_session, dataSection);
            item.SetSectionId(dataSection.ID);
            PersistSectionFields(item);
            return dataSection.ID;
        }

        /// <summary>
        /// Writes a new agenda item row, recording a positive incoming item ID as SourceAgendaID
        /// and 0 otherwise. After the row exists, it saves the form instance, section link, fields,
        /// optionally attachments, and starts the entity workflow for plain items without a unity
        /// form.
        /// </summary>
        private long PersistNewItem(long meetingId, Item item, bool includeAttachments, string mediaId = null)
        {
            Data.AgendaItem dataItem = new Data.AgendaItem
            {
                AgendaItemTypeID = item.TypeID,
                ClosedSession = item.ClosedSession,
                EFormID = item.EFormID,
                EventTime = item.IsActivated() ? item.EventTime : BelviZaEmptyTime.Value,
                Flags = item.Flags,
                ID = 0,
                IsSection = item.IsSection,
                MeetingTypeID = item.MeetingTypeID,
                Number = item.Number,
                Sequence = item.Sequence,
                Status = item.Status,
                Submitter = item.Submitter,
                TargetMeetingId = item.TargetMeetingID,
                Title = item.ShortTitle,
                UserGroupID = item.UserGroupID,
                UnityFormDocumentId = item.UnityFormDocumentId,
                SourceAgendaID = item.ID > 0 ? item.ID : 0,
                CopySourceId = item.CopySourceId,
                IsNew = true
            };

            // Runs only when a caller passes mediaId, and it runs before the row is added, while
            // dataItem.ID is still 0.
            if (mediaId.IsNotNullOrEmpty())
            {
                PersistItemEventPoint(dataItem, item, mediaId);
            }

            Data.AgendaItem.Add(_session, dataItem);
            // From here on item.ID holds the stored ID, and every later call in this method relies
            // on it.
            item.SetId(dataItem.ID);

            if (item.ItemFormInstance != null)
            {
                PersistItemFormInstance(item.ID, item.ItemFormInstance);
            }

            // A section item links to its own section, while a plain item links to its parent
            // section.
            long sectionId = item.IsSection ? item.SectionID : item.ParentSectionID;
            PersistItemSectionLink(item.ID, sectionId, meetingId, item.Sequence);

            PersistItemFields(item);

            if (includeAttachments)
                PersistItemAttachments(item);

            // Sections and form-backed items get no entity workflow here; for copied form-backed
            // items, callers start a workflow on the copied document instead. A failure is logged
            // and the saved item stays in place.
            if (!item.IsSection && !item.IsBackedByUnityForm)
            {
                try
                {
                    AddAgendaItemToEntityWorkflow(item.ID);
                }
                catch (Exception ex)
                {
                    WriteErrorMessage(ex);
                    WriteErrorMessage($"Unable to start workflow instance for agenda item: '{dataItem.Title}' with id: {dataItem.ID};",
                        nameof(PersistNewItem));
                }
            }

            return dataItem.ID;
        }

        /// <summary>
        /// Writes the same number and title to both the section row and its agenda item row.
        /// </summary>
        public void UpdateSectionNumberAndTitle(long meetingId, long sectionId, long itemId, string newNumber, string newTitle)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            Data.AgendaSection.UpdateNumberAndTitle(_session, sectionId, newNumber, newTitle);
            Data.AgendaItem.UpdateNumberAndTitle(_session, itemId, newNumber, newTitle);
        }

        public void UpdateItemNumberAndTitle(long meetingId, long itemId, string newNumber, string newTitle)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                throw new InvalidMeetingRightsException(
                    $"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            Data.AgendaItem.UpdateNumberAndTitle(_session, itemId, newNumber, newTitle);
        }

        /// <summary>
        /// Adds one empty AgendaText row per text type defined for the item's form and form
        /// revision; does nothing when the item has no form instance.
        /// </summary>
        private void GenerateItemFields(Item item)
        {
            if (item.ItemFormInstance == null)
                return;

            // Create empty fields for each Agenda TextType associated with the Item's Form, we don't worry
            // about mapping destinations/other field info at this time.
            var textTypes = AgendaTextTypeList.GetFieldTypesForForm(_session,
                item.ItemFormInstance.FormID, item.ItemFormInstance.FormRevisionNumber);

            foreach (AgendaTextType field in textTypes.Values)
            {
                AgendaText textItem = new AgendaText
                {
                    AgendaItemID = item.ID,
                    TextTypeID = field.ID,
                    IsNew = true
                };

                AgendaText.Add(_session, textItem);
            }
        }

        /// <summary>
        /// Reuses the meeting's minutes outline when TryGetMinutesOutlineID returns a nonzero ID
        /// and otherwise creates one from the meeting's outline, then copies each non-deleted root
        /// item with 0 as its parent section.
        /// </summary>
        private void GenerateMinutesViewOfMeeting(Meeting meeting)
        {
            long outlineID = TryGetMinutesOutlineID(meeting.ID);

            if (outlineID == 0)
            {
                outlineID = CreateMinutesOutline(meeting.Outline.ID, meeting.ID);
            }

            foreach (var contentItem in meeting.GetRootItems())
            {
                if (!contentItem.IsDeleted)
                    CopySectionForMinutesView(contentItem, 0, outlineID, meeting);
            }
        }

        /// <summary>
        /// Depth-first copy: creates the minutes section for the item, processes its events, then
        /// copies each non-deleted child, recursing for sections. item.SectionID is passed as the
        /// parent section of every child.
        /// </summary>
        private void CopySectionForMinutesView(Item item, long parentSectionID, long outlineID, Meeting meeting)
        {
            IEnumerable<Item> children = meeting.GetChildrenForItem(item.ID);

            CreateMinutesSection(item, outlineID, meeting, parentSectionID);
            ProcessItemEvents(item, SaveType.CreateMinutesMeeting, false);

            foreach (var child in children)
            {
                if (child.IsDeleted)
                    continue;

                if (child.IsSection)
                {
                    CopySectionForMinutesView(child, item.SectionID, outlineID, meeting);
                }
                else
                {
                    CopyItemForMinutesView(child, item.SectionID, meeting);
                }
            }
        }

        /// <summary>
        /// Copies one item into the minutes view, including its form document when it has one, its
        /// attachments and its events, then starts a workflow on any copied document.
        /// </summary>
        private void CopyItemForMinutesView(Item item, long parentSectionID, Meeting meeting)
        {
            Document copiedDocument = null;

            // The ID is captured before CreateMinutesItem, because attachments are later copied
            // from it to item.ID as it stands after that call.
            long originalItemId = item.ID;

            // Copy the itemForm document and update the item with the new itemDocId
            long newUnityFormDocumentId = 0;


            if (item.IsBackedByUnityForm)
            {
                AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(_session);
                newUnityFormDocumentId = agendaUnityFormsModule.CopyAgendaUnityFormDocument(item.UnityFormDocumentId, out copiedDocument);

                // A missing copy is only traced; the item is still created with the ID that was
                // returned.
                if(copiedDocument == null)
                {
                    DiagnosticsLogger.WriteTraceMessage(string.Format($"Document with id {item.UnityFormDocumentId } was not found when generating Minutes View copy of item with id:{item.ID}."));
                }
            }

            // Items without a unity form get 0 here, so the minutes copy never points at the
            // source item's document.
            item.UnityFormDocumentId = newUnityFormDocumentId;

            CreateMinutesItem(item, meeting, parentSectionID);

            // Move attachments
            if (item.IsBackedByUnityForm)
            {
                AgendaModule.CopyUnityAndAgendaAttachments(originalItemId, item.ID,
                    new AttachmentCopyOptions(AttachmentCopyType.DefaultCopyAttachments));
            }
            else
            {
                AgendaModule.CopyAgendaAttachments(originalItemId, item.ID,
                    new AttachmentCopyOptions(AttachmentCopyType.DefaultCopyAttachments));
            }

            // Events are processed after the item and its attachments exist, using the
            // CreateMinutesMeeting save type.
            ProcessItemEvents(item, SaveType.CreateMinutesMeeting, false);

            if (copiedDocument != null)
            {
                try
                {
                    // Start document workflow
                    StartWorkflowInstance(copiedDocument);
                }
                catch (Exception ex)
                {
                    WriteErrorMessage(ex);
                    WriteErrorMessage($"Unable to start workflow instance for agenda item: '{item.ShortTitle}' with id: {item.ID};",
                        nameof(CopyItemForMinutesView));
                }
            }
        }

        /// <summary>
        /// Builds a routable entity for the agenda item using the fixed type ID shown, then adds it
        /// to the workflow life cycles.
        /// </summary>
        private void AddAgendaItemToEntityWorkflow(long agendaItemId)
        {
            Meldanix.Workflow.Core.RoutableEntityItem item = Meldanix.Workflow.Core.RoutableEntityItem.FromTypeIdAndId(_session, 25957, agendaItemId, null);
            StartWorkflowInstance(item);
        }

        /// <summary>
        /// Resolves the workflow service from the service provider on each call; exceptions
        /// propagate, and every caller in this class catches and logs them.
        /// </summary>
        private void StartWorkflowInstance(IWorkItem content)
        {
            Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IWorkflowService>()
                .AddWorkItemToLifeCycles(_session, content, null);
        }
    }
}
