/*
 * QueueList is the public, read-only list type, and QueueListImplementation answers each list
 * operation through the application's caches. Count, the indexer, CopyTo and enumeration all go
 * through GetQueueList, which returns the cached user list or, on a miss, fetches the queues from
 * the workflow service and caches them. Find by ID or by name checks the cached single item first,
 * then asks the service for just that one ID or name and caches what comes back. Contains uses a
 * cached item with the same ID when there is one.
 */
namespace Meldanix.Unity.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Types;
    using Meldanix.Unity.Extensions;

    /// <summary>A string-indexed list of workflow queues. Read-only.</summary>
    ///
    /// <remarks>Workflow queues can be enumerated using standard .NET enumeration constructs.</remarks>
    ///
    /// <example>Download the attached documents.
    /// <code><![CDATA[
    ///    Unity.Application unity = Unity.Application.ConnectWithIntegratedSecurity("unity", true);
    ///    Unity.Queue docQueue = unity.WorkflowQueues.Find("Document Processing");
    ///    Unity.Workflow.QueueQueryOptions options = new Unity.Workflow.QueueQueryOptions(unity);
    ///    foreach (Unity.Workflow.Document doc in docQueue.GetDocumentList(options, 1, 
    ///        Unity.Workflow.DocumentRetrievalOptions.Default))
    ///    {
    ///        foreach (Unity.Document contentDoc in doc.ContentDocuments)
    ///        {
    ///           Unity.MainDocumentFile mainFile = contentDoc.MainFile;
    ///            using (System.Web.UI.HtmlTextWriter stream = new System.Web.UI.HtmlTextWriter(
    ///                   new System.IO.StreamWriter("C:\\Downloads\\" + mainFile.FileNameOnly, 
    ///                   false)))
    ///            {
    ///                mainFile.WriteFileContentToStream(stream);
    ///            }
    ///        }
    ///    }
    /// ]]></code></example>
    ///
    /// <seealso cref="ITotalVision.IUnityApplication.WorkflowQueues"/>
    /// <seealso cref="Queue"/>
    public class QueueList : SearchableIndexedList<Queue>
    {
        /// <summary>
        /// Set only by the constructor that takes an application; the implementation's members
        /// dereference it, so they need that constructor.
        /// </summary>
        internal Application _application;

        ///<summary>Internal queue list constructor without specifying the application.</summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal QueueList()
        {
        }

        /// <summary>Internal queue list constructor.</summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal QueueList(Application application)
        {
            _application = application;
        }
    }

    internal class QueueListImplementation : QueueList, IEnumerable
    {
        internal QueueListImplementation(Application application) : base(application) { }

        public IList<Queue> GetQueueList()
        {
            // On a miss the list is fetched from the service and passed to AddUserListToCache
            // before it is returned.
            if (!_application.TryGetUserList(out IList<Queue> queueList))
            {
                queueList = _application.CoreContext.WorkflowServiceAccess.GetQueuesSupportedByUnityScript();
                _application.AddUserListToCache(queueList);
            }
            return queueList;
        }

        /// <summary>
        /// Each access calls GetQueueList again, so it goes through the cache lookup every time.
        /// </summary>
        public override int Count { get { return GetQueueList().Count; } }

        public override Queue this[int index] { get { return GetQueueList()[index]; } }

        public override bool Contains(Queue item)
        {
            if (item == null) { return false; }

            // If a queue with the same ID is cached, Equals against that cached object decides the
            // result and the list is not scanned; for example, with ID 7 cached, the list is never
            // read.
            if (_application.TryGetUserItem(item.ID, out Queue foundItem))
            {
                return item.Equals(foundItem);
            }
            return GetQueueList().Contains(item);
        }

        public override void CopyTo(Queue[] array, int arrayIndex)
        {
            // The arguments are checked before GetQueueList, so bad arguments throw without any
            // fetch.
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            GetQueueList().CopyTo(array, arrayIndex);
        }

        public override Queue Find(long id)
        {
            // IDs of zero or below return null without touching the cache or the service.
            if (id <= 0) { return null; }

            if (!_application.TryGetUserItem(id, out Queue item))
            {
                // If the service returns null, the null-conditional gives a null item, and that
                // null is still passed to AddItemToCache.
                item = _application.CoreContext.WorkflowServiceAccess.GetQueuesSupportedByUnityScriptByIdsOrNames(new List<long> { id }, null)?.Find(id);
                _application.AddItemToCache(item);
            }
            return item;
        }

        public override Queue Find(string name)
        {
            // A null or empty name returns null with no lookup.
            if (string.IsNullOrEmpty(name)) { return null; }

            if (!_application.TryGetUserItem(name, out Queue item))
            {
                item = _application.CoreContext.WorkflowServiceAccess.GetQueuesSupportedByUnityScriptByIdsOrNames(null, new List<string> { name })?.Find(name);
                _application.AddItemToCache(item);
            }
            return item;
        }

        public override IEnumerator<Queue> GetEnumerator()
        {
            return GetQueueList().GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both enumerate the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
