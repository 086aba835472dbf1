using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class EventLog : AmModelBase {
        public override string TableName {
            get { return "ameventlog"; }
        }

        /// <summary>
        /// The event's description as stored (etdescription): a string key the entity localizes.
        /// </summary>
        public string Description {
            get { return Convert.ToString(BackingElement["etdescription"]); }
        }
    }
}
