using System;
using System.Collections.Generic;

namespace Meldanix.Core.ERS.Messaging
{
  public static class ERSUtil
  {
    /// <summary>
    /// Will split an enumerable stream of items by granularity interval. Items that exist beyond the segregation of the last
    /// interval will be added to a partial collection as a lesser granular segment.
    /// </summary>
    /// <param name="e">The enumerable sequence of items that needs to be split</param>
    /// <param name="granularity">The size of aggregation intervals (IE If you wanted batches in sizes of 50, you'd use 50)</param>
    /// <returns></returns>
    public static IEnumerable<List<T>> Split<T>(this IEnumerable<T> e, int granularity)
    {
      if (e == null)
      {
        // Argument checks run only on first enumeration, since this is an iterator method.
        throw new ArgumentNullException("Cannot split a null sequence of items");
      }

      if (granularity < 1)
      {
        throw new ArgumentOutOfRangeException("The specified granularity must be atleast 1");
      }

      int count = granularity;
      List<T> toReturn = new List<T>(granularity);

      foreach (T item in e)
      {
        toReturn.Add(item);
        if (--count == 0)
        {
          yield return toReturn;
          count = granularity; //restart segment
          toReturn = new List<T>(granularity);
        }
      }

      // count equals granularity when the last list is empty, so no empty list is returned.
      if (count < granularity && count > 0)
      {
        yield return toReturn;
      }
    }    
  }  
}
