/*
 * Reads and writes the agenda-item data behind the Unity Forms integration, using the session's
 * data source. The read methods first check the current user's meeting-type privileges and return
 * an empty list when the check fails. Only after it passes do they run a query and wrap each
 * returned row in a domain object. The write methods update an agenda item's form-driven columns,
 * delete a form document under elevated security, and keep a single long-title text record per
 * agenda item.
 */
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections.Generic;
using System.Linq;
using MeetingTypePrivileges = Meldanix.Applications.AgendaMinutes.Common.MeetingTypePrivileges;
using Schema = FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.UnityForms
{
    public partial class AgendaUnityFormsDataAccess : DataAccessBase
    {
        #region Fields
        private readonly Session _session;

        /// <summary>
        /// Instance queries used by the read methods; each is executed with a fresh data operation
        /// per call.
        /// </summary>
        private IQuery _meetingTypesUserHasCreateItemRightsToQuery;
        private IQuery _agendaItemTypesForMeetingTypeQuery;
        private IQuery _futureMeetingsForMeetingTypeQuery;
        private IQuery _pastMeetingsForMeetingTypeQuery;
        private IQuery _agendaSecurityForMeetingTypeByUserGroupListQuery;
        #endregion

        #region Constructor
        public AgendaUnityFormsDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Read
        /// <summary>
        /// The user qualifies for a meeting type by holding either EditMeeting or CreateItem on it.
        /// </summary>
        public MeetingTypeList GetMeetingTypesUserHasCreateItemRightsTo()
        {
            MeetingTypeList meetingTypeList = new MeetingTypeList();
            SecurityDataAccess securityDataAccess = new SecurityDataAccess(_session);
            //Get Meeting Types that the user has the ability to create items for or direct rights to edit a meeting
            List<long> meetingTypeIds = securityDataAccess.GetMeetingTypesBasedOnPrivilegsForCurrentUser(new long[] { (long)MeetingTypePrivileges.EditMeeting, (long)MeetingTypePrivileges.CreateItem });

            // With no qualifying meeting type IDs the query is skipped, so an empty list comes
            // back without a database round trip.
            if (meetingTypeIds.Count > 0)
            {
                foreach (AggregateDataObject aggregateDataObject in _meetingTypesUserHasCreateItemRightsToQuery.ExecuteList(NewDataOperation(),
                    new InClauseList(meetingTypeIds)))
                {
                    meetingTypeList.Add(new MeetingType(aggregateDataObject.GetDataObject<Schema.ammeetingtype>()));
                }
            }

            return meetingTypeList;
        }

        public AgendaItemTypeList GetAgendaItemTypesForMeetingType(long meetingTypeId)
        {
            AgendaItemTypeList agendaItemTypeList = new AgendaItemTypeList();

            // Items are only listed when the user holds CreateItem or EditMeeting on this meeting
            // type; otherwise the list stays empty.
            if (DoesCurrentUserHaveCreateItemPrivilegeForMeetingType(meetingTypeId))
            {
                foreach (AggregateDataObject aggregateDataObject in _agendaItemTypesForMeetingTypeQuery.ExecuteList(NewDataOperation(), meetingTypeId))
                {
                    agendaItemTypeList.Add(new AgendaItemType(aggregateDataObject.GetDataObject<Schema.amagendaitemtype>()));
                }
            }

            return agendaItemTypeList;
        }

        public MeetingList GetFutureMeetingsForMeetingType(long meetingTypeId)
        {
            MeetingList meetingList = new MeetingList();

            if (DoesCurrentUserHaveCreateItemPrivilegeForMeetingType(meetingTypeId))
            {
                foreach (AggregateDataObject aggregateDataObject in _futureMeetingsForMeetingTypeQuery.ExecuteList(NewDataOperation(), meetingTypeId))
                {
                    meetingList.Add(new Meeting(_session, aggregateDataObject.GetDataObject<Schema.ammeeting>()));
                }
            }

            return meetingList;
        }

        public MeetingList GetPastMeetingsForMeetingType(long meetingTypeId)
        {
            MeetingList meetingList = new MeetingList();

            if (DoesCurrentUserHaveCreateItemPrivilegeForMeetingType(meetingTypeId))
            {
                foreach (AggregateDataObject aggregateDataObject in _pastMeetingsForMeetingTypeQuery.ExecuteList(NewDataOperation(), meetingTypeId))
                {
                    meetingList.Add(new Meeting(_session, aggregateDataObject.GetDataObject<Schema.ammeeting>()));
                }
            }

            return meetingList;
        }

        public UserGroupList GetItemOwnerGroupsForMeetingType(long meetingTypeId)
        {
            UserGroupList userGroupList = new UserGroupList();

            if (DoesCurrentUserHaveCreateItemPrivilegeForMeetingType(meetingTypeId))
            {
                //Obtain all Groups from the session
                var userGroups = _session.User.GetUserGroups();
                List<long> userGroupIds = userGroups.Select(g => g.ID).ToList();

                // The query returns security rows for this meeting type that belong to any of the
                // user's groups.
                foreach (AggregateDataObject aggregateDataObject in _agendaSecurityForMeetingTypeByUserGroupListQuery.ExecuteList(NewDataOperation(), meetingTypeId, new InClauseList(userGroupIds)))
                {
                    AgendaSecurity meetingTypeSecurity = new AgendaSecurity(aggregateDataObject.GetDataObject<Schema.amsecurity>());
                    // Only rows flagged as owner groups count; other security rows for the same
                    // groups are ignored.
                    if (meetingTypeSecurity.IsOwnerGroup)
                    {
                        //Intersect the returned list of security editor roles with the user groups 
                        var userGroup = userGroups.FirstOrDefault(u => u.ID == meetingTypeSecurity.UserGroupID);
                        if (userGroup != null)
                        {
                            userGroupList.Add(userGroup);
                        }
                    }
                }
            }

            return userGroupList;
        }
        #endregion

        #region Write
        /// <summary>
        /// The arguments are positional: the four SET columns in the order declared in
        /// _updateAgendaItemQuery, then the item ID for the WHERE clause.
        /// </summary>
        public void UpdateAgendaItem(AgendaItem agendaItem)
        {
            _updateAgendaItemQuery.Execute(NewDataOperation(), agendaItem.MeetingTypeID, agendaItem.TargetMeetingId, agendaItem.UserGroupID, agendaItem.Title, agendaItem.ID);
        }

        public void DeleteAgendaItemUnityForm(long unityFormDocumentId)
        {
            // The document-query check is overridden so the form document can be loaded even when
            // normal query security would hide it from the user.
            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document unityFormDocument = Document.FromID(_session, unityFormDocumentId);

                if (unityFormDocument != null)
                {
                    // The delete privilege override is scoped only around the Delete call, and a
                    // missing document is silently skipped.
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete))
                    {
                        unityFormDocument.Delete();
                    }
                }
            }
        }
        #endregion

        #region LongTitle
        /// <summary>
        /// Get Unity Form information for an agenda item.
        /// </summary>
        /// <param name="itemId">Agenda Item ID.</param>
        /// <param name="longTitle">Unity Form Long Title.</param>
        /// <returns>True/False if a title was returned.</returns>
        public bool TryGetUnityFormLongTitle(long itemId, out string longTitle)
        {
            longTitle = null;
            // Only the first matching text record is used, even if the item has several.
            Schema.amagendatext a = _getUnityFormLongTitle.ExecuteList<Schema.amagendatext>(NewDataOperation(), itemId).FirstOrDefault();
            if (a != null)
            {
                longTitle = a.agendaitemtext;
            }

            // A record whose text is null is reported as false, just like having no record.
            return longTitle != null;
        }

        /// <summary>
        /// Create a new long title record for an agenda item or update the existing one.
        /// </summary>
        /// <param name="itemId">Database ID of the Agenda Item.</param>
        /// <param name="longTitle">New Unity Form Long Title.</param>
        public void CreateOrUpdateLongTitle(long itemId, string longTitle)
        {
            Schema.amagendatext a = _getUnityFormLongTitle.ExecuteList<Schema.amagendatext>(NewDataOperation(), itemId).FirstOrDefault();

            if (a != null)
            {
                // The update is only issued when the text actually changed, which saves a write
                // for unchanged titles.
                if (!a.agendaitemtext.Equals(longTitle))
                {
                    _updateUnityFormLongTitle.Execute(NewDataOperation(), longTitle, a.agendatextnum);
                }
            }
            else
            {
                // Without an existing record, a new one is inserted holding the item number, the
                // text and a texttypenum of 0.
                Insert(new Schema.amagendatext()
                {
                    agendaitemnum = itemId,
                    texttypenum = 0,
                    agendaitemtext = longTitle
                }
               );
            }
        }
        #endregion

        private bool DoesCurrentUserHaveCreateItemPrivilegeForMeetingType(long meetingTypeId)
        {
            // The two privileges are combined with a bitwise OR, and the check passes when the
            // user has any of them on the meeting type.
            return Meldanix.Core.Applications.AgendaMinutes.Data.AgendaSecurityList.DoesUserHaveAnyByMeetingTypeId(_session, meetingTypeId, (long)(Meldanix.Applications.AgendaMinutes.Common.MeetingTypePrivileges.CreateItem | Meldanix.Applications.AgendaMinutes.Common.MeetingTypePrivileges.EditMeeting));
        }

        /// <summary>
        /// Selects the text record's key and text for a given agenda item number; the key is what
        /// _updateUnityFormLongTitle later updates by.
        /// </summary>
        private static readonly IQuery _getUnityFormLongTitle = Select.
            Columns(Schema.amagendatext.Columns.AGENDATEXTNUM, Schema.amagendatext.Columns.AGENDAITEMTEXT).
            From<Schema.amagendatext>().
            Where.Column(Schema.amagendatext.Columns.AGENDAITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Takes two values in order: the new text, then the text record key.
        /// </summary>
        private static readonly IModifierQuery _updateUnityFormLongTitle = Meldanix.Data.Update<Schema.amagendatext>.Set.Column(Schema.amagendatext.Columns.AGENDAITEMTEXT).Equals.Value.
            Where.Column(Schema.amagendatext.Columns.AGENDATEXTNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Takes five values in order: meeting type, target meeting, user group, title, then the
        /// agenda item number for the WHERE clause.
        /// </summary>
        private static readonly IModifierQuery _updateAgendaItemQuery = Meldanix.Data.Update<Schema.amagendaitem>.Set.
            Column(Schema.amagendaitem.Columns.AMMEETINGTYPENUM).Equals.Value.
            Column(Schema.amagendaitem.Columns.TGTTMEETINGNUM).Equals.Value.
            Column(Schema.amagendaitem.Columns.USERGROUPNUM).Equals.Value.
            Column(Schema.amagendaitem.Columns.AGENDATITLE).Equals.Value.
        Where.Column(Schema.amagendaitem.Columns.AGENDAITEMNUM).Equals.Value.EndQuery;
    }
}
