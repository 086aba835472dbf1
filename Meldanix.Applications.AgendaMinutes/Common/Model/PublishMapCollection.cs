/*
 * A list of PublishMap rows, made empty, from a sequence of maps, or from an ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class PublishMapCollection : AmModelListBase<PublishMap> {
        public PublishMapCollection() { }
        public PublishMapCollection(IEnumerable<PublishMap> collection) : base(collection) { }
        public PublishMapCollection(ElementList elements) : base(elements) { }
    }
}
