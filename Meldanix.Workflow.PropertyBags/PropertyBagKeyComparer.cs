using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags
{
    /// <summary>
    /// Compares property bag keys; keys match whatever their case.
    /// </summary>
    public static class PropertyBagKeyComparer
    {
        public static readonly IEqualityComparer<string> Comparer = StringComparer.OrdinalIgnoreCase;
    }
}
