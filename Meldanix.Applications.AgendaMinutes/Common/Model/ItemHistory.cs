/*
 * History entry for amitemhistory; its three strings live on the model, not in the backing
 * element.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class ItemHistory : AmModelBase {
        public override string TableName {
            get { return "amitemhistory"; }
        }

        public string Description { get; set; }
        public string EntityFieldName { get; set; }
        public string EntityTypeName { get; set; }
    }
}
