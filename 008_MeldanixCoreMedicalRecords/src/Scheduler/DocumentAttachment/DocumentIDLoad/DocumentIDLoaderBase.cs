using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    internal abstract class DocumentIDLoaderBase : IDocumentIDLoader
    {
        public abstract IDocumentIDRange GetDocumentIDRange();

        /// <summary>
        /// The returned range keeps min and max exactly as given, with no ordering check.
        /// </summary>
        protected IDocumentIDRange CreateIDRange(long min, long max)
        {
            return new DocumentIDRange(min, max);
        }
    }
}
