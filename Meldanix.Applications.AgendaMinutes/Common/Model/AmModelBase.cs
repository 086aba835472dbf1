using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AmModelBase {
        public string TableName { get; set; }
        public object BackingElement { get; set; }
        public bool IsNew { get; set; }
    }
}
