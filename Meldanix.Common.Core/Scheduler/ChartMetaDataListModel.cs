using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The chart metadata fields of the assigning authority initializer task.
    /// </summary>
    public class ChartMetaDataListModel : ModelListBase<ChartMetaDataModel>
    {
        public ChartMetaDataListModel()
        {
        }

        public ChartMetaDataListModel(IEnumerable<ChartMetaDataModel> models)
            : base(models)
        {
        }

        public ChartMetaDataListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
