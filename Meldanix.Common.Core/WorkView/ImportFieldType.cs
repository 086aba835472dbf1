/*
 * FieldAndRecordOccurance is the only member and is 0, so it is the default value.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum ImportFieldType {
        FieldAndRecordOccurance = 0,
    }
}
