using System;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A result row for the JSON and Excel serializers.
    /// </summary>
    public class FilterObjectModel : FilterObjectModelBase {
    }
}
