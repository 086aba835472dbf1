/*
 * Holds a lock query's result; Items has no initializer, so it stays null until set.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core
{
    public class LockQueryResult
    {
        public List<LockQueryResultItem> Items { get; set; }
    }
}
