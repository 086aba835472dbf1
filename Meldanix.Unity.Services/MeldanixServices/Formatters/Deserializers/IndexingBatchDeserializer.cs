using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserialization implementation for IndexingBatch objects.
    /// </summary>
    internal class IndexingBatchDeserializer : IElementDeserializer<IndexingBatch>
    {
        /// <summary>
        /// Provides access to the Application functionality.
        /// </summary>
        public Application Application { get; }

        #region Constructor

        /// <summary>
        /// Standard constructor for this deserializer.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal IndexingBatchDeserializer(Application application)
        {
            Application = application;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deserialize the provided element into an IndexingBatch object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized IndexingBatch object.</param>
        /// <returns> Deserialized indexing batch containing the Scan Batch</returns>
        public IndexingBatch Deserialize(ElementObject element)
        {
            // PagingGuid is copied exactly as received.
            var indexingBatch = new IndexingBatch(Application) { PagingGuid = element.GetString("PagingGuid") };

            var scanBatchElement = element.GetRequestProperty("ScanBatch", (ElementObject) null);
            var scanBatchDeserializer = new ScanBatchDeserializer(Application);
            // ScanBatch is never left null: when the element is missing, an empty ScanBatch bound
            // to the Application is used.
            indexingBatch.ScanBatch = scanBatchElement != null 
                ? scanBatchDeserializer.Deserialize(scanBatchElement) 
                : new ScanBatch(Application);

            return indexingBatch;
        }

        #endregion
    }
}
