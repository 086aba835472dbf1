namespace Meldanix.Common.Core.WorkView {
    public enum ODDConsoleAccessRight {
        crFull = 0,
        crFullNoNav = 1,
        crNone = 2,
        crNoNav = 3,
    }
}
