/*
 * Provides the public LifeCycleList and its working implementation, which holds no items of its
 * own and reads lifecycles through the application's per-user cache. The full list is fetched from
 * WorkflowServiceAccess on first need and cached; Count, the indexer, Contains on a cache miss,
 * enumeration and CopyTo all go through that cached list. Lookups by ID or name check single
 * cached items first and, on a miss, ask the service for just that one lifecycle and cache the
 * result.
 */
using System;
using System.Collections.Generic;

using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// A collection of LifeCycle objects subclassed from <see cref="SearchableIndexedList">SearchableIndexedList</see>.
    /// </summary>
    public class LifeCycleList : SearchableIndexedList<LifeCycle>
    {
        /// <summary>
        /// Gives access to both the cache and the service; the parameterless constructor leaves it
        /// null, so the implementation relies on the Application-taking constructor.
        /// </summary>
        internal Application _application;
        internal LifeCycleList(){}
        internal LifeCycleList(Application application)
        {
            _application = application;
        }
    }

    internal class LifeCycleListImplementation : LifeCycleList, System.Collections.IEnumerable
    {
        public override int Count
        {
            get
            {
                return GetLifeCycleList().Count;
            }
        }

        public override LifeCycle this[int index]
        {
            get
            {
                return GetLifeCycleList()[index];
            }
        }

        internal LifeCycleListImplementation(Application application) : base(application) { }

        public override bool Contains(LifeCycle item)
        {
            //We allow searching for null values... the underlying list does not.
            if (item == null)
                return false;

            LifeCycle cachedItem;
            // When the per-item cache holds this ID, the answer is Equals against that cached
            // instance and the full list is not searched; otherwise the whole list is fetched and
            // searched.
            if (_application.TryGetUserItem<LifeCycle>(item.ID, out cachedItem))
                return item.Equals(cachedItem);
            else
                return GetLifeCycleList().Contains(item);
        }

        public override void CopyTo(LifeCycle[] array, int arrayIndex)
        {
            if (array == null)
                throw new System.ArgumentNullException("array");

            if (arrayIndex < 0)
                throw new System.ArgumentOutOfRangeException("arrayIndex");

            if (arrayIndex > array.Length)
                throw new System.ArgumentException("arrayIndex");

            GetLifeCycleList().CopyTo(array, arrayIndex);
        }

        public override LifeCycle Find(long id)
        {
            // IDs of zero or below count as not found without touching the cache or the service.
            if (id <= 0)
                return null;

            LifeCycle result;
            if (!_application.TryGetUserItem<LifeCycle>(id, out result))
            {
                result = _application.CoreContext.WorkflowServiceAccess.GetLifeCycleSupportedByUnityScriptByIdsOrNames(new List<long> { id }, null)?.Find(id);
                // The result is null when the service returns nothing or has no match, and it is
                // still passed to AddItemToCache as is.
                _application.AddItemToCache(result);
            }
            return result;
        }

        public override LifeCycle Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            LifeCycle result;
            if (!_application.TryGetUserItem<LifeCycle>(name, out result))
            {
                result = _application.CoreContext.WorkflowServiceAccess.GetLifeCycleSupportedByUnityScriptByIdsOrNames(null, new List<string> { name })?.Find(name);
                _application.AddItemToCache(result);
            }
            return result;
        }

        public override IEnumerator<LifeCycle> GetEnumerator()
        {
            return GetLifeCycleList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IList<LifeCycle> GetLifeCycleList()
        {
            IList<LifeCycle> list;
            if (!_application.TryGetUserList(out list))
            {
                list = _application.CoreContext.WorkflowServiceAccess.GetLifeCyclesSupportedByUnityScript();
                _application.AddUserListToCache(list);
            }
            return list;
        }
    }
}
