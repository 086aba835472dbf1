/*
 * Enum with a single member, cs, whose value is 0.
 */
namespace Meldanix.Common.Core.Briefcase {
    public enum FieldApplicationMappingDataAccess {
        cs = 0,
    }
}
