using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Media.Data;
using Meldanix.Logging;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes;
using Microsoft.Extensions.Logging;
using Meeting = Meldanix.Applications.Minutes.Common.Meeting;
using AttendanceStatusType = Meldanix.Core.Applications.AgendaMinutes.Data.AttendanceStatusType;
using Minute = Meldanix.Core.Applications.AgendaMinutes.Data.Minute;
using RollCall = Meldanix.Core.Applications.AgendaMinutes.Data.RollCall;
using MediaEventPoint = Meldanix.Core.Media.Data.MediaEventPoint;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class MinutesModule
    {
        #region Minutes/Agenda copy procs

        /// <summary>
        /// Creates the new minutes outline by copying the existing agenda outline
        /// </summary>
        /// <param name="agendaOutlineID">Agenda outline ID.</param>
        /// <param name="meetingID">The meeting ID.</param>
        /// <returns></returns>
        private long CreateMinutesOutline(long agendaOutlineID, long meetingID)
        {
            long minutesOutlineID = 0;

            AgendaOutline minutesOutline = null;
            AgendaOutlineList outlineList = Data.Meeting.GetAgendaOutlineList(_session, meetingID);
            if (outlineList.Count() > 0)
            {
                foreach (AgendaOutline outline in outlineList)
                {
                    if (outline.Type == 1)
                        minutesOutlineID = outline.ID;
                    if (outline.Type == 0)
                        minutesOutline = outline;
                }
            }
            if(minutesOutlineID == 0 && minutesOutline != null)
            {
                AgendaOutline newMinutesOutline = (AgendaOutline)minutesOutline.Clone();
                newMinutesOutline.ID = 0;
                newMinutesOutline.IsNew = true;
                newMinutesOutline.Type = 1;
                minutesOutlineID = AgendaOutline.Add(_session, newMinutesOutline);
            }
            return minutesOutlineID;
        }

        /// <summary>
        /// Creates the new minutes section by copying the agenda item.
        /// </summary>
        /// <param name="item">The original agenda item.</param>
        /// <param name="minutesOutlineID">Minutes outline ID.</param>
        /// <param name="meeting">The minutes meeting object.</param>
        /// <param name="parentSectionID">The parent section ID.</param>
        private void CreateMinutesSection(Item item, long minutesOutlineID, Meeting meeting, long parentSectionID)
        {
            item.OutlineID = minutesOutlineID;
            item.ParentSectionID = parentSectionID;
            PersistNewSection(meeting.ID, item);
            CreateMinutesItem(item, meeting, item.SectionID);
            item.Clean();
        }

        private void PersistSectionFields(Item item)
        {
            if (item.HasField())
            {
                foreach (ItemField itemField in item.Fields)
                {
                    SectionText newSectionText = new SectionText
                    {
                        AgendaSectionID = item.SectionID,
                        Description = itemField.Name,
                        Flags = itemField.Flags,
                        ID = 0,
                        Sequence = itemField.Sequence,
                        Text = itemField.Text,
                        TextTypeID = itemField.TextTypeId,
                        IsNew = true
                    };
                    SectionText.Add(_session, newSectionText);
                    // assign section text table's ID to MinutesModel.ItemField.ID
                    itemField.SetId(newSectionText.ID);
                }
            }
        }

        /// <summary>
        /// Creates the new minutes item by copying the agenda item.
        /// </summary>
        /// <param name="item">The agenda item.</param>
        /// <param name="meeting">The minutes meeting object.</param>
        /// <param name="parentSectionID">The parent section ID.</param>
        private void CreateMinutesItem(Item item, Meeting meeting, long parentSectionID)
        {
            item.ParentSectionID = parentSectionID;

            PersistNewItem(meeting.ID, item, false, meeting.Media.ID);
            item.Clean();
        }

        private void PersistItemFormInstance(long itemID, ItemFormInstance itemFormInstance)
        {
            AgendaItemFormInstance.Add(_session, new AgendaItemFormInstance
            {
                FormID = itemFormInstance.FormID,
                FormInstanceType = itemFormInstance.FormInstanceType,
                FormRevisionNumber = itemFormInstance.FormRevisionNumber,
                FormItemType = itemFormInstance.FormItemType,
                AgendaItemID = itemID
            });
            itemFormInstance.SetAsSaved();
            itemFormInstance.Clean();
        }

        private void PersistItemSectionLink(long itemID, long sectionID, long meetingID, long sequence)
        {
            MeetingXAgendaItem newMinutesMeetingAgendaItem = new MeetingXAgendaItem
            {
                ItemID = itemID,
                SectionID = sectionID,
                MeetingID = meetingID,
                Sequence = sequence
            };
            MeetingXAgendaItem.Add(_session, newMinutesMeetingAgendaItem);
        }

        private void PersistItemFields(Item item)
        {
            if (item.HasField())
            {
                foreach (ItemField itemField in item.Fields)
                {
                    AgendaText agendaText = new AgendaText
                    {
                        AgendaItemID = item.ID,
                        Flags = itemField.Flags,
                        ID = 0,
                        Description = itemField.Name,
                        Sequence = itemField.Sequence,
                        Text = itemField.Text,
                        TextTypeID = itemField.TextTypeId,
                        IsNew = true
                    };
                    AgendaText.Add(_session, agendaText);
                    // assign agenda table's ID to MinutesModel.ItemField.ID
                    itemField.SetId(agendaText.ID);
                }

            }
            // ScribeModel items do not have any fields but are populated with a set of agenda item fields
            else
            {
                GenerateItemFields(item);
            }
        }

        private void PersistItemAttachments(Item item)
        {
            if (item.HasAttachment())
            {
                foreach (ItemAttachment attachment in item.Attachments)
                {
                    var supportingDocument = new SupportingDocument
                    {
                        AgendaItemDocumentTypeID = attachment.DocumentTypeID,
                        DocumentId = attachment.DocumentID,
                        AgendaItemId = item.ID,
                        Flags = attachment.Flags,
                        SequenceNumber = attachment.Sequence,
                        IsNew = true
                    };
                    SupportingDocument.Add(_session, supportingDocument);
                }
            }
        }

        private long GetAttendenceStatus(long memberStatus, AttendanceStatusTypeList attendanceStatusTypeList)
        {
            long statustype = 0;
            //Get a match of Present, its not Absent or Absent with Notice so it Present
            AttendanceStatusType match = attendanceStatusTypeList.Find(a => a.AttendanceStatus == memberStatus);
            if (match != null)
            {
                statustype = match.ID;
            }
            else
            {
                //set is as Absent
                match = attendanceStatusTypeList.Find(a => a.AttendanceStatus == 1);
                if (match != null)
                {
                    statustype = match.ID;
                }
            }
            return statustype;
        }

        #endregion

        #region MinutesModule/AgendaModule Copy Members methods

        /// <summary>
        /// Updates the minutes meeting by copying the agenda meeting.
        /// </summary>
        /// <param name="meeting">The minutes meeting object.</param>
        private void UpdateMinutesCopyOfMeeting(Meeting meeting)
        {
            foreach (var parentItem in meeting.GetRootItems())
            {
                ProcessUpdateMinutesItem(parentItem, 0, meeting.Outline.ID, meeting, false);
            }
        }

        /// <summary>
        /// Methods will process the agenda item, section to the corresponding minutes meeting item, section if exist, 
        /// and if not a new from the agenda meeting item, section will be create on the minutes meeting
        /// </summary>
        /// <param name="item">agenda item/section</param>
        /// <param name="parentSectionID">the parent section of the item/section</param>
        /// <param name="outlineID">id of thiss minutes meeting outline</param>
        /// <param name="meeting">minutes meeting object</param>
        /// <param name="forceDelete">signal that this is a recursion call and children of the original item are being deleted</param>
        private void ProcessUpdateMinutesItem(Item item, long parentSectionID, long outlineID, Meeting meeting, bool forceDelete)
        {
            long itemID = item.ID;

            //there are three items: item details, item fields, item doc attachments.
            //NULLing out the item details must be the last to be deleted as it contains the minutesMeetingID needed to delete 
            if (item.IsDeleted || forceDelete)
            {

                if (item.IsSection)
                {
                    DeleteMinutesSection(item.SectionID);
                    DeleteMinutesItem(item.ID);
                }
                else
                {
                    DeleteMinutesItem(item.ID);
                }
                forceDelete = true;
            }
            // New items/sections need to be persisted
            else
            {
                bool persistNew = item.IsNew;
                if (persistNew)
                {
                    if (item.IsSection)
                    {
                        CreateMinutesSection(item, outlineID, meeting, parentSectionID);
                    }
                    else
                    {
                        CreateMinutesItem(item, meeting, parentSectionID);
                    }
                }
                // Items and sections with IsAltered=true need to be Updated
                else if (item.IsAltered)
                {
                    if (item.IsSection)
                    {
                        UpdateMinutesSection(item, parentSectionID, meeting);
                    }
                    else
                    {
                        UpdateMinutesItem(item, meeting);
                    }
                }

                //Move item/section to new parent.
                if ((persistNew == false) && item.OriginalParentSectionID != parentSectionID)
                {
                    if (item.IsSection)
                    {
                        MeetingXAgendaItem.UpdateItemParent(_session, item.ID, item.SectionID, item.Sequence);
                    }
                    else
                    {
                        MeetingXAgendaItem.UpdateItemParent(_session, item.ID, parentSectionID, item.Sequence);
                    }
                }

                item.Clean();
            }
            ProcessItemEvents(item, SaveType.UpdateMinutesMeeting, forceDelete);

            // Recursion is needed to handle child items and sections
            if (item.IsSection)
            {
                foreach (Item childItem in meeting.GetChildrenForItem(itemID))
                {
                    ProcessUpdateMinutesItem(childItem, item.SectionID, outlineID, meeting, forceDelete);
                }
            }
        }

        private void UpdateMinutesSection(Item meetingItem, long parentSectionID, Meeting meeting)
        {
            // Removing check for Empty Sequence. This check prevented the ability 
            // to modify the sequence of a section from anything to 0. 
            AgendaSection agendaSection = new AgendaSection();
            agendaSection.ID = meetingItem.SectionID;
            agendaSection.Name = meetingItem.ShortTitle;
            agendaSection.ParentID = parentSectionID;
            agendaSection.Sequence = meetingItem.Sequence;
            agendaSection.Number = meetingItem.Number;

            if (meetingItem.IsActivated())
            {
                agendaSection.StartTime = meetingItem.EventTime;
            }

            AgendaSection.Update(_session, agendaSection);

            UpdateMinutesItem(meetingItem, meeting);

            // not sure why updates are not cleared here if IsAltered is true and the section is moved into another section, 
            // clearing updates now
            meetingItem.Clean();
        }

        private void DeleteMinutesSection(long sectionId)
        {
            AgendaSection.Delete(_session, sectionId);
            SectionText.DeleteBySectionID(_session, sectionId);
        }

        private void UpdateMinutesItem(Item item, Meeting meeting)
        {
            // Removing check for Empty Sequence. This check prevented the ability 
            // to modify the sequence of an item from anything to 0. 
            AgendaItem agendaItem = new AgendaItem();
            agendaItem.ID = item.ID > 0 ? item.ID : 0;
            agendaItem.Number = item.Number;
            agendaItem.Sequence = item.Sequence;
            agendaItem.Title = item.ShortTitle;
            agendaItem.AgendaItemTypeID = item.TypeID;

            if (item.IsActivated())
            {
                agendaItem.EventTime = item.EventTime;
            }
            
            // check if there is an item point to define to agenda item and if mediaID exist to create a media event point association
            if(StringUtils.IsNotNullOrEmpty(meeting.Media.ID) && item.HasEventPoint())
            {
                PersistItemEventPoint(agendaItem, item, meeting.Media.ID);
            }
            
            AgendaItem.UpdateFromMinutes(_session, agendaItem);

            if(item.ItemFormInstance != null)
            {
                if(item.ItemFormInstance.IsNew)
                {
                    PersistItemFormInstance(item.ID, item.ItemFormInstance);
                }
                else if(item.ItemFormInstance.IsAltered)
                {
                    UpdateMinutesItemFormInstance(item.ID, item.ItemFormInstance);
                }
            }

            item.Clean();
        }

        private void PersistItemEventPoint(AgendaItem agendaItem, Item item, string mediaID)
        {
            if (item.EventPoint != null)
            {
                // convert offset from seconds to millisec;
                long offsetMillisec = item.EventPoint.Offset * 1000;
                agendaItem.EventPointID = item.EventPoint.ID;

                // existing eventPoint
                if (agendaItem.EventPointID > 0)
                {
                    MediaEventPoint.UpdateEventPoint(_session, agendaItem.EventPointID, offsetMillisec, false);
                }
                // new eventPoint, we need to create one
                else if (agendaItem.EventPointID == 0 && offsetMillisec > 0)
                {
                    agendaItem.EventPointID = MediaEventPoint.CreateEventPoint(_session, mediaID, offsetMillisec);
                }
            }
        }

        private void UpdateMinutesItemFormInstance(long itemID, ItemFormInstance itemFormInstance)
        {
            AgendaItemFormInstance newAgendaItemFormInstance = new AgendaItemFormInstance
            {
                FormID = itemFormInstance.FormID,
                FormInstanceType = itemFormInstance.FormInstanceType,
                FormRevisionNumber = itemFormInstance.FormRevisionNumber,
                FormItemType = itemFormInstance.FormItemType,
                AgendaItemID = itemID,
            };
            
            AgendaItemFormInstance.Update(_session, newAgendaItemFormInstance);
            itemFormInstance.Clean();
        }

        private void DeleteMinutesItem(long itemId)
        {
            AgendaItem.Delete(_session, itemId);
            AgendaText.DeleteByItemID(_session, itemId);
            SupportingDocument.DeleteByItemID(_session, itemId);
        }

        #endregion

        #region AgendaModule/MinutesModule Copy Individual methods

        /// <summary>
        /// Updates the agenda copy of meeting to reflect minutes changes
        /// </summary>
        /// <param name="meeting">Minutes meeting object</param>
        private void UpdateAgendaCopyOfMeeting(Meeting meeting)
        {
            foreach (var parentItem in meeting.GetRootItems())
            {
                ProcessUpdateAgendaItem(parentItem, meeting);
            }
        }

        /// <summary>
        /// Methods will process the minutes to the corresponding agenda item, section if exist, 
        /// and if not a new from the minutes meeting item, section will be create on the agenda meeting
        /// </summary>
        /// <param name="item">meeting items and sections</param>
        /// <param name="meeting">Minutes meeting object</param>
        private void ProcessUpdateAgendaItem(Item item, Meeting meeting)
        {
            //MinutesModule currently is using MeetingXAgendaItem table for Items and sections.
            //During the Merging process the Agenda items become sections with a meetingXitemId of 0.
            //Below is to insure the meetingXAgenda Item still exist in Agenda, if not there is no reason to save
            bool existOnAgenda = AgendaItem.GetItemByID(_session, item.ID) != null;
            if (existOnAgenda)
            {
                ProcessItemEvents(item, SaveType.UpdateAgendaMeeting, false);
            }

            if (item.IsSection)
            {
                foreach (var childItem in meeting.GetChildrenForItem(item.ID))
                {
                    ProcessUpdateAgendaItem(childItem, meeting);
                }
            }
        }
        #endregion

        #region MinutesModule/AgendaModule Move/ReOrder methods
        public void ReOrderMeetingObjects(
            long meetingId,
            List<PersistObjectMove> objectMoves,
            List<PersistObjectReSequence> objectReSequences)
        {
            ValidateUserWriteOrHigherPrivleges(meetingId);

            if (objectMoves != null)
                MoveMeetingObjects(objectMoves);
            if (objectReSequences != null)
                ReSequenceMeetingObjects(objectReSequences);
        }

        private void MoveMeetingObjects(List<PersistObjectMove> objectMoves)
        {
            foreach (var item in objectMoves)
            {
                switch (item.ObjectDetail.ObjectType)
                {
                    case PersistMoveObjectType.AgendaSection:
                        AgendaSection.UpdateParent(_session, item.ObjectDetail.ObjectId, item.ObjectDetail.HiddenItemId, item.NewParentId, item.NewSequence);
                        break;
                    case PersistMoveObjectType.AgendaItem:
                        MeetingXAgendaItem.UpdateItemParent(_session, item.ObjectDetail.ObjectId, item.NewParentId, item.NewSequence);
                        break;
                    case PersistMoveObjectType.MinutesItem:
                        Minute.UpdateParent(_session, item.ObjectDetail.ObjectId, item.NewParentId, item.NewSequence);
                        break;
                    case PersistMoveObjectType.MinutesMotion:
                        MinutesMotion.UpdateParent(_session, item.ObjectDetail.ObjectId, item.NewParentId, item.NewSequence);
                        break;
                    case PersistMoveObjectType.MinutesMotionVote:
                        MinutesMotionVote.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence);
                        break;
                    default:
                        //do nothing unknown types
                        break;
                }
            }
        }

        private void ReSequenceMeetingObjects(List<PersistObjectReSequence> objectReSequences)
        {
            foreach (var item in objectReSequences)
            {
                switch (item.ObjectDetail.ObjectType)
                {
                    case ReOrderObjectType.AgendaSection:
                        AgendaSection.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.ObjectDetail.HiddenItemId, item.NewSequence); break;
                    case ReOrderObjectType.AgendaItem:
                        MeetingXAgendaItem.UpdateItemSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence); break;
                    case ReOrderObjectType.RollCall:
                        RollCall.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence); break;
                    case ReOrderObjectType.Item:
                        Minute.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence); break;
                    case ReOrderObjectType.Motion:
                        MinutesMotion.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence); break;
                    case ReOrderObjectType.MotionVote:
                        MinutesMotionVote.UpdateSequence(_session, item.ObjectDetail.ObjectId, item.NewSequence); break;
                    default:
                        //do nothing unknow types
                        break;
                }
            }
        }


        private void ValidateUserWriteOrHigherPrivleges(long meetingId)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                string formattedMessage = $"User does not have Write privileges to meeting: Meeting ID {meetingId}";
                throw new InvalidMeetingRightsException(formattedMessage);
            }
        }
        private bool UserHasWriteOrHigherPrivileges(long meetingId)
        {
            return CheckUserPrivilegesForMeeting(meetingId, 72);
        }
        #endregion

        #region Long Title from Form methods

        /// <summary>
        /// Gets the long title from agendaUnity form.
        /// </summary>
        /// <param name="agendaItem">Agenda item to get the unity for mfor rrom</param>
        /// <returns>Long title found in the form object</returns>
        private string GetLongTitleFromAgendaUnityForm(AgendaItem agendaItem)
        {
            var longTitle = string.Empty;
            try
            {
                longTitle = AgendaUnityFormsModule.GetLongTitleFromForm(agendaItem);
            }
            catch (Exception ex)
            {
                Meldanix.Logging.DiagnosticsLogger.WriteTraceMessage("Error retrieving Long Title from form for agenda item " +
                                                                      agendaItem.Title + ", reason: " + ex.Message);
            }
            return longTitle;

        }
        #endregion

        #region Logging Methods
        private void WriteTraceMessage(string message, LogLevel traceLevel = LogLevel.Information,
            [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            Logger.ILogger.LogWithExtraValues(traceLevel, "trace", message,
                new Dictionary<string, object>
                {
                    { "Tag", methodName },
                    { "Context", GetType().FullName }
                });
        }

        private void WriteErrorMessage(Exception ex)
        {
            ErrorViewerWriter.Write(ex, level: LogLevel.Error);
        }

        private void WriteErrorMessage(string message,
            [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            ErrorViewerWriter.Write(0, GetType().Assembly.GetName().Name, GetType().FullName, methodName, message, LogLevel.Error);
        }
        #endregion

        #region Types
        private enum SaveType
        {
            UpdateAgendaMeeting = 0,
            UpdateMinutesMeeting = 1,
            CreateMinutesMeeting = 2
        }
        #endregion
    }
}
