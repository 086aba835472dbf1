using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// The date sources of a relevant date task's document types.
    /// </summary>
    public class ItemTypeXClinicalMetaDataListModel : ModelListBase<ItemTypeXClinicalMetaDataModel>
    {
        public ItemTypeXClinicalMetaDataListModel()
        {
        }

        public ItemTypeXClinicalMetaDataListModel(IEnumerable<ItemTypeXClinicalMetaDataModel> models)
            : base(models)
        {
        }

        public ItemTypeXClinicalMetaDataListModel(ElementList elements)
            : base(elements)
        {
        }
    }
}
