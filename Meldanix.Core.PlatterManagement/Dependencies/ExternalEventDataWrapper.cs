/*
 * Reads the legacy URL-to-document-type mappings for one data source and re-emits them with the
 * key's third item, a server mode, converted to long. Both methods open a new DatabaseContext and
 * run through yield. The query therefore runs when enumeration starts, not at the call, and again
 * on each enumeration.
 */
using Meldanix.Core.ERS;
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the core ExternalEventData class
  /// </summary>
  class ExternalEventDataWrapper : IExternalEventData
  {
    private string _dataSourceName;

    public ExternalEventDataWrapper(string dataSourceName)
    {
      _dataSourceName = dataSourceName;
    }

    public IEnumerable<KeyValuePair<Tuple<long, string, long>, List<long>>> LegacyGetUrlXDocTypesMappings()
    {
      // Each call opens its own DatabaseContext from the stored data source name.
      var result = ExternalListener.ExternalEventUtility.LegacyGetUrlXDocTypesMappings(new Meldanix.Data.DatabaseContext(_dataSourceName));
      foreach (var match in result)
      {
        // Only the key's third item changes, from ERSServerMode to long; the value list is passed
        // through as it is.
        yield return new KeyValuePair<Tuple<long, string, long>, List<long>>(
          new Tuple<long, string, long>(match.Key.Item1, match.Key.Item2, (long)match.Key.Item3), match.Value);
      }
    }

    public IEnumerable<KeyValuePair<Tuple<long, string, long>, List<long>>> LegacyGetUrlXDocTypesMappingsForThirdPartyECM()
    {
      var result = ExternalListener.ExternalEventUtility.LegacyGetUrlXDocTypesMappings(new Meldanix.Data.DatabaseContext(_dataSourceName));
      foreach (var match in result)
      {
        // Keeps only entries whose server mode is Standard; every other mode is skipped.
        if (match.Key.Item3 != ERSServerMode.Standard)
        {
          continue;
        }
        yield return new KeyValuePair<Tuple<long, string, long>, List<long>>(
          new Tuple<long, string, long>(match.Key.Item1, match.Key.Item2, (long)match.Key.Item3), match.Value);
      }
    }
  }
}
