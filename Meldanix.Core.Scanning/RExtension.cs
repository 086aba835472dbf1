/*
 * Lazily re-yields a sequence in its original order, while pulling up to aheadCount items from the
 * source ahead of what the consumer has taken.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Scanning
{
  internal static class RExtension
  {
    public static IEnumerable<T> ReadAhead<T>(this IEnumerable<T> source, int aheadCount)//extension method for IEnumerable types
    {
      Queue<T> pending = new Queue<T>();
      foreach (var item in source)
      {
        pending.Enqueue(item);
        // With aheadCount 2 and source A, B, C, D, A is yielded after C is read and B after D. The
        // final loop then drains C and D. A count of 0 or less yields each item as soon as it is
        // read.
        while (pending.Count > aheadCount)
          yield return pending.Dequeue();
      }
      while (pending.Count > 0)
        yield return pending.Dequeue();
    }
  }
}
