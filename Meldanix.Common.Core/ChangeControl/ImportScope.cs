namespace Meldanix.Common.Core.ChangeControl {
    public enum ImportScope {
    }
}
