using System;

namespace Meldanix.Common.Core.TaskDialog {
    public class AggregateExecuteProgressInfoSerializer {
        public static object CreateFromElement(object arg1) { throw new NotImplementedException(); }
    }
}
