namespace Meldanix.Common.Core.WorkView {
    public enum ODDConsoleAccessRight {
        crFull = 0,
        crFullNoNav = 1,
        crNone = 2,
        crNoNav = 3,
        // A user with a console grant only: sees the logging types and levels the grant lists.
        ReadOnly = crNoNav,
    }
}
