/*
 * Six agenda item fields used as display options, numbered 0 to 5.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaItemDisplayOptionsEnum {
        TargetMeetName = 0,
        TargetMeetDate = 1,
        AssignedMeetName = 2,
        AssignedMeetDate = 3,
        ItemOwner = 4,
        ItemGroup = 5,
    }
}
