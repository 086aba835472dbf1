using System.Collections.Generic;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>One line of a WorkView doctor results log, with the lines under it.</summary>
    public class WVResultsLogItem {
        public WVResultsLogItem(string text) : this(text, default(WVLogIconType), true) {
        }

        public WVResultsLogItem(string text, WVLogIconType icon) : this(text, icon, true) {
        }

        public WVResultsLogItem(string text, WVLogIconType icon, bool isExpanded) {
            Text = text;
            Icon = icon;
            IsExpanded = isExpanded;
            Children = new List<WVResultsLogItem>();
        }

        public string Text { get; set; }

        public WVLogIconType Icon { get; set; }

        /// <summary>Whether the line is shown with its children open.</summary>
        public bool IsExpanded { get; set; }

        public List<WVResultsLogItem> Children { get; }
    }
}
