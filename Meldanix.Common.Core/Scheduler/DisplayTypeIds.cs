/*
 * Display type IDs; None is the only member and the zero default.
 */
namespace Meldanix.Common.Core.Scheduler {
    public enum DisplayTypeIds {
        None = 0,
    }
}
