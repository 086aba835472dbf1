/*
 * Two index kinds with fixed numbers; default(IndexTypeValue) is ODBC_EXTERNAL_UNIQUE.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum IndexTypeValue {
        ODBC_EXTERNAL_UNIQUE = 0,
        INDEX_ATTR_NOT_UNIQUE = 1,
    }
}
