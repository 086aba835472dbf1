using System;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A filter's results for the JSON and Excel serializers: the filter and class it ran on, its
    /// display columns and one object model per row, and the page it holds.
    /// </summary>
    public class FilterModel : FilterModelBase {
        public long FilterID { get; set; }
        public string FilterName { get; set; }
        public long ClassID { get; set; }
        public string ClassName { get; set; }
        public string DisplayName { get; set; }
        public bool AllowCreate { get; set; }
        public bool IsExternal { get; set; }
        public bool IsAbstract { get; set; }
        public bool ExtendableOnCreate { get; set; }
        public FilterColumnModelList DisplayColumnModels { get; set; }
        public FilterObjectModelBase.FilterObjectModelBaseList ObjectModelList { get; set; }
        public SerializerType Type { get; set; }
        public long PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
}
