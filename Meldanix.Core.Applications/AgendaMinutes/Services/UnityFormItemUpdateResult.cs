/*
 * Immutable set of meeting type, item type, number, short and long titles, target meeting and
 * group IDs, all fixed by the constructor.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class UnityFormItemUpdateResult
    {
        public long MeetingTypeId { get; }
        public long ItemTypeId { get; }

        public string Number { get; }
        public string ShortTitle { get; }
        public string LongTItle { get; }

        public long TargetMeetingId { get; }
        public long UserGroupId { get; }

        public UnityFormItemUpdateResult(long meetingTypeId,
            long itemTypeId,
            string number,
            string shortTitle,
            string longTitle,
            long targetMeetingId,
            long ownerGroupId)
        {
            MeetingTypeId = meetingTypeId;
            ItemTypeId = itemTypeId;
            Number = number;
            ShortTitle = shortTitle;
            LongTItle = longTitle;
            TargetMeetingId = targetMeetingId;
            // The constructor's ownerGroupId argument is what the UserGroupId property exposes.
            UserGroupId = ownerGroupId;
        }
    }
}
