/*
 * Wraps a list of ProcessingDocumentTypeModel items. It can start empty or from existing models,
 * and each constructor hands its input to ModelListBase.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The document types a scheduler task is processing.
    /// </summary>
    public class ProcessingDocumentTypeListModel : ModelListBase<ProcessingDocumentTypeModel>
    {
        public ProcessingDocumentTypeListModel()
        {
        }

        public ProcessingDocumentTypeListModel(IEnumerable<ProcessingDocumentTypeModel> models)
            : base(models)
        {
        }

        /// <summary>
        /// Built from an element list, as when RelevantDateTaskConfiguration reads its
        /// DocumentTypes.
        /// </summary>
        public ProcessingDocumentTypeListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
