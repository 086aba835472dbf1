using Meldanix.Common;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    /// Converts the passed in documents to PDF format
    /// </summary>
    public class PDFConversionProcessor : ScanProcessorBase
    {
        /// <summary>
        /// Instantiates a new instance of the PDFConversionProcessor class.
        /// </summary>
        public PDFConversionProcessor()
            : base(null)
        {
        }

        /// <summary>
        /// Converts the passed in documents to PDF format.
        /// </summary>
        /// <param name="session">The session for the processor execution</param>
        /// <param name="documentSet">The document set to process.</param>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
        }

        /// <summary>
        /// Raises an error if something is wrong with the current settings for the class (i.e. Configurations)
        /// </summary>
        public override void ValidateCurrentSettings()
        {
        }
    }
}
