/*
 * Cache of temporary files keyed by TemporaryFileKey, with methods to check, set, get and remove
 * entries and to create new files (entire file by default, not expiring).
 */
namespace Meldanix.PlatterManagement
{
    public interface ITemporaryFileCache
    {
        bool IsItemCached(TemporaryFileKey key);
        void SetItem(TemporaryFileKey key, ITemporaryFile tempFile);
        ITemporaryFile GetItem(TemporaryFileKey key);
        void RemoveItem(TemporaryFileKey key);

        ITemporaryFile CreateTemporaryFile(DGFileInfo fileInfo, string extension, bool isEntireFile = true, bool shouldExpire = false);
    }
}
