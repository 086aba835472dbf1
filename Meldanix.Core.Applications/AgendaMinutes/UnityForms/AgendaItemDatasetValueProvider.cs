/*
 * Supplies the choice lists for agenda-item form dropdowns: meeting types, agenda item types,
 * target meetings and owner groups. GetDatasetValues reads the field's source parameter to pick
 * which list to build. Except for meeting types, each list depends on a meeting type ID resolved
 * from the cascading parent field's last value. Every list is then reduced to display names and
 * passed through FilterValuesResult, which applies the user's search term.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Applications.AgendaMinutes.UnityForms
{
    /// <summary>
    /// A value provider for AgendaItemFormFieldType dropdown Datasets.
    /// </summary>
    class AgendaItemDatasetValueProvider : DatasetValueProvider
    {
        private readonly Session _session;
        private readonly FormField _field;
        /// <summary>
        /// Values of the parent dropdown in the cascade; may be null or empty, in which case
        /// dependent lists are built for meeting type ID 0.
        /// </summary>
        private readonly List<string> _parentValues;

        public AgendaItemDatasetValueProvider(Session session, FormField field, List<string> parentValues)
        {
            _session = session;
            _field = field;
            _parentValues = parentValues;
        }

        /// <summary>
        /// The field type comes from the field's FieldSourceParameter, not from the dropdown's
        /// contents, so the same provider class serves every agenda-item dropdown.
        /// </summary>
        public override GetDatasetValuesResult GetDatasetValues(string searchTerm)
        {
            AgendaItemFormFieldType formFieldType = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(_field.FieldSourceParameter);
            switch (formFieldType)
            {
                case AgendaItemFormFieldType.MeetingType:
                    return GetMeetingTypes(searchTerm);
                
                case AgendaItemFormFieldType.Item:
                    return GetAgendaItemTypes(searchTerm);
                
                case AgendaItemFormFieldType.TargetMeeting:
                    return GetTargetMeetings(searchTerm);
                
                case AgendaItemFormFieldType.AgendaItemOwnership:
                    return GetOwnershipGroups(searchTerm);
                
                // Title and None have no list to offer, so they get an empty result rather than an
                // exception.
                case AgendaItemFormFieldType.Title:
                case AgendaItemFormFieldType.None:
                default:
                    return new GetDatasetValuesResult();
            }
        }

        /// <summary>
        /// These internal static lookups take the session explicitly, so they can be called without
        /// building a provider for a form field.
        /// </summary>
        internal static MeetingTypeList GetMeetingTypesForUser(Session session)
        {
            return MeetingTypeList.GetMeetingTypesUserHasCreateItemRightsTo(session);
        }

        internal static AgendaItemTypeList GetAgendaItemTypesForUser(Session session, long meetingTypeId)
        {
            return AgendaItemTypeList.GetFromMeetingTypeId(session, meetingTypeId);
        }

        internal static Dictionary<long, string> GetTargetMeetingsForUser(Session session, long meetingTypeId)
        {
            AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(session);

            return agendaUnityFormsModule.GetFutureMeetingDateNamesForMeetingType(meetingTypeId);
        }

        /// <summary>
        /// Like GetTargetMeetingsForUser, but asks the module for past meetings of the type instead
        /// of future ones.
        /// </summary>
        internal static Dictionary<long, string> GetPastTargetMeetingsForUser(Session session, long meetingTypeId)
        {
            AgendaUnityFormsModule agendaUnityFormsModule = new AgendaUnityFormsModule(session);

            return agendaUnityFormsModule.GetPastMeetingDateNamesForMeetingType(meetingTypeId);
        }

        internal static UserGroupList GetOwnershipGroupsForUser(Session session, long meetingTYpeId)
        {
            AgendaUnityFormsDataAccess agendaUnityFormsDataAccess = new AgendaUnityFormsDataAccess(session);

            return agendaUnityFormsDataAccess.GetItemOwnerGroupsForMeetingType(meetingTYpeId);
        }

        private GetDatasetValuesResult GetMeetingTypes(string searchTerm)
        {
            // Only names reach the dropdown; the chosen name is later mapped back to an ID by
            // GetMeetingTypeIdFromName.
            List<string> list = GetMeetingTypesForUser(_session).Select(t => t.Name).ToList();
            return FilterValuesResult(list, searchTerm);
        }

        private GetDatasetValuesResult GetAgendaItemTypes(string searchTerm)
        {
            List<string> list = GetAgendaItemTypesForUser(_session, GetSelectedMeetingTypeIdFromCascade()).Select(t => t.AgendaItemTypeName).ToList();
            return FilterValuesResult(list, searchTerm);
        }

        private GetDatasetValuesResult GetTargetMeetings(string searchTerm)
        {
            // Only the dictionary's values (the meeting names) are offered; its keys are dropped.
            List<string> list = GetTargetMeetingsForUser(_session, GetSelectedMeetingTypeIdFromCascade()).Values.ToList();
            return FilterValuesResult(list, searchTerm);
        }

        private GetDatasetValuesResult GetOwnershipGroups(string searchTerm)
        {
            List<string> list = GetOwnershipGroupsForUser(_session, GetSelectedMeetingTypeIdFromCascade()).Select(g => g.Name).ToList();
            // The localized "everyone" entry is appended after the real groups and before
            // filtering, so it can be matched or filtered out by the search term like any group.
            list.Add(Meldanix.Localization.Strings.GetString("STR_AM_AGENDA_ITEM_GROUP_EVERYONE"));

            return FilterValuesResult(list, searchTerm);
        }

        /// <returns>MeetingTypeId from the values of the parent Meeting Type dataset's list when the Meeting Type dataset is provided via cascade, else 0.</returns>
        private long GetSelectedMeetingTypeIdFromCascade()
        {
            long meetingTypeId = 0;
            // When the cascade holds several values, the last one is taken as the selected meeting
            // type name.
            if (_parentValues != null && _parentValues.Count > 0)
            {
                meetingTypeId = GetMeetingTypeIdFromName(_parentValues.Last());
            }

            return meetingTypeId;
        }

        private long GetMeetingTypeIdFromName(string meetingTypeName)
        {
            long meetingTypeId = 0;
            if (StringUtils.IsNotNullOrEmpty(meetingTypeName))
            {
                // Names are compared case-insensitively in the current culture, and the first
                // match wins; an empty name or no match leaves the ID at 0.
                foreach (MeetingType meetingType in MeetingTypeList.GetMeetingTypeList(_session, MeetingTypePrivileges.CreateItem))
                {
                    if (meetingType.Name.Equals(meetingTypeName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        meetingTypeId = meetingType.ID;
                        break;
                    }
                }
            }

            return meetingTypeId;
        }

        #region Search
        /// <summary>
        /// With a null list or an empty search term, the list is returned unfiltered as-is;
        /// otherwise names equal to or containing the term are kept in their original order.
        /// </summary>
        private GetDatasetValuesResult FilterValuesResult(List<string> list, string searchTerm)
        {
            GetDatasetValuesResult datasetValuesResult = new GetDatasetValuesResult();
            if (list != null && StringUtils.IsNotNullOrEmpty(searchTerm))
            {
                foreach (string name in list)
                {
                    // For example, with ["Board", "Board Finance"] and term "board", both names
                    // are kept and SearchTermIsExactMatch is set because "Board" equals the term.
                    if (name.Equals(searchTerm, StringComparison.CurrentCultureIgnoreCase))
                    {
                        datasetValuesResult.Values.Add(name);
                        datasetValuesResult.SearchTermIsExactMatch = true;
                    }
                    else if (StringUtils.Contains(name, searchTerm, StringComparison.CurrentCultureIgnoreCase))
                    {
                        datasetValuesResult.Values.Add(name);
                    }
                }
            }
            else
            {
                datasetValuesResult.Values = list;
            }

            return datasetValuesResult;
        }
        #endregion
    }
}
