/*
 * Connectors for fixed constraints; And is 0, so HasFlag(And) always returns true.
 */
using System;

namespace Meldanix.WorkView
{
  [Flags]
  public enum FilterFixedConstraintConnectorFlags
  {
    And = 0,
    Or = 1,
  }
}
