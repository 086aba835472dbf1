using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class SerializationHelper<T> {
        public SerializationHelper(object arg1, object arg2) { }
    }
}
