/*
 * A string-keyed property bag whose keys compare case-insensitively, with the invariant culture.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class ReportableItem : Dictionary<string, object>
    {
        internal ReportableItem(string name = null) : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }

        public object GetProperty(string name)
        {
            // A missing name throws KeyNotFoundException; check with ContainsProperty first.
            return this[name];
        }

        public bool ContainsProperty(string name)
        {
            return this.ContainsKey(name);
        }
    }
}
