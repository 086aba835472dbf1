/*
 * Field application features; the only member, KeyWords, has value 0.
 */
namespace Meldanix.Common.Core.Briefcase {
    public enum FieldApplicationFeature {
        KeyWords = 0,
    }
}
