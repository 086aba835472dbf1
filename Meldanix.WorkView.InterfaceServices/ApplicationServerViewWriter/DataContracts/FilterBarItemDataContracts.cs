using System.Collections.Generic;
using Meldanix.Common.Core.WorkView.Models;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
    /// <summary>
    /// Object to encapsulate data returned for json serialization related to a filter bar item.
    /// </summary>
    internal class FilterBarItemData : DataContractBase
    {
        #region Properties

        /// <summary>
        /// Error is set instead of FilterBarItems when loading fails.
        /// </summary>
        public string Id { get; set; }
        public List<FilterBarItemModel> FilterBarItems { get; set; }
        public string Error { get; set; }
        public string ClassId { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Container for list of FilterBarDataContract
    /// </summary>
    internal class FilterBarItemDataList : DataContractList<FilterBarItemData>
    {
    }
}
