/*
 * AggregateList is the only mode and is 0, so it is the enum's default value.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum ComponentPropertyDataPresenterDataMode {
        AggregateList = 0,
    }
}
