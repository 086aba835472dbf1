/*
 * Bracket flags for fixed constraints; OpenBracket | CloseBracket = 3, and no member is 0.
 */
using System;

namespace Meldanix.WorkView
{
  [Flags]
  public enum FilterFixedConstraintGroupingFlags
  {
    OpenBracket = 1,
    CloseBracket = 2,
  }
}
