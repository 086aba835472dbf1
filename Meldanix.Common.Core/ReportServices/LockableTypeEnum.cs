/*
 * Lists the kinds of item that can be locked, by stored number; system configuration is 0.
 */
namespace Meldanix.Common.Core.ReportServices {
    public enum LockableTypeEnum {
        SystemConfiguration = 0,
    }
}
