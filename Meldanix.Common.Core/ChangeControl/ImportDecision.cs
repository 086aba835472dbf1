namespace Meldanix.Common.Core.ChangeControl {
    public enum ImportDecision {
        Ignore = 0,
    }
}
