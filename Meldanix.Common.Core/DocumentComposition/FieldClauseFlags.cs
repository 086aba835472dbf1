/*
 * Three bit flags for a field clause, combinable with bitwise OR.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    [Flags]
    public enum FieldClauseFlags {
        MatchDestinationStyle = 0x1,
        AdvancedConditionRoot = 0x2,
        QuotedString = 0x4,
    }
}
