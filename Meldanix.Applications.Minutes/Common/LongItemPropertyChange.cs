/*
 * Pairs the ID of an object with a new long value for one of its properties.
 */
using System;

namespace Meldanix.Applications.Minutes.Common {
    public class LongItemPropertyChange {
        public long PropertyOwnerId { get; set; }
        public long NewPropertyValue { get; set; }
    }
}
