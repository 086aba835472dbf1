namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public enum ContactInfo {
        ContactType = 0,
        Address1 = 1,
        Address2 = 2,
        City = 3,
        State = 4,
        ZipCode = 5,
        PhoneNumber = 6,
        CellPhoneNumber = 7,
        FaxNumber = 8,
        EmailAddress = 9,
    }
}
