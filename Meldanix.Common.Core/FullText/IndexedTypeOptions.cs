/*
 * What an indexed type contributes; only metadata-only indexing is defined here.
 */
namespace Meldanix.Common.Core.FullText {
    public enum IndexedTypeOptions {
        MetadataOnly = 0,
    }
}
