using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The steps of a relevant date job: the date sources it tries, in order.
    /// </summary>
    public class RelevantDateJobStepListModel : ModelListBase<RelevantDateJobStepModel>
    {
        public RelevantDateJobStepListModel()
        {
        }

        public RelevantDateJobStepListModel(IEnumerable<RelevantDateJobStepModel> models)
            : base(models)
        {
        }

        public RelevantDateJobStepListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
