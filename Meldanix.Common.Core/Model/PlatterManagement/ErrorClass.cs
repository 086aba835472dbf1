using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ErrorClass {
        public bool HasValue { get; set; }
        public object Value { get; set; }
    }
}
