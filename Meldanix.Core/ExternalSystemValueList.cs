/*
 * A list of ExternalSystemValue items that can be searched by mapped name.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
  /// <summary>
  /// A List of External System Values.
  /// </summary>
  public class ExternalSystemValueList : DataObjectList<ExternalSystemValue>
  {

    public ExternalSystemValue FindMappedValue(string mappedName)
    {
      foreach (ExternalSystemValue esv in this)
      {
        // Invariant-culture, case-insensitive match; the first hit in list order wins, so a later
        // duplicate is never returned.
        if (string.Compare(esv.MappedName, mappedName, System.StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return esv;
        }
      }
      return null;
    }
  }
}
