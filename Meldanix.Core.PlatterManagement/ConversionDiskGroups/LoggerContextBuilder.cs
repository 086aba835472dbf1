/*
 * Collects named fields into a dictionary used as logging context.
 */
using System.Collections.Generic;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class LoggerContextBuilder
    {
        private Dictionary<string, object> _context = new Dictionary<string, object>();

        internal LoggerContextBuilder()
        {
        }

        internal void AddField(string name, object value)
        {
            // Dictionary.Add throws ArgumentException when the same name is added twice.
            _context.Add(name, value);
        }

        internal Dictionary<string, object> Build()
        {
            // Returns the live dictionary rather than a copy, so fields added afterwards appear in
            // it.
            return _context;
        }
    }
}
