/*
 * Fixed sets of permitted granularity values, one for message batches and one for query batches,
 * for membership checks.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ERS
{
  public static class ConfigUtil
  {
    public static readonly HashSet<int> ValidMessageGranularities =new HashSet<int> { 25, 50, 100, 150, 200, 250 };

    public static readonly HashSet<int> ValidQueryGranularities = new HashSet<int> { 10, 25, 50 };
  }
}
