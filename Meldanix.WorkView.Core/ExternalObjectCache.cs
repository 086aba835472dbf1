using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Two-level cache keyed by class, then object ID. Reads, writes and Count take the lock.
    /// </summary>
    public class ExternalObjectCache
    {
        private readonly object _syncLock = new object();

        private Dictionary<IClass, Dictionary<long, IObject >> _externalObjectsByClass;

        public ExternalObjectCache()
        {
            _externalObjectsByClass = new Dictionary<IClass, Dictionary<long, IObject>>();
        }

        /// <summary>
        /// Returns the synchronization object.
        /// </summary>
        public object SyncRoot
        {
            get => _syncLock;
        }

        internal long Count()
        {
            long count = 0;

            // Count walks the dictionaries under SyncRoot, so it may run while another thread adds.
            lock (SyncRoot)
            {
                foreach (Dictionary<long, IObject> objectByClass in _externalObjectsByClass.Values)
                {
                    count += objectByClass.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Attempts to retrieve a cached external object for a given class.
        /// </summary>
        /// <param name="wvClass"></param>
        /// <param name="objectId"></param>
        /// <param name="wvObject"></param>
        /// <returns></returns>
        public bool TryGetValue(IClass wvClass, long objectId, out IObject wvObject)
        {
            lock (SyncRoot)
            {
                wvObject = null;

                Dictionary<long, IObject> objectByID = null;
                if (_externalObjectsByClass.TryGetValue(wvClass, out objectByID))
                {
                    return objectByID.TryGetValue(objectId, out wvObject);
                }

                return false;
            }
        }

        /// <summary>
        /// Stores an external object in the cache indexed by Class and Object ID.
        /// </summary>
        /// <param name="wvObject"></param>
        public void Add(IObject wvObject)
        {
            lock (SyncRoot)
            {
                Dictionary<long, IObject> objectByID = null;

                if (_externalObjectsByClass.TryGetValue(wvObject.Class, out objectByID))
                {
                    // A second object with the same class and ID replaces the first; adding it
                    // again never throws.
                    objectByID[wvObject.ID] = wvObject;
                }
                else
                {
                    objectByID = new Dictionary<long, IObject>();
                    objectByID.Add(wvObject.ID, wvObject);
                    _externalObjectsByClass.Add(wvObject.Class, objectByID);
                }
            }
        }
    }
}
