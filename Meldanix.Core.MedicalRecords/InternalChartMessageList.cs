/*
 * Counts the messages in a list of internal chart messages by their read status. Each count walks
 * the whole list again on every access.
 */
using System;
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
using System.Linq;

using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class InternalChartMessageList : DataObjectList<InternalChartMessage>
    {
        #region Properties
        public int ReadMessageCount
        {
            get
            {
                // A message whose Status is neither Read nor Unread is counted here and by
                // UnreadMessageCount in neither, so the two counts can add up to less than the
                // list size.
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
        #endregion
    }
}
