using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The text fields of a section.</summary>
    public class SectionTextCollection : AmModelListBase<SectionText> {
        public SectionTextCollection() { }

        /// <summary>The section texts of the given rows.</summary>
        public SectionTextCollection(ElementList elements) : base(elements) { }
    }
}
