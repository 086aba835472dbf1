/*
 * A list model of attachment jobs whose three constructors pass straight to ModelListBase: empty,
 * from job models, or from an element list a client sent.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The attachment jobs of a bulk document attachment task.
    /// </summary>
    public class DocumentAttachmentTaskJobListModel : ModelListBase<DocumentAttachmentTaskJobModel>
    {
        public DocumentAttachmentTaskJobListModel()
        {
        }

        public DocumentAttachmentTaskJobListModel(IEnumerable<DocumentAttachmentTaskJobModel> models)
            : base(models)
        {
        }

        public DocumentAttachmentTaskJobListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
