using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The jobs of a relevant date task, one for each document type it processes.
    /// </summary>
    public class RelevantDateJobListModel : ModelListBase<RelevantDateJobModel>
    {
        public RelevantDateJobListModel()
        {
        }

        public RelevantDateJobListModel(IEnumerable<RelevantDateJobModel> models)
            : base(models)
        {
        }

        public RelevantDateJobListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
