/*
 * List of compile options, built empty, from given options, or one per element-list row, each row
 * becoming that option's backing element.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class CompileOptionCollection : AmModelListBase<CompileOption> {
        public CompileOptionCollection() { }
        public CompileOptionCollection(IEnumerable<CompileOption> collection) : base(collection) { }
        public CompileOptionCollection(ElementList elements) : base(elements) { }
    }
}
