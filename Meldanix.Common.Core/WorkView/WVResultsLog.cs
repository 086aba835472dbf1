using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView {
    public class WVResultsLog {
        /// <summary>The top lines of the log.</summary>
        public List<WVResultsLogItem> Items { get; } = new List<WVResultsLogItem>();

        /// <summary>
        /// Rebuilds a log from the element the server returns it in: an "Items" list of line elements,
        /// each with Text, Icon, IsExpanded and its own "Children" list. A null element gives an empty log.
        /// </summary>
        public static WVResultsLog FromElement(Element element) {
            var log = new WVResultsLog();
            if (element != null) {
                readItems(element.GetRequestProperty("Items", (ElementList)null), log.Items);
            }
            return log;
        }

        private static void readItems(ElementList list, List<WVResultsLogItem> items) {
            if (list == null) {
                return;
            }
            foreach (Element itemElement in list) {
                var item = new WVResultsLogItem(
                    itemElement.GetRequestProperty("Text", string.Empty),
                    (WVLogIconType)itemElement.GetRequestProperty("Icon", 0L),
                    itemElement.GetRequestProperty("IsExpanded", true));
                readItems(itemElement.GetRequestProperty("Children", (ElementList)null), item.Children);
                items.Add(item);
            }
        }
    }
}
