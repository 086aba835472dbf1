using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A dictionary keyed by strings compared without regard to case (table names).
    /// </summary>
    public class StringDictionaryCI<T> : Dictionary<string, T> {
        public StringDictionaryCI() : base(StringComparer.OrdinalIgnoreCase) {
        }
    }
}
