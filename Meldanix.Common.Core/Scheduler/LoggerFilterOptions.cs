/*
 * An enum that declares no members; its default value is zero.
 */
namespace Meldanix.Common.Core.Scheduler {
    public enum LoggerFilterOptions {
    }
}
