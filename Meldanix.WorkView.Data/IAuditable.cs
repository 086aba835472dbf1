/*
 * Pairs an insert call with one that yields log data as string-keyed pairs.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    internal interface IAuditable
    {
        void InsertData();
        IEnumerable<KeyValuePair<string, object>> GetLogData();
    }
}
