namespace Meldanix.Applications.Minutes.Common {
    public enum MinutesObjectType {
        Section = 0,
    }
}
