using System.Collections.Generic;
using Meldanix.Common.Core.WorkView.Models;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Strongly-typed contract for FilterBarItemData JS model
    /// </summary>
    internal class FilterBarItemData : DataContractBase
    {
        /// <summary>
        /// Identifier for the filter bar item that the data corresponds to.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// This list is not created in a constructor, so it serializes as null unless it is set.
        /// </summary>
        public List<FilterBarItemModel> FilterBarItems { get; set; }

        /// <summary>
        /// Error message. By default, null.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// The id for the class the returned combo box data is for.
        /// If no data is being returned, this is null.
        /// </summary>
        public string ClassId { get; set; }
    }

    /// <summary>
    /// Named subtype, so that a list of these data items can be serialized as one JSON array.
    /// </summary>
    internal class FilterBarItemDataList : DataContractList<FilterBarItemData>
    {
    }
}
