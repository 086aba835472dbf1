using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Routing;
using Meldanix.Core.Scanning;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    ///     Processor to set the document type for the documents in a batch that is processing
    /// </summary>
    public class ChangeDocumentTypeProcessor : ScanProcessorBase
    {
        public ChangeDocumentTypeProcessor(IProcessorSettings settings) : base(settings)
        {
        }

        /// <summary>
        ///     Executes the ScanProcessor.
        /// </summary>
        /// <param name="session">Session to execute</param>
        /// <param name="documentSet">Document set with all documents in it.</param>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            // A type id of zero or below, including an unparseable setting, turns the processor
            // off.
            if (_newDocumentTypeID > 0)
            {
                Document doc = null;
                foreach (BatchDocument batchDoc in documentSet.GetDocuments(session))
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        doc = Document.FromID(session, batchDoc.DocumentID);
                    }
                    if (doc != null)
                    {
                        // The new document type is loaded once for each document in the set.
                        var newDocType = DocumentType.FromID(session.DataSourceName, _newDocumentTypeID);
                        // The document's type is replaced and the document saved; a failure for
                        // one document reaches the caller and stops the remaining ones.
                        doc.SetDocumentType(newDocType, false);
                        doc.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the new document type id from the settings
        /// </summary>
        /// <param name="settings">
        /// Settings holding the id of the new document type
        /// </param>
        public override void Configure(IProcessorSettings settings)
        {
            if (settings != null && settings is CustomBatchProcessingConfig)
            {
                long typeID;
                // A failed parse leaves zero, which disables the change during execution.
                long.TryParse(((CustomBatchProcessingConfig)settings).ProcessConfig, out typeID);
                _newDocumentTypeID = typeID;
            }

            base.Configure(settings);
        }

        /// <summary>
        /// Validate the current settings
        /// </summary>        
        public override void ValidateCurrentSettings()
        {
            
        }

        private long _newDocumentTypeID;
    }
}
