using System;
using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkPacketTemplateToOverlayCollection {
        public LinkPacketTemplateToOverlayCollection() { }
        public LinkPacketTemplateToOverlayCollection(object arg1) { }
        public object Where(Delegate arg1) { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public string TableName { get; set; }
    }
}
