using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class dgmfailedfile {
        public static object Columns { get; set; }
    }
}
