using System;
using System.Collections.Generic;

using Meldanix.Unity.Services;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Provides the details of an Api task.
    /// </summary>
    public sealed class ApiTask : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        internal ApiTask(Application app) : base(app){}

        /// <summary>
        /// Gets the unique identifier of the Api task.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the Api task.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Executes the API task with given json.
        /// </summary>
        /// <param name="json">Json object as string.</param>
        public void Execute(string json)
        {
            // Sends the ID and the JSON text through unchanged; this class does no parsing or
            // validation of the JSON.
            this.Application.CoreContext.ApiTaskServiceAccess.Execute(this.ID, json);
        }
    }

    /// <summary>
    /// A collection of ApiTask objects subclassed from <see cref="SearchableIndexedList">SearchableIndexedList</see>.
    /// </summary>
    public class ApiTaskList : SearchableIndexedList<ApiTask>
    {
        /// <summary>
        /// Stays null when built with the parameterless constructor; the implementation class
        /// relies on the constructor that sets it.
        /// </summary>
        internal Application _application;
        internal ApiTaskList(){}
        internal ApiTaskList(Application app){
            _application = app;
        }
    }

    /// <summary>
    /// Lazy list over the application cache: every member reads the cached task list and fetches it
    /// from the server on the first miss.
    /// </summary>
    internal class ApiTaskListImplementation : ApiTaskList, System.Collections.IEnumerable
    {
        internal ApiTaskListImplementation(Application application) : base (application) {}

        /// <summary>
        /// Gets the number of ApiTask objects in the list.
        /// </summary>
        public override int Count
        {
            get
            {
                return GetApiTaskList().Count;
            }
        }

        /// <summary>
        /// Gets the ApiTask object at the given index.
        /// </summary>
        /// <param name="index">Index of the ApiTask object in the list. The lowest index is 0.</param>
        /// <returns>The ApiTask object at the index.</returns>
        public override ApiTask this[int index]
        {
            get
            {
                return GetApiTaskList()[index];
            }
        }

        /// <summary>
        /// Determines whether an ApiTask object is in the list.
        /// </summary>
        /// <param name="item">The ApiTask object searched for in the list.</param>
        /// <returns><c>true</c> if the ApiTask object is in the list; otherwise, <c>false</c>.</returns>
        public override bool Contains(ApiTask item)
        {
            //We allow searching for null values... the underlying list does not.
            if(item == null)
                return false;

            // A cached task with the same ID decides the answer by Equals, with no fallback to the
            // full list; the full list is fetched only when the ID is not cached.
            ApiTask cachedItem;
            if(_application.TryGetUserItem<ApiTask>(item.ID, out cachedItem))
                return item.Equals(cachedItem);
            else
                return GetApiTaskList().Contains(item);
        }

        /// <summary>
        /// Copies the entire list to a compatible one-dimensional array, starting at the specified index
        /// of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the ApiTask
        /// objects copied from list. The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="System.ArgumentNullException">Array is a null reference.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">arrayIndex is less than 0.</exception>
        /// <exception cref="System.ArgumentException">arrayIndex is greater than the length
        /// of array.</exception>
        /// <remarks>The elements are copied to the array in the same order in which the
        /// enumerator iterates through the list.</remarks>
        public override void CopyTo(ApiTask[] array, int arrayIndex)
        {
            if (array == null)
                throw new System.ArgumentNullException("array");

            if (arrayIndex < 0)
                throw new System.ArgumentOutOfRangeException("arrayIndex");

            // An index equal to the array length passes this check; a copy that does not fit is
            // left to the underlying list's CopyTo.
            if (arrayIndex > array.Length)
                throw new System.ArgumentException("arrayIndex");

            GetApiTaskList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Searches for an object by its ID in the list and returns null if it is not found.
        /// </summary>
        /// <param name="id">ID of the object to find.</param>
        /// <returns>The object with the given id, or null if that object is not found.</returns>
        /// <remarks>This method uses the cache on the Application instance to optimize repeated
        /// calls for items that are already cached.</remarks>
        public override ApiTask Find(long id)
        {
            // Zero and negative IDs return null without querying the cache or the server.
            if (id <= 0)
                return null;

            ApiTask result;
            if (!_application.TryGetUserItem<ApiTask>(id, out result))
            {
                // Asks the server for this one ID only; a null response gives a null result
                // through the null-conditional call.
                result = _application.CoreContext.WorkflowServiceAccess.GetApiTasksSupportedByUnityScriptByIdsOrNames(new List<long> { id }, null)?.Find(id);
                // Runs even when the result is null; what caching null does is decided by
                // AddItemToCache.
                _application.AddItemToCache(result);
            }
            return result;
        }

        /// <summary>
        /// Searches for an item by its name in the list and returns null if it is not found.
        /// </summary>
        /// <param name="name">Name of the object to find.</param>
        /// <returns>The object with the given name, or null if that object is not found.</returns>
        public override ApiTask Find(string name)
        {
            // Null and empty names return null without a server call.
            if (string.IsNullOrEmpty(name))
                return null;

            ApiTask result;
            if (!_application.TryGetUserItem<ApiTask>(name, out result))
            {
                // The name is passed as the only name and the ID list is null, so the lookup is by
                // name alone.
                result = _application.CoreContext.WorkflowServiceAccess.GetApiTasksSupportedByUnityScriptByIdsOrNames(null, new List<string> { name })?.Find(name);
                _application.AddItemToCache(result);
            }
            return result;
        }

        /// <summary>
        /// The first call loads every task supported by Unity Script and caches it; later calls
        /// reuse the cached list until the cache is cleared.
        /// </summary>
        IList<ApiTask> GetApiTaskList()
        {
            IList<ApiTask> list = null;

            if (!_application.TryGetUserList(out list))
            {
                list = _application.CoreContext.WorkflowServiceAccess.GetApiTasksSupportedByUnityScript();
                _application.AddUserListToCache(list);
            }
            return list;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the ApiTask objects in the list.
        /// </summary>
        /// <returns>An enumerator that iterates through the list.</returns>
        public override System.Collections.Generic.IEnumerator<ApiTask> GetEnumerator()
        {
            return GetApiTaskList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
