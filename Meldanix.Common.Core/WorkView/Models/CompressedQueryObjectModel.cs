using System;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A result row for the compressed JSON and load-file serializers.
    /// </summary>
    public class CompressedQueryObjectModel : FilterObjectModelBase {
    }
}
