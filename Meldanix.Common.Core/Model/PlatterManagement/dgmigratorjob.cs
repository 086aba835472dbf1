using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class dgmigratorjob {
        public static object Columns { get; set; }
    }
}
