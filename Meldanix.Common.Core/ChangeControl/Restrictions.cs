namespace Meldanix.Common.Core.ChangeControl {
    public enum Restrictions {
        NoRestrictions = 0,
        NumericOnly = 1,
        AlphanumericOnly = 2,
    }
}
