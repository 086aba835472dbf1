using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.TaskDialog {
    /// <summary>
    /// Reads the progress of an aggregate execution from the element the server reports it in;
    /// the element carries the <see cref="AggregateExecuteProgressInfo"/> properties under their own names.
    /// </summary>
    public class AggregateExecuteProgressInfoSerializer {
        public static AggregateExecuteProgressInfo CreateFromElement(Element element) {
            var info = new AggregateExecuteProgressInfo();
            if (element != null) {
                info.CurrentItem = element.GetRequestProperty("CurrentItem", 0L);
                info.Total = element.GetRequestProperty("Total", 0L);
            }
            return info;
        }
    }
}
