using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class analysishist {
        public static object Columns { get; set; }
    }
}
