/*
 * Writes profiling entries either as a Begin/End pair or as a single Write. Each call takes a
 * message, key-value extras and format arguments, and returns a bool.
 */
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3ProfileWriter
    {
        bool Begin(
            string message,
            IEnumerable<KeyValuePair<string, object>> extras,
            params object[] args);

        bool End(
            string message,
            IEnumerable<KeyValuePair<string, object>> extras,
            params object[] args);

        bool Write(
            string message,
            IEnumerable<KeyValuePair<string, object>> extras,
            params object[] args);
    }
}
