using System;
using System.Collections.Generic;

using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity {
    /// <summary>
    /// Contains logic necessary to handle Meeting entity operations
    /// </summary>
    /// <seealso cref="Meldanix.Core.Applications.AgendaMinutes.Entity.AmEntityItem{Meldanix.Applications.AgendaMinutes.Common.Model.Meeting}" />
    public class MeetingEntity : AmEntityItem<Meeting> {
        #region // Overridden Base methods

        /// <summary>
        /// Gets the validations for the entity item
        /// </summary>
        /// <value>
        /// The validations.
        /// </value>
        public override IEnumerable<DataValidator> Validations {
            get {
                // Name is required and limited to 100 characters. Location and Organizer are
                // optional with their own length limits.
                yield return new DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH", "100")));
                yield return new DataValidator("Location", 255, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH", "255")));
                yield return new DataValidator("MeetingTypeId", true, Strings.GetString("STR_AM_MEETING_TYPE_REQUIRED"));
                yield return new DataValidator("Organizer", 100, false, string.Format(Strings.GetString("STR_AM_FIELDMAXLENGTH", "100")));
            }

        }

        /// <summary>
        /// Loads any additional model data into the entity item's field values
        /// </summary>
        /// <param name="properties">The entity's properties that were returned from the query execution</param>
        public override void LoadAdditionalItems(Element properties) {
            base.LoadAdditionalItems(properties);
            Model.Privileges = getMeetingPrivileges();
            SetValue("privileges", Model.Privileges);
        }

        /// <summary>
        /// Saves the item to Meldanix CMS.
        /// </summary>
        /// <returns>
        ///   true if the item was successfully saved; false if the item already existed
        /// </returns>
        public override bool Save() {
            // Read before base.Save so the outline, series and attendee steps run only when the
            // item was new at the time Save was called.
            bool isNew = IsNew;
            // Runs before base.Save so any flags value forced here is part of what gets written.
            MitigateHasBeenRunConcurrencyIssue(ID, Model.Flags);

            bool save = base.Save();

            if (save && isNew) {
                Services.Module amService = new Services.Module(Session);

                // Create an agenda for the meeting
                MeetingEntity meeting = (MeetingEntity)Repository.GetType(new Meeting().TableName).CreateItem(Session, Model.BackingElement);
                amService.CreateNewAgendaOutline(meeting.Model.MeetingTypeId, meeting, (long)OutlineType.PreMeeting);

                // add meeting series if needed
                if (Model.IsRecurring == true) {
                    CreateReccurringMeetings();
                }

                // Runs for every new meeting, recurring or not, and only for the meeting being
                // saved, not for the series copies.
                CreateDefaultMeetingAttendees(Model.Id, Model.MeetingTypeId);
            }

            return save;
        }

        /// <summary>
        /// Deletes the item from Meldanix CMS.
        /// </summary>
        /// <returns>true if the item is successfully deleted.</returns>
        public override bool Delete() {
            bool returnValue = false;

            // Outlines and member links are removed only when the meeting row itself was deleted.
            // A failed delete leaves them in place and returns false.
            if (base.Delete() == true) {
                //Remove any associated agenda outlines for the meeting
                Query agendaDeleteQuery = CreateUnnamedQuery("amagendaoutline");
                // Matches on the meeting number, so every outline for this meeting is removed.
                agendaDeleteQuery.AddConstraint("ammeetingnum", ID);
                agendaDeleteQuery.ExecuteForDelete();

                //Remove any associated meeting to member associations for the meeting
                Query agendaMembersDeleteQuery = CreateUnnamedQuery("ammeetingxmember");
                agendaMembersDeleteQuery.AddConstraint("ammeetingnum", ID);
                agendaMembersDeleteQuery.ExecuteForDelete();

                returnValue = true;
            }
            return returnValue;
        }
        #endregion

        #region // Handling Hashapplied concurrency issue
        /// <summary>
        /// Mitigates the has been run concurrency issue.
        /// </summary>
        /// <param name="meetingID">The meeting identifier.</param>
        /// <param name="newFlagsValue">The new flags values.</param>
        private void MitigateHasBeenRunConcurrencyIssue(long meetingID, long newFlagsValue) {
            Query ammeetingQry = CreateUnnamedQuery("ammeeting");
            ammeetingQry.Columns.Clear();
            ammeetingQry.AddColumn("flags");
            ammeetingQry.AddConstraint("ammeetingnum", meetingID);
            object defaultFlagValue;
            EntityItem ammeetingItem = ammeetingQry.ExecuteForSingleResult();

            // No stored row (a new meeting) or a null flags column leaves the incoming flags
            // unchanged.
            if (ammeetingItem != null
                && ammeetingItem.TryGetValue("flags", out defaultFlagValue)
                && defaultFlagValue != null) {
                // If the agenda has been run, and the new flags we are attempting to save do not contain the hasbeenrun
                // flag, then we need to force that flag to remain present on this meeting.
                if (FlagUtility.IsFlagSet(Convert.ToInt64(defaultFlagValue), AgendaMeetingFlags.kHasBeenRun)
                    && !FlagUtility.IsFlagSet(newFlagsValue, AgendaMeetingFlags.kHasBeenRun)) {
                    // Puts the has-been-run flag back when the stored row has it but the incoming
                    // flags do not, so saving an edited meeting cannot clear the "already run"
                    // state.
                    SetValue("flags", newFlagsValue | (long)AgendaMeetingFlags.kHasBeenRun);
                }
            }
        }
        #endregion

        #region // Create or update meeting series

        /// <summary>
        /// Creates a Reccurring Meeting series.
        /// </summary>
        private void CreateReccurringMeetings() {
            if (Model.Series.IsRangeOfDates == true) {
                CreateInstancesByDates();
            }
            else {
                CreateInstancesByOccurences();
            }
        }

        /// <summary>
        /// Adds a date validation issue to the validation issue list on the model.
        /// </summary>
        /// <param name="issue">The issue.</param>
        private void AddDateValidationIssue(ValidationIssue issue) {
            // Created on first use so warnings can be added even when validation produced none.
            if (ValidationIssueList == null) {
                ValidationIssueList = new ValidationIssueList();
            }
            // if there is already a list of issues, add the the current issue to teh existing list.
            ValidationIssueList.Add(issue);
        }

        /// <summary>
        /// Creates meeting instances by dates.
        /// </summary>
        private void CreateInstancesByDates() {
            MeetingCollection meetings = new MeetingCollection();
            string validationIssues = string.Empty;

            // Model.Time is moved forward before the end-date check, so the saved meeting is the
            // first occurrence and is never copied. For example, weekly from the 1st to an end on
            // the 20th gives copies on the 8th and 15th. The 22nd stops the loop and is not added.
            while (Model.Time.Date <= Model.Series.EndDate.Date) {
                // This overwrites Model.Time, so after the loop the model holds the last computed
                // date, not the original start.
                Model.Time = AmUtility.GetNextOccurrenceDate(Model.Time, Model.Series, out validationIssues);

                // Date problems become warnings and do not stop the series.
                if (string.IsNullOrEmpty(validationIssues) == false) {
                    AddDateValidationIssue(new ValidationIssue(ValidationIssueType.NotificationWarning, validationIssues));
                }

                if (Model.Time.Date <= Model.Series.EndDate.Date) {
                    meetings.Add(CopyMeeting(Model));
                }

                validationIssues = string.Empty;
            }
            SaveNewItems(meetings);
        }

        /// <summary>
        /// Creates meeting instances by occurences.
        /// </summary>
        private void CreateInstancesByOccurences() {
            MeetingCollection meetings = new MeetingCollection();
            string issue = string.Empty;

            // Starts at 1 because the saved meeting counts as occurrence one. Four occurrences
            // give three copies, and a count of 0 or 1 gives none.
            for (int i = 1; i < Model.Series.NumberOfOccurences; i++) {
                issue = string.Empty;
                Model.Time = AmUtility.GetNextOccurrenceDate(Model.Time, Model.Series, out issue);

                if (string.IsNullOrEmpty(issue) == false) {
                    AddDateValidationIssue(new ValidationIssue(ValidationIssueType.NotificationWarning, issue));
                }

                // Unlike the date-range path, every computed date is added with no end-date check.
                meetings.Add(CopyMeeting(Model));
            }
            SaveNewItems(meetings);
        }

        /// <summary>
        /// Copies a meeting object.
        /// </summary>
        /// <param name="meetingToCopy">The meeting to copy.</param>
        /// <returns></returns>
        private static Meeting CopyMeeting(Meeting meetingToCopy) {
            // Copies carry only these fields. SeriesId points at the original meeting, so every
            // instance links back to it. Flags, privileges and recurrence settings are not copied.
            return new Meeting {
                Name = meetingToCopy.Name,
                Location = meetingToCopy.Location,
                Organizer = meetingToCopy.Organizer,
                MeetingTypeId = meetingToCopy.MeetingTypeId,
                Time = meetingToCopy.Time,
                SeriesId = meetingToCopy.Id,
                NextMeetingTypeId = meetingToCopy.NextMeetingTypeId
            };
        }
        #endregion

        #region // Update Meeting Attendees to the Default Body of Members
        /// <summary>
        /// Gets the current user's meeting privileges.
        /// </summary>
        /// <returns>long value containing the privileges.</returns>
        private long getMeetingPrivileges() {
            // Rights come from the meeting type, not from the meeting, so all meetings of one type
            // share the same privileges.
            return SessionData.GetUsersRightsForID(Session, Repository.GetType("ammeetingtype"), GetLongValue("ammeetingtypenum"));
        }

        /// <summary>
        /// Creates the default meeting attendees using the Mmeeting Type's Body information.
        /// </summary>
        /// <param name="meetingId">The meeting ID.</param>
        /// <param name="meetingTypeId">The associated meeting type's ID.</param>
        public void CreateDefaultMeetingAttendees(long meetingId, long meetingTypeId) {
            var meetingTypeEntity = Repository.GetItem(Session, "ammeetingtype", meetingTypeId) as MeetingTypeEntity;
            if (meetingTypeEntity == null) {
                // Thrown after the meeting, its outline and any series have already been saved.
                throw new System.Runtime.Remoting.ServerException("Unable to get Meeting's Meeting Type");
            }
            Query bodyMembersList = CreateUnnamedQuery("amorganxmember");

            bodyMembersList.AddColumn("ammembernum.firstname");
            bodyMembersList.AddColumn("ammembernum.lastname");
            bodyMembersList.AddColumn("ammembernum.middlename");
            bodyMembersList.AddColumn("amrolenum.amrolename");
            bodyMembersList.AddColumn("amrolenum.flags");
            bodyMembersList.AddColumn("ammembernum.membertitle");
            bodyMembersList.AddColumn("seqnum");

            // Attendees come from the members of the body linked to the meeting type. A body with
            // no members adds no attendees.
            bodyMembersList.AddConstraint("amorgannum", meetingTypeEntity.Model.MeetingBodyNum);

            // Each body member is saved as its own new attendee row, keeping the role and sequence
            // number.
            foreach (var member in new LinkMeetingBodyToMemberCollection(bodyMembersList.Execute().ToElementList())) {
                var meetingMember = new LinkMeetingToMember {
                    FirstName = member.FirstName,
                    MiddleName = member.MiddleName,
                    RoleFlags = member.RoleFlags,
                    LastName = member.LastName,
                    RoleName = member.RoleName,
                    MemberId = member.MemberId,
                    RoleId = member.RoleId,
                    Title = member.Title,
                    SequenceNumber = member.SequenceNumber,
                    MeetingId = meetingId,
                    IsNew = true
                };
                SaveItem(meetingMember);
            }
        }
        #endregion
    }
}
