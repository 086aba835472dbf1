/*
 * A list of MediaType rows, made empty, from a sequence of media types, or from an ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MediaTypeCollection : AmModelListBase<MediaType> {
        public MediaTypeCollection() { }
        public MediaTypeCollection(IEnumerable<MediaType> collection) : base(collection) { }
        public MediaTypeCollection(ElementList elements) : base(elements) { }
    }
}
