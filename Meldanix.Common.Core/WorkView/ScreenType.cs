/*
 * One member, TaskTabs, numbered zero, so a default ScreenType is TaskTabs.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum ScreenType {
        TaskTabs = 0,
    }
}
