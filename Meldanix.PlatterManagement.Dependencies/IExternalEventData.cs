/*
 * Returns mappings from a (long, string, long) tuple key to a list of numbers; the second form
 * covers third-party ECM.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IExternalEventData
    {
        IEnumerable<KeyValuePair<Tuple<long, string, long>, List<long>>> LegacyGetUrlXDocTypesMappings();

        IEnumerable<KeyValuePair<Tuple<long, string, long>, List<long>>> LegacyGetUrlXDocTypesMappingsForThirdPartyECM();
    }
}
