using System;

namespace Meldanix.Common.Core.IDOL {
    public class DocumentDisplayColumns {
        public object DisplayColumns { get; set; }
        public object Serializer { get; set; }
    }
}
