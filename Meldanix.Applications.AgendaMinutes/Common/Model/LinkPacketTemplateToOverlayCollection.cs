/*
 * A list of LinkPacketTemplateToOverlay links, made empty, from a sequence or from an ElementList,
 * that also reports the link table its rows are saved in.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class LinkPacketTemplateToOverlayCollection : AmModelListBase<LinkPacketTemplateToOverlay> {
        public LinkPacketTemplateToOverlayCollection() { }
        public LinkPacketTemplateToOverlayCollection(IEnumerable<LinkPacketTemplateToOverlay> collection) : base(collection) { }
        public LinkPacketTemplateToOverlayCollection(ElementList elements) : base(elements) { }

        /// <summary>The link table the collection's rows are saved in.</summary>
        public string TableName {
            // Reads the name from a new link instead of repeating the string, so the table name is
            // defined only in LinkPacketTemplateToOverlay.
            get { return new LinkPacketTemplateToOverlay().TableName; }
        }
    }
}
