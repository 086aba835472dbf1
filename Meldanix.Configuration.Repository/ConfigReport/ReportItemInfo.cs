using System;
using System.Collections.Generic;
using DateTime = System.DateTime;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    /// <summary>
    /// Holds an <see cref="IConfigReportItem"/> and it's associated in-hierarchy information.
    /// </summary>
    /// <remarks>
    /// Used internally to track an item's parent, depth and heading number.
    /// </remarks>
    public class ReportItemInfo
    {
        public RepositoryPath Path { get; set; }

        /// <summary>
        /// <see cref="IConfigReportItem"/> being tracked.
        /// </summary>
        public IConfigReportItem Item { get { return Path.TargetRepositoryItem as IConfigReportItem; } }

        /// <summary>
        /// True if <see cref="Item"/> implements <see cref="IIsDisabled"/> and is currently disabled.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                // An item that does not implement IIsDisabled is treated as enabled.
                var isDisabled = Item as IIsDisabled;
                return isDisabled != null && isDisabled.IsDisabled;
            }
        }

        /// <summary>
        /// Item's parent items. This collection is ordered, the last item in the collection is the parent.
        /// </summary>
        public IEnumerable<IConfigReportItem> ParentItems { get; set; }

        /// <summary>
        /// Item's depth. Item has no parent if the depth is 0.
        /// </summary>
        public long Depth { get; set; }

        /// <summary>
        /// Item's heading number.
        /// </summary>
        public IEnumerable<long> HeadingNumber { get; set; }
    }
}
