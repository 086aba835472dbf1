/*
 * Resolves the text that replaces an agenda item form-field tag when a document is generated. The
 * field's source parameter is mapped to a field type, and the switch takes the value from the form
 * instance, the agenda item or the meeting, or looks up a user group or target meeting through the
 * session. Only the additional-details case also writes back to the caller's title text.
 */
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration
{
    /// <summary>
    /// A utility class for Agenda/Minutes tags.
    /// </summary>
    public static class AgendaTagUtility
    {
        /// <summary>
        /// Gets the agenda item form field tag value.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="agendaItem">The agenda item.</param>
        /// <param name="meeting">The meeting.</param>
        /// <param name="titleText">The title text.</param>
        /// <param name="formInstance">The form instance.</param>
        /// <param name="field">The field.</param>
        /// <returns>The value.</returns>
        public static string GetAgendaItemFormFieldTagValue(Session session, AgendaItem agendaItem, Meeting meeting, ref string titleText, FormInstance formInstance, FormField field)
        {
            // A field type not named in the switch falls through and returns this empty string.
            string result = string.Empty;

            AgendaItemFormFieldType fieldType = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(field.FieldSourceParameter);

            switch (fieldType)
            {
                case AgendaItemFormFieldType.AdditionalDetails:
                    result = AgendaFormsUtility.GetFormFieldValue(field, formInstance);
                    // Only a non-empty form value replaces the caller's titleText, so an empty one
                    // leaves the ref argument as passed in.
                    if (StringUtils.IsNotNullOrEmpty(result))
                        titleText = result;
                    break;

                case AgendaItemFormFieldType.Department:
                    // Looks up the department by the item's user group ID in the session's data
                    // source; if no group is found, the result is empty.
                    var departmentUserGroup = UserGroup.FromID(session.DataSourceName, agendaItem.UserGroupID);
                    result = departmentUserGroup?.Name ?? string.Empty;
                    break;

                case AgendaItemFormFieldType.ItemType:
                    // Item type and title are returned as stored, with no empty-string fallback.
                    result = agendaItem.AgendaItemTypeName;
                    break;

                case AgendaItemFormFieldType.MeetingType:
                    // The meeting may be null here, in which case the result is empty.
                    result = meeting?.MeetingTypeName ?? string.Empty;
                    break;

                case AgendaItemFormFieldType.Title:
                    result = agendaItem.Title;
                    break;

                case AgendaItemFormFieldType.TargetMeeting:
                    // Fetched by the item's target meeting ID; if none is found, the result is
                    // empty.
                    var targetMeeting = Meeting.GetMeeting(session, agendaItem.TargetMeetingId);
                    result = targetMeeting?.FutureMeetingName ?? string.Empty;
                    break;
            }

            return result;
        }
    }
}
