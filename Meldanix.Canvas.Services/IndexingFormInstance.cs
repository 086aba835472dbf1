using System;
using System.Collections.Generic;
using Meldanix.Common.Forms;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// A form instance shown on the batch indexing panel. It is kept in the form repository under
    /// a string identifier between the call that loads it and the request that renders it, and it
    /// carries the scan queue's interactive data capture settings to the indexing view.
    /// </summary>
    public class IndexingFormInstance : FormInstance
    {
        /// <summary>The identifier the instance is kept under in the form repository.</summary>
        public new string ID { get; private set; }

        /// <summary>The document being indexed, or 0 when there is none yet.</summary>
        public long IndexedDocumentID { get; private set; }

        /// <summary>True when tabbing on the panel cycles through the suspect keywords.</summary>
        public bool TabCycleSuspectKeys { get; private set; }

        /// <summary>True when the batch's scan queue supports interactive data capture.</summary>
        public bool ScanQueueSupportsIDC { get; private set; }

        /// <summary>
        /// For each keyword type ID the scan queue names, whether it is left out of interactive
        /// data capture.
        /// </summary>
        public Dictionary<long, bool> ExcludeFromInteractiveDataCaptureByKeyTypeID { get; private set; }

        /// <summary>
        /// A new indexing instance of <paramref name="template"/> whose data the adapter holds,
        /// under a new identifier.
        /// </summary>
        public static IndexingFormInstance LoadIndexingInstance(UnityForm template, UnityFormDataAdapter dataAdapter, long indexedDocumentID,
            bool tabCycleSuspectKeys, bool scanQueueSupportsIDC, Dictionary<long, bool> excludeFromInteractiveDataCaptureByKeyTypeID)
        {
            IndexingFormInstance instance = LoadIndexingInstanceFromInstanceID(null, template, dataAdapter, indexedDocumentID);
            instance.TabCycleSuspectKeys = tabCycleSuspectKeys;
            instance.ScanQueueSupportsIDC = scanQueueSupportsIDC;
            instance.ExcludeFromInteractiveDataCaptureByKeyTypeID = excludeFromInteractiveDataCaptureByKeyTypeID ?? new Dictionary<long, bool>();
            return instance;
        }

        /// <summary>
        /// The indexing instance of <paramref name="template"/> kept under
        /// <paramref name="instanceID"/> (a new identifier when it is empty), whose data the adapter
        /// holds.
        /// </summary>
        public static IndexingFormInstance LoadIndexingInstanceFromInstanceID(string instanceID, UnityForm template, UnityFormDataAdapter dataAdapter, long indexedDocumentID)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }
            return new IndexingFormInstance
            {
                ID = string.IsNullOrEmpty(instanceID) ? Guid.NewGuid().ToString("N") : instanceID,
                Form = template,
                DataAdapter = dataAdapter,
                IndexedDocumentID = indexedDocumentID,
                ExcludeFromInteractiveDataCaptureByKeyTypeID = new Dictionary<long, bool>()
            };
        }
    }
}
