using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Data;
using System.Linq;

using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Counts the routed chart messages in the list that are read or unread, enumerating the list
    /// again for each property read.
    /// </summary>
    public class RouteChartMessageList: DataObjectList<RouteChartMessage>
    {
        public int ReadMessageCount
        {
            get
            {
                // Statuses other than Read and Unread fall into neither count, so ReadMessageCount
                // plus UnreadMessageCount need not equal the list size.
                return this.Where(m => m.Status == ChartMessageStatus.Read).Count();
            }
        }

        public int UnreadMessageCount
        {
            get
            {
                return this.Where(m => m.Status == ChartMessageStatus.Unread).Count();
            }
        }
    }
}
