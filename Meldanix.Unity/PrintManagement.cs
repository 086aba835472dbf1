using System.Collections.Generic;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// Contains methods for managing printing and fax jobs
    /// </summary>
    public sealed class PrintManagement : UnityObject
    {
        /// <summary>
        /// Created on first access of PrintQueues and kept for the life of this object. The list
        /// itself reads its queues through the application cache.
        /// </summary>
        private PrintQueueList _printQueues;

        /// <summary>
        /// Returns the list of print formats available in Unity. Use this to create a new <see cref="PrintRequestProperties"/> object.
        /// </summary>
        /// <example>
        /// This example demonstrates how you can create a print request to print a document to the default print queue.
        /// <code source="..\\..\\Doc_Snippets\\PrintExamples.cs" region="PrintDocument" lang="cs"/>
        /// </example>
        public PrintFormatList PrintFormats
        {
            get
            {
                // The type name is the cache key, so there is one cached PrintFormatList per
                // session. Anything else stored under this key would make the cast below fail.
                string key = typeof(PrintFormatList).Name;
                object item;
                if (Application.PrivateSessionCache.TryGetItem(key, out item))
                {
                    return (PrintFormatList)item;
                }
                //Not found in Session Cache, so we need to cache it...
                var printFormats = Application.CoreContext.PrintServiceAccess.GetPrintFormats();
                // The service result is cached as it is, so later reads return this same instance
                // until the session cache drops it.
                Application.PrivateSessionCache[key] = printFormats;
                return printFormats;
            }
        }

        /// <summary>
        /// Returns the list of print queues available in Unity
        /// </summary>
        public PrintQueueList PrintQueues => _printQueues ?? (_printQueues = new PrintQueueListImplementation(Application));

        internal PrintManagement(Application application) : base(application)
        {
        }

        /// <summary>
        /// Creates a PrintRequestProperties object
        /// </summary>
        /// <param name="documentsToPrint">One or more documents to be printed in one job</param>
        /// <param name="printQueue">The queue to print the documents to</param>
        public PrintRequestProperties CreatePrintRequestProperties(ICollection<Document> documentsToPrint,
                                                                   PrintQueue printQueue)
        {
            return new PrintRequestProperties(documentsToPrint, printQueue);
        }

        /// <summary>
        /// Enqueues a print request to the specified queue.
        /// </summary>
        /// <param name="printRequestProperties">The print properties container object</param>
        /// <returns>The print job created for the request</returns>
        public PrintJob EnqueuePrintRequest(PrintRequestProperties printRequestProperties)
        {
            // The constructor of PrintRequestProperties already rejects a null collection. The
            // count check also catches a collection that was empty from the start or was emptied
            // after the request was built.
            if (printRequestProperties == null)
            {
                throw ArgumentExceptions.ObjectNull("printRequestProperties");
            }
            if (printRequestProperties.Documents == null || printRequestProperties.Documents.Count == 0)
            {
                throw ArgumentExceptions.Custom("printRequestProperties",
                                                "No Documents were found in the PrintRequestProperties.Documents collection");
            }
            return Application.CoreContext.PrintServiceAccess.EnqueuePrintRequest(printRequestProperties);
        }
    }
}
