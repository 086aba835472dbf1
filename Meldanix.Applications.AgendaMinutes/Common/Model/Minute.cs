/*
 * A minute of the amaieventorder table. Its text, date and ids are plain properties, not values
 * kept in the backing element.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class Minute : AmModelBase {
        public override string TableName {
            get { return "amaieventorder"; }
        }

        public long AgendaItemID { get; set; }
        public long SectionID { get; set; }
        public long AgendaItemEventOrderID { get; set; }
        public string MinuteText { get; set; }
        public DateTime Date { get; set; }
    }
}
