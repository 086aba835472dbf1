/*
 * A single member, Default, which is also the enum's zero value.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum ScreenPriorityGroup {
        Default = 0,
    }
}
