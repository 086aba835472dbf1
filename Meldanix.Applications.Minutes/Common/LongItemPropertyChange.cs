using System;

namespace Meldanix.Applications.Minutes.Common {
    public class LongItemPropertyChange {
        public long PropertyOwnerId { get; set; }
        public object NewPropertyValue { get; set; }
    }
}
