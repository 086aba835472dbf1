using System.Collections.Concurrent;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// The temporary files of retrieved platter files, by key. PMFactory builds a new cache object
    /// on each call, so the entries are held once per process.
    /// </summary>
    internal class TemporaryFileCache : ITemporaryFileCache
    {
        private static readonly ConcurrentDictionary<TemporaryFileKey, ITemporaryFile> _items = new ConcurrentDictionary<TemporaryFileKey, ITemporaryFile>();

        private readonly IPMSessionContext _context;

        internal TemporaryFileCache(IPMSessionContext context)
        {
            _context = context;
        }

        public bool IsItemCached(TemporaryFileKey key)
        {
            return _items.ContainsKey(key);
        }

        /// <summary>
        /// A file already held under the key is replaced and deleted.
        /// </summary>
        public void SetItem(TemporaryFileKey key, ITemporaryFile tempFile)
        {
            ITemporaryFile replaced = null;
            _items.AddOrUpdate(key, tempFile, (k, old) =>
            {
                replaced = old;
                return tempFile;
            });
            if (replaced != null && !ReferenceEquals(replaced, tempFile))
                replaced.Dispose();
        }

        public ITemporaryFile GetItem(TemporaryFileKey key)
        {
            ITemporaryFile tempFile;
            if (!_items.TryGetValue(key, out tempFile))
                return null;
            tempFile.UpdateLastAccess();
            return tempFile;
        }

        public void RemoveItem(TemporaryFileKey key)
        {
            ITemporaryFile tempFile;
            if (_items.TryRemove(key, out tempFile))
                tempFile.Dispose();
        }

        public ITemporaryFile CreateTemporaryFile(DGFileInfo fileInfo, string extension, bool isEntireFile = true, bool shouldExpire = false)
        {
            return new TemporaryFile(_context, fileInfo, extension, isEntireFile, shouldExpire);
        }
    }
}
