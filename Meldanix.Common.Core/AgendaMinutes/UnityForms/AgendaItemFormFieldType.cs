namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public enum AgendaItemFormFieldType {
        AgendaType = 0,
        MeetingType = 1,
        OwnerGroup = 2,
        AgendaItemType = 3,
        ShortName = 4,
        LongName = 5,
        TargetMeeting = 6,
        AgendaItemTitle = 7,
        OwnershipGroup = 8,
        Unknown = 9,
        AgendaItemDescription = 10,
        AdditionalDetails = 11,
        AgendaItemOwnership = 12,
        Department = 13,
        Item = 14,
        ItemType = 15,
        None = 16,
        Title = 17,
        // The name the agenda forms module gives a field that binds no agenda field.
        NotAnAgendaFieldType = None,
        // The agenda forms module's name of the item's long name field.
        LongTitle = LongName,
    }
}
