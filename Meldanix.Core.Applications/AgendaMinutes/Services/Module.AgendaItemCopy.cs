/*
 * Copies agenda items into a section of another meeting and carries over their form data,
 * attachments, text records and history, then starts a workflow for each copy. It also holds the
 * closed-session privilege checks, template file type resolution and outline numbering.
 * CopyAgendaItemsInternal calls CopyAgendaItem once per item. CopyAgendaItem must insert the new
 * item before linking it, copying its attachments, texts and legacy form, and writing history,
 * since each of those steps needs the new ID. Both attachment paths apply the same None,
 * Selection, AttachmentsOnly or copy-all rule. ApplyNumbering walks the agenda outline
 * recursively, sharing one ApplyNumberingOptions object whose per-level counters and current
 * Section change as it goes.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using AgendaItemStatusType = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItemStatusType;
using AgendaText = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaText;
using AgendaOutlineSection = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutlineSection;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class Module
    {
        /// <summary>
        /// Copies unity and agenda attachments if present.
        /// </summary>
        /// <param name="copyFromItem">Agenda item with form attachments - Item to copy attachments from.</param>
        /// <param name="copyToItem">Agenda item to copy attachments onto - This could be the same item as the copyFromItem.</param>
        /// <param name="attachmentOptions">Attachment copy options.  Allows caller to copy no attachments, packets only, or some selection of files defined by the attachment list.  If the options are not set, no attachments will be coppied.</param>
        public void CopyUnityAndAgendaAttachments(AgendaItem copyFromItem, AgendaItem copyToItem, AttachmentCopyOptions attachmentOptions)
        {
            // Nothing is copied when options are missing or set to None, or when either item has a
            // negative UnityFormDocumentId. Both item arguments are dereferenced here, so neither
            // may be null.
            if (attachmentOptions == null || attachmentOptions.CopyType == AttachmentCopyType.None || copyFromItem.UnityFormDocumentId < 0 || copyToItem.UnityFormDocumentId < 0)
                return;

            Meldanix.Common.Forms.FormInstance copyFromFormInstance;
            List<SupportingDocument> agendaAttachmentList;
            // Both reads run inside the scope returned by OverrideDocumentQuerySecurityChecks,
            // which is disposed when the block ends, so the later AddAttachment calls run outside
            // it.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                copyFromFormInstance = this.AgendaUnityFormsModule.GetFormInstanceForAgendaItem(copyFromItem);
                // Supporting documents are sorted by SequenceNumber here so that
                // CopyAgendaAttachments can reuse the same ordered list at the end without a
                // second query.
                agendaAttachmentList = SupportingDocumentList.GetForAtendaItem(_session, copyFromItem.ID).OrderBy(a => a.SequenceNumber).ToList();
            }

            // Form attachments come back grouped by field, and each value is the collection of
            // attachments for one field.
            var formattachments = AgendaUnityFormsModule.GetFormAttachmentsByField(copyFromFormInstance.Form, copyFromItem.UnityFormDocumentId);

            var copiedAgendaAttachmentDocuments = new Dictionary<long, long>();
            foreach (var attachmentCollection in formattachments.Values)
            {
                // The sequence is reset to zero for each attachment field and is incremented for
                // each attachment added, so attachments keep their relative order within a field.
                long sequence = 0;
                foreach (AttachmentFieldValue attachment in attachmentCollection)
                {
                    var doCopy = false;
                    if (attachmentOptions.CopyType == AttachmentCopyType.Selection)
                    {
                        // Selection copies a form attachment only when the caller's attachment
                        // list has an entry for its document ID.
                        doCopy = attachmentOptions.AttachmentList.ContainsEntryForDocument(attachment.DocumentID);
                    }
                    else if (attachmentOptions.CopyType == AttachmentCopyType.AttachmentsOnly)
                    {
                        // AttachmentsOnly matches the form attachment to the item's supporting
                        // document with the same document ID. A form attachment with no such
                        // record is not copied, and neither is one whose record has any type other
                        // than Attachment.
                        var agendaAttachment = agendaAttachmentList.FirstOrDefault(a => a.DocumentId == attachment.DocumentID);
                        if (agendaAttachment != null)
                        {
                            doCopy = agendaAttachment.AgendaItemDocumentType == AgendaItemDocumentType.Attachment;
                        }
                    }
                    else
                    {
                        // Any other copy type takes every form attachment.
                        doCopy = true;
                    }

                    if (doCopy)
                    {
                        var attachmentId = attachment.DocumentID;
                        // The attachment is added to the destination form document under the same
                        // attached document type and document ID. For example, selecting the
                        // first, third and fourth of four attachments in a field gives them
                        // sequences 0, 1 and 2.
                        AgendaUnityFormsModule.AddAttachment(attachment.AttachmentType.AttachedDocTypeNum, copyToItem.UnityFormDocumentId, attachmentId, sequence++);
                    }
                }
            }

            //Copy agenda file attachments if needed.
            CopyAgendaAttachments(copyFromItem.ID, copyToItem.ID, attachmentOptions, agendaAttachmentList, copiedAgendaAttachmentDocuments);
        }


        /// <summary>
        /// Clones supporting-document records from one agenda item to another, using the same
        /// copy-type rules as the form path, and returns early for missing or None options.
        /// </summary>
        public void CopyAgendaAttachments(long copyFromItemId, long copyToItemId, AttachmentCopyOptions attachmentOptions, IEnumerable<SupportingDocument> agendaAttachmentList = null, Dictionary<long, long> copiedAttachmentDocuments = null)
        {
            if (attachmentOptions == null || attachmentOptions.CopyType == AttachmentCopyType.None)
                return;

            // A caller can pass records it has already loaded and sorted. Otherwise they are
            // loaded and ordered by SequenceNumber here.
            if (agendaAttachmentList == null)
            {
                agendaAttachmentList = SupportingDocumentList.GetForAtendaItem(_session, copyFromItemId).OrderBy(a => a.SequenceNumber);
            }
            if (copiedAttachmentDocuments == null)
            {
                copiedAttachmentDocuments = new Dictionary<long, long>();
            }

            // Sequences are renumbered densely from zero over only the copied records. Source
            // records at 2, 5 and 9, with the middle one unselected, become 0 and 1.
            long newAgendaSequence = 0;
            foreach (SupportingDocument agendaAttachment in agendaAttachmentList)
            {
                var attachmentId = agendaAttachment.DocumentId;
                var doCopy = false;
                if (attachmentOptions.CopyType == AttachmentCopyType.Selection)
                {
                    doCopy = attachmentOptions.AttachmentList.ContainsEntryForDocument(attachmentId);
                }
                else if (attachmentOptions.CopyType == AttachmentCopyType.AttachmentsOnly)
                {
                    doCopy = agendaAttachment.AgendaItemDocumentType == AgendaItemDocumentType.Attachment;
                }
                else
                {
                    doCopy = true;
                }

                if (doCopy)
                {
                    // Only the owning item and the sequence are overwritten on the clone before it
                    // is added.
                    var newAgendaAttachment = (SupportingDocument) agendaAttachment.Clone();
                    newAgendaAttachment.AgendaItemId = copyToItemId;
                    newAgendaAttachment.SequenceNumber = newAgendaSequence++;

                    SupportingDocument.Add(_session, newAgendaAttachment);
                }
            }
        }

        /// <summary>
        /// Loads each ID with its virtual data, one call per ID, and keeps the input order, so a
        /// repeated ID yields a repeated entry.
        /// </summary>
        private IEnumerable<AgendaItem> CovertItemIdListtoAgendaItemList(IEnumerable<long> itemIdList)
        {
            var agendaItemList = new List<AgendaItem>();
            foreach(var itemId in itemIdList)
            {
                agendaItemList.Add(AgendaItem.GetItemWithVirtualDataById(_session, itemId));
            }
            return agendaItemList;
        }
        /// <summary>
        /// Verifies if all of the items belong to the same meeting and returns that meeting ID in the out parameter
        /// </summary>
        /// <param name="itemsToCopy">Items To Copy.</param>
        /// <param name="meetingId">Source meeting ID if all items belong to the same meeting.</param>
        /// <returns>True if all items belong to the same meeting, else false.</returns>
        private static bool TryGetSourceMeetingIdForItemCopy(IEnumerable<AgendaItem> itemsToCopy, out long meetingId)
        {
            bool success = false;
            meetingId = 0;
            // The distinct meeting IDs decide the result. Items from meetings 4 and 4 give one ID
            // and true, and items from 4 and 7 give false. An empty input gives no ID, so the
            // result is false and meetingId stays 0.
            List<long> uniqueMeetingIds = itemsToCopy.Select(x => x.MeetingID).Distinct().ToList();
            if (uniqueMeetingIds.Count() == 1)
            {
                meetingId = uniqueMeetingIds[0];
                success = true;
            }
            return success;
        }

        private bool AreMeetingsValidForCopy(long sourceMeetingId, long destMeetingId)
        {
            // Both IDs must be positive and different, so copying items into the meeting they came
            // from is rejected.
            return sourceMeetingId > 0 && destMeetingId > 0 && sourceMeetingId != destMeetingId;
        }
             
        /// <summary>
        /// Validates the requesting user has the privileges to copy
        /// </summary>
        private bool UserHasCopyPrivileges(long destMeetingId, long destSectionId, List<AgendaItem> itemsToCopy, long sourceMeetingId, out bool destIsClosedSession, out string errorMessage)
        {
            var userHasCopyPrivileges = true;
            errorMessage = string.Empty;

            // Closed-session status is taken from both sides: any source item flagged closed, or a
            // destination section that is closed.
            var hasClosedSessionItems = itemsToCopy.Count(i => i.IsClosedSession) > 0;
            var targetSection = AgendaSection.GetSectionByID(_session, destSectionId);
            // destIsClosedSession is always set from the target section, whether or not a
            // privilege check follows.
            destIsClosedSession = targetSection.IsClosedSession;

            //Are we dealing with closed session items (copy source or destination)
            if (hasClosedSessionItems || destIsClosedSession)
            {
                // When neither side is closed, no check runs and the result is true with an empty
                // message.
                userHasCopyPrivileges = CanCopyClosedSession(hasClosedSessionItems, sourceMeetingId, destIsClosedSession, destMeetingId, out errorMessage);
            }

            return userHasCopyPrivileges;
        }

        private bool CanCopyClosedSession(bool sourceHasClosedSessionItem, long sourceMeetingId, bool destSectionIsClosedSession, long destMeetingId, out string errorMessage)
        {
            errorMessage = string.Empty;

            //Restrict copy of closed session item to a meeting that source user doesn't have privilege to see
            if (sourceHasClosedSessionItem && !HasClosedSessionPrivilege(sourceMeetingId))
            {
                // The source check runs first. When it fails, the destination is not checked, so
                // only the source message is returned.
                errorMessage = Strings.GetString("STR_AM_NO_CLOSED_SESSION_COPY_SOURCE");

            }
            else if (destSectionIsClosedSession || sourceHasClosedSessionItem)
            {
                // The destination check also applies when only the source holds closed items,
                // because a copy is marked closed whenever its source item is closed, so it
                // arrives as a closed item in the destination meeting.
                if (!HasClosedSessionPrivilege(destMeetingId))
                {
                    errorMessage = Strings.GetString("STR_AM_NO_CLOSED_SESSION_COPY_DESTINATION");
                }
            }

            // Success depends only on whether an error message was set.
            return StringUtils.IsNullOrEmpty(errorMessage);
        }

        private bool HasClosedSessionPrivilege(long meetingId)
        {
            // Passes the meeting ID with the fixed value 1L to
            // AgendaSecurityList.DoesUserHaveAnyByMeetingId and returns its answer.
            return AgendaSecurityList.DoesUserHaveAnyByMeetingId(_session, meetingId, 1L);
        }

        private AgendaItemCollection CopyAgendaItemsInternal(IEnumerable<AgendaItem> itemsToCopy, long destMeetingId, long destSectionId, bool destIsClosedSession, HistoryType historyType, AttachmentCopyOptions attachmentOptions)
        {
            var copiedAgendaItems = new AgendaItemCollection();

            // The destination meeting type, the next free child sequence and the default status
            // are looked up once and shared by every copy.
            var newMeetingtype = Meeting.GetMeetingTypeByMeetingId(_session, destMeetingId);
            long sequence = AgendaSection.GetNextChildSequence(_session, destSectionId);
            AgendaItemStatusType defaultItemStatus = AgendaItemStatusTypeList.GetDefaultItemStatusType(_session);

            foreach (AgendaItem itemToCopy in itemsToCopy)
            {
                // Copies take consecutive sequences from that start. If the next child sequence is
                // 5, three items become 5, 6 and 7 in input order.
                long copiedItemId =
                    CopyAgendaItem(itemToCopy, destMeetingId, destSectionId, sequence++, destIsClosedSession,
                        newMeetingtype.ID, defaultItemStatus.ID, attachmentOptions, historyType);
                // Each copy is read back by ID as a model, so the returned collection reflects
                // what was stored.
                copiedAgendaItems.Add(GetAgendaItemModel(copiedItemId));
            }

            return copiedAgendaItems;
        }

        private long CopyAgendaItem(AgendaItem itemToCopy, long destMeetingId, long destSectionId, long sequence, bool destIsClosedSession,
            long destMeetingTypeId, long defaultItemStatusTypeId, AttachmentCopyOptions attachmentOptions, HistoryType historyType)
        {

            Document copiedUnityFormDocument = null;

            // The copy starts as a fresh item carrying only a few source fields. It then receives
            // the destination placement and the default status, so the source item's status is not
            // carried over.
            AgendaItem copiedItem = GetCopyOfAgendaItem(itemToCopy);

            copiedItem.MeetingID = destMeetingId;
            copiedItem.MeetingTypeID = destMeetingTypeId;
            copiedItem.TargetMeetingId = destMeetingId;
            copiedItem.SectionID = destSectionId;
            copiedItem.Sequence = sequence;
            copiedItem.Status = defaultItemStatusTypeId;
            // A copy is closed when either its source item or the destination section is closed,
            // so a closed item copied into an open section stays closed.
            copiedItem.ClosedSession = itemToCopy.IsClosedSession || destIsClosedSession ? 1 : 0;

            if (itemToCopy.IsBackedByUnityForm) // Will only be true if UnityForms is turned on AND you are starting workflow on the agenda item.
            {
                // The form document is copied before the insert so that the new item row is stored
                // with the new form document ID. The copied document is kept for starting its
                // workflow later.
                copiedItem.UnityFormDocumentId = AgendaUnityFormsModule.CopyAgendaUnityFormDocument(itemToCopy.UnityFormDocumentId, out copiedUnityFormDocument);
            }
                       
            // The ID returned by Add is needed by every later step, because the meeting link,
            // attachments, legacy form, text records and history all key on it.
            copiedItem.ID = AgendaItem.Add(_session, copiedItem);

            CreateMeetingAgendaItemLinkForItem(copiedItem);

            if (itemToCopy.IsBackedByUnityForm)
            {
                // Form-backed items copy form and agenda attachments together. Other items copy
                // the legacy form instance and then only the agenda attachments.
                CopyUnityAndAgendaAttachments(itemToCopy, copiedItem, attachmentOptions);
            }
            else
            {
                CopyItemLegacyForm(itemToCopy, copiedItem);
                CopyAgendaAttachments(itemToCopy.ID, copiedItem.ID, attachmentOptions);
            }

            CopyItemAgendaTextRecords(itemToCopy, copiedItem);

            GenerateAgendaItemCopyHistoryRecord(historyType, itemToCopy, copiedItem);

            // Workflow failures in either branch are logged and not rethrown, so the copy and its
            // ID are still returned even when no workflow starts.
            if (copiedItem.IsBackedByUnityForm)
            {
                // A form-backed copy whose form document copy produced no document gets no
                // workflow start.
                if (copiedUnityFormDocument != null)
                {
                    try
                    {
                        //Start a workflow instance for the new copied form, will override the one we copied originally if it was there.
                        StartWorkflowInstance(copiedUnityFormDocument);
                    }
                    catch (Exception e)
                    {
                        WriteErrorMessage(e);
                        WriteErrorMessage(
                         $"Unable to start workflow instance for agenda item: '{copiedItem.Title}' with id: {copiedItem.ID};", nameof(CopyAgendaItem));
                    }
                }
            }
            else //Copying from UF to Agenda only mode
            {
                try
                {
                    // Items not backed by a form are added to the entity workflow by ID instead.
                    AddAgendaItemToEntityWorkflow(copiedItem.ID);
                }
                catch (Exception e)
                {
                    WriteErrorMessage(e);
                    WriteErrorMessage(
                        $"Unable to start workflow instance for agenda item: '{copiedItem.Title}' with id: {copiedItem.ID};", nameof(CopyAgendaItem));
                }
            }
           
           
            return copiedItem.ID;
        }

        private AgendaItem GetCopyOfAgendaItem(AgendaItem copyFromItem)
        {
            // ID 0 and IsNew mark the record for insertion, Number is cleared so the copy carries
            // no outline number, and CopySourceId keeps the source ID. Meeting, section, sequence
            // and status are left for the caller to set.
            return new AgendaItem
                {
                    ID = 0,
                    AgendaItemTypeID = copyFromItem.AgendaItemTypeID,
                    Flags = copyFromItem.Flags,
                    Title = copyFromItem.Title,
                    ClosedSession = copyFromItem.ClosedSession,
                    Submitter = copyFromItem.Submitter,
                    UserGroupID = copyFromItem.UserGroupID,
                    CopySourceId = copyFromItem.ID,
                    Number = string.Empty,
                    IsNew = true
                };
        }

        /// <summary>
        /// Copies unity and agenda attachments if present.
        /// </summary>
        /// <param name="copyFromItemId">Agenda Item ID to copy attachments from.</param>
        /// <param name="copyToItemId">Agenda Item ID to copy attachments onto - This could be the same item as the copyFromItem.</param>
        /// <param name="attachmentOptions">Attachment copy options.  Allows caller to copy no attachments, packets only, or some selection of files defined by the attachment list.  If the options are not set, no attachments will be coppied.</param>
        public void CopyUnityAndAgendaAttachments(long copyFromItemId, long copyToItemId, AttachmentCopyOptions attachmentOptions)
        {
            // Both items are loaded by ID before delegating to the overload that takes items,
            // which reads UnityFormDocumentId from each of them.
            var copyFromItem = AgendaItem.GetItemByID(_session, copyFromItemId);
            var copyToItem = AgendaItem.GetItemByID(_session, copyToItemId);
            
            CopyUnityAndAgendaAttachments(copyFromItem, copyToItem, attachmentOptions);
        }

        private void CreateMeetingAgendaItemLinkForItem(AgendaItem item)
        {
            // The link row copies the item's ID, meeting, section and sequence, so it must be
            // created after all of these are set.
            MeetingXAgendaItem.Add(_session, new MeetingXAgendaItem
            {
                ItemID = item.ID,
                MeetingID = item.MeetingID,
                SectionID = item.SectionID,
                Sequence = item.Sequence,
            });
        }

        private void CopyItemAgendaTextRecords(AgendaItem copyFromItem, AgendaItem copyToItem)
        {
            // Copy over AgendaText records
            var originalAgendaTexts = AgendaText.GetTextListByItemID(_session, copyFromItem.ID);
            // Each text record is recreated under the new item with its sequence, type, flags,
            // text and description unchanged.
            foreach (var copyFromAgendaText in originalAgendaTexts)
            {
                AgendaText.Add(_session, new AgendaText
                {
                    AgendaItemID = copyToItem.ID,
                    Description = copyFromAgendaText.Description,
                    Flags = copyFromAgendaText.Flags,
                    Sequence = copyFromAgendaText.Sequence,
                    Text = copyFromAgendaText.Text,
                    TextTypeID = copyFromAgendaText.TextTypeID
                });
            }
        }

        private void CopyItemLegacyForm(AgendaItem copyFromItem, AgendaItem copyToItem)
        {
            var copyFromForm = AgendaItemFormInstance.GetFormInstanceForItem(_session, copyFromItem.ID);
            // The new form instance repeats the source's form, instance type, revision and item
            // type, but points at the copied item.
            var copyToForm = new AgendaItemFormInstance
            {
                FormID = copyFromForm.FormID,
                FormInstanceType = copyFromForm.FormInstanceType,
                FormRevisionNumber = copyFromForm.FormRevisionNumber,
                FormItemType = copyFromForm.FormItemType,
                AgendaItemID = copyToItem.ID
            };
            AgendaItemFormInstance.Add(_session, copyToForm);

            // The item row is already inserted at this point, so the EFormID is set to the same
            // form ID and persisted on its own through UpdateEformId.
            copyToItem.EFormID = copyToForm.FormID;
            AgendaItem.UpdateEformId(_session, copyToItem);
        }

        private void GenerateAgendaItemCopyHistoryRecord(HistoryType historyType, AgendaItem copyFromItem, AgendaItem copyToItem)
        {
            // The history row records the source meeting, section and item alongside the
            // destination meeting and item, stamped with the session user and the local time from
            // DateTime.Now.
            AgendaItemHistory.Add(_session, new AgendaItemHistory
            {
                HistoryType = (long) historyType,
                MeetingId = copyFromItem.MeetingID,
                SectionId = copyFromItem.SectionID,
                AgendaItemId = copyFromItem.ID,
                DestinationMeetingId = copyToItem.MeetingID,
                DestinationAgendaItemId = copyToItem.ID,
                UserId = _session.User.ID,
                Description = string.Empty,
                DateCreated = DateTime.Now,
                Flags = (long) HistoryFlag.None,
            });
        }

        private void associatePacketToAgendaItem(long agendaItemId, long documentId)
        {
            // In the future, this may be a comma-delimited list, not just a single doc
            // but today, we only allow one packet per agenda item

            // first, check for existing packet and delete if exists
            var q = CreateUnNamedQuery("amagendaitemxid");
            q.AddConstraint("agendaitemnum", agendaItemId);
            q.AddConstraint("aidoctypeenum", (long)AgendaItemDocumentType.WorkflowPacket);
            if (q.ExecuteForSingleResult() != null)
                q.ExecuteForDelete();

            // now create a link to the new document
            var item = new Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItemAttachment
            {
                DocumentId = documentId,
                AgendaItemId = agendaItemId,
                AgendaItemDocumentType = (long)AgendaItemDocumentType.WorkflowPacket,
            };

            // The new link is saved through the repository's amagendaitemxid type, built from the
            // model's backing element.
            this.Repository.GetType("amagendaitemxid").CreateItem(_session, item.BackingElement).Save();
        }

        public Meldanix.Applications.AgendaMinutes.Common.Model.SupportingDocumentType GetSupportingDocumentType(long supportingDocumentTypeId)
        {
            // Reads the amsupportdoctype entity by ID and wraps it in the model.
            var entity = GetEntityItem("amsupportdoctype", supportingDocumentTypeId);
            return new Meldanix.Applications.AgendaMinutes.Common.Model.SupportingDocumentType(entity);
        }

        private FileTypes getFileTypeId(MeetingDocumentTemplate template)
        {
            // The template's own FileTypeId is used only when it names a defined FileTypes value.
            // Otherwise the result stays None.
            var fileTypeId = FileTypes.None;
            // check to see if the property is defined by the internal enum
            if (Enum.IsDefined(typeof(FileTypes), template.FileTypeId))
            {
                // the enum is internal to OnBase so this is a safe cast
                fileTypeId = (FileTypes)template.FileTypeId;
            }
            // if the file type id is not set or if the property is not to save the file to OnBase
            if (fileTypeId == FileTypes.None || !template.IsSaveToOnbase)
            {
                // get the extension from the file name
                var extension = System.IO.Path.GetExtension(template.SaveFilePath);
                // if the first character is a '.' remove it
                if (extension.StartsWith("."))
                    extension = extension.Substring(1);

                // convert the extension to a file type id
                Meldanix.Common.Core.ExtensionToFileTypeMimeType conversionResult;
#pragma warning disable CS0618 // PERF: May require further testing after this warning was suppressed for compilation
                // The extension lookup runs both when no usable type was stored and when the
                // template does not save the file, and in the second case a found extension
                // replaces even a defined stored type. For example, a SaveFilePath ending in .docx
                // is looked up as docx.
                if (Meldanix.Common.Core.Utility.FileTypeMappingUtility.GetBaseExtensionToFileTypeMimeTypeMappings().TryGetValue(extension, out conversionResult))
                {
                    fileTypeId = (FileTypes)conversionResult.FileTypeID;
                }
#pragma warning restore CS0618
                else
                {
                    // When the lookup fails, the error is logged and whatever value was set
                    // earlier is returned, which may be None.
                    WriteErrorMessage("Could not convert file extension to valid file type.  Extension passed in was '" + extension + "'", nameof(getFileTypeId));
                }
            }

            return fileTypeId;
        }
        private FileTypes getMinutesFileTypeId(MinutesDocumentTemplate minutesDocumentTemplate)
        {
            var fileTypeId = FileTypes.None;
            
            // Here the extension fallback sits inside this check, so an undefined FileTypeID
            // returns None without looking at the file path.
            if (Enum.IsDefined(typeof(FileTypes), minutesDocumentTemplate.FileTypeID))
            {
                // the enum is internal to OnBase so this is a safe cast
                fileTypeId = (FileTypes)minutesDocumentTemplate.FileTypeID;
                // if the file type id is not set or if the property is not to save the file to OnBase
                if (fileTypeId == FileTypes.None || !minutesDocumentTemplate.IsSaveToOnbase)
                {
                    // get the extension from the file name
                    var extension = System.IO.Path.GetExtension(minutesDocumentTemplate.SaveFilePath);
                    // if the first character is a '.' remove it
                    if (extension.StartsWith("."))
                        extension = extension.Substring(1);

                    // convert the extension to a file type id
                    Meldanix.Common.Core.ExtensionToFileTypeMimeType conversionResult;
#pragma warning disable CS0618 // PERF: May require further testing after this warning was suppressed for compilation
                    if (Meldanix.Common.Core.Utility.FileTypeMappingUtility.GetBaseExtensionToFileTypeMimeTypeMappings().TryGetValue(extension, out conversionResult))
                    {
                        fileTypeId = (FileTypes)conversionResult.FileTypeID;
                    }
#pragma warning restore CS0618
                    else
                    {
                        WriteErrorMessage("Could not convert file extension to valid file type.  Extension passed in was '" + extension + "'",
                            nameof(getMinutesFileTypeId));
                    }
                }
            }
            return fileTypeId;
        }

        #region SPEC 99% - Applying numbering affects all the meeting sections and items visible to the user and his roles

        private void ApplyNumbering(long meetingId, bool isContinuousNumbering, ElementList levelOptions, bool skipNumberedItems, bool useAgendaMeetingView)
        {
            // The outline supplies the root sections. The flat lists of all sections and items in
            // the meeting are searched by parent ID at each level of the recursion.
            var agendaOutline = GetAgendaTree(meetingId, useAgendaMeetingView);
            var sections = getAllSections(meetingId, useAgendaMeetingView);
            var meetingAgendaItems = getAllAgendaItems(meetingId);

            // The section and item repository types are resolved once and carried in the options,
            // so every save in the recursion reuses them.
            var agendaItemType = Repository.GetType("amagendaitem");
            var agendaSectionType = Repository.GetType("amagendasection");

            var applyNumberingOptions = new ApplyNumberingOptions
            {
                IsContinuousNumbering = isContinuousNumbering,
                SkipNumberedItems = skipNumberedItems,
                LevelOptions = levelOptions,
                MeetingAgendaItems = meetingAgendaItems,
                MeetingSections = sections,
                SectionItemType = agendaSectionType,
                AgendaItemType = agendaItemType
            };

            // The level-0 counter starts at 1 and is never reset between root sections, so root
            // sections count up across the whole meeting.
            applyNumberingOptions.SetCurrentNumber(1, 0);
            foreach (var section in agendaOutline.RootSections.OrderBy(section => section.SeqNumber))
            {
                // Each root section is numbered and saved before its children. Section is then set
                // so that numberSection knows whose children to collect.
                setNumber(section, applyNumberingOptions, 0);
                applyNumberingOptions.Section = section;
                agendaSectionType.CreateItem(_session, section.BackingElement).Save();
                numberSection(applyNumberingOptions, 1);
            }
        }

        private ISequence setNumber(ISequence item, ApplyNumberingOptions options, int level)
        {
            // A level's number format comes from that level's formatOption value, converted to a
            // number and cast to the scheme enum.
            var scheme = (Meldanix.Applications.AgendaMinutes.Common.AgendaNumberScheme) Convert.ToInt64(options.GetLevelOption(level)["formatOption"]);
            // With SkipNumberedItems set, an item that already has a number keeps it and does not
            // advance the counter. With the counter at 1, an item numbered 3 stays 3 and the next
            // unnumbered item gets the value for 1.
            if (!options.SkipNumberedItems || StringUtils.IsNullOrEmpty(item.Number))
            {
                item.Number = OutlineNumbering.GetOutlineNumberFromScheme(options.GetCurrentNumber(level), scheme);
                options.IncrementCurrentNumber(level);
            }
            return item;
        }

        private void numberSection(ApplyNumberingOptions applyNumberingOptions, int level)
        {
            var levelToPass = level;
            // Child sections and items of the current section are merged and ordered by SeqNumber,
            // so sections and items at one level share a single counter.
            var directChildSections = applyNumberingOptions.MeetingSections.Cast<AgendaOutlineSection>().Where(childSection => childSection.ParentId == applyNumberingOptions.Section.Id);
            var agendaItems = applyNumberingOptions.MeetingAgendaItems.Cast<Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem>().Where(childAgendaItem => childAgendaItem.SectionId == applyNumberingOptions.Section.Id);
            var sectionChildren = new List<ISequence>();
            sectionChildren.AddRange(directChildSections);
            sectionChildren.AddRange(agendaItems);
            var childrenOrderedBySequence = sectionChildren.OrderBy(child => child.SeqNumber);

            // Without continuous numbering, each section restarts its children's level at 1. With
            // it, two sibling sections holding two items each give counter values 1, 2 and then 3,
            // 4, instead of 1, 2 and 1, 2.
            if (applyNumberingOptions.IsContinuousNumbering == false)
            {
                applyNumberingOptions.SetCurrentNumber(1, levelToPass);
            }

            foreach (var child in childrenOrderedBySequence)
            {
                setNumber(child, applyNumberingOptions, levelToPass);

                if (child is AgendaOutlineSection)
                {
                    // Sections and items are each saved through their own repository type, built
                    // from the child's backing element.
                    applyNumberingOptions.SectionItemType.CreateItem(_session, child.BackingElement).Save();
                }
                else if (child is Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem)
                {
                    applyNumberingOptions.AgendaItemType.CreateItem(_session, child.BackingElement).Save();
                }
            }

            // OrderBy buffers the deferred child-section filter on its first step, while Section
            // still names the current parent. Reassigning Section inside the loop therefore does
            // not change which sections are visited.
            foreach (var section in directChildSections.OrderBy(child => child.SeqNumber))
            {
                applyNumberingOptions.Section = section;
                var levelToPassInNextLevel = level + 1;
                // The children of each child section are numbered one level deeper, but only after
                // every entry at this level has been numbered.
                numberSection(applyNumberingOptions, levelToPassInNextLevel);
            }
        }

        private AgendaOutlineSectionCollection getAllSections(long meetingId, bool useAgendaMeetingView)
        {
            var agendaOutline = GetAgendaTree(meetingId, useAgendaMeetingView);
            var query = CreateUnNamedQuery("amagendasection");
            query.AddConstraint("agendaoutlinenum", agendaOutline.Id);
            // Sections are matched by the outline ID of the meeting's agenda tree, which is loaded
            // again here.
            return new AgendaOutlineSectionCollection(query.Execute().ToElementList());
        }

        private AgendaItemCollection getAllAgendaItems(long meetingId)
        {
            var query = CreateQuery("AM - Agenda Item List", "amagendaitem");
            // Items are matched through the meeting-to-item link field by meeting ID, using the
            // named item list query.
            query.AddConstraint(":ammeetxagendaitem.ammeetingnum", meetingId);
            return new AgendaItemCollection(query.Execute().ToElementList());
        }

        #endregion
    }
}
