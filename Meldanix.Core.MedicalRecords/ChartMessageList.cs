/*
 * Typed list of chart messages that works out read and unread counts and a time-filtered sublist
 * from its current contents. Each property and method recounts or rebuilds from the list on every
 * call, so nothing is cached.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartMessageList : DataObjectList<ChartMessage>
    {
        public int ReadMessageCount
        {
            get
            {
                // External messages are left out of both read and unread counts.
                return (from message in this
                        where message.Status == ChartMessageStatus.Read && !message.IsExternal
                        select message).Count();
            }
        }

        public int UnreadMessageCount
        {
            get
            {
                // Messages with any other status, such as Replied, fall in neither count. The read
                // and unread counts therefore need not add up to the list size.
                return (from message in this
                        where message.Status == ChartMessageStatus.Unread && !message.IsExternal
                        select message).Count();
            }
        }

        /// <summary>
        /// Strictly later than the given time; a message sent at exactly that time is left out.
        /// </summary>
        public ChartMessageList FindMessagesSentLaterThan(DateTime time)
        {
            ChartMessageList results = new ChartMessageList();

            results.AddRange
                (from chartMessage in this
                 where chartMessage.DateSent > time
                 select chartMessage);

            // Returns an empty list rather than null when no message qualifies.
            return results;
        }
    }
}
