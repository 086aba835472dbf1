/*
 * Exposes one read, GetAllMergeKeys, which returns a MergeKeyList.
 */
namespace Meldanix.Core.Data {
    public interface IMergeKeysDataAccess {
        MergeKeyList GetAllMergeKeys();
    }
}
