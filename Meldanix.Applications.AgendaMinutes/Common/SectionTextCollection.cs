using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The text fields of a section.</summary>
    public class SectionTextCollection : List<SectionText> {
        public SectionTextCollection() { }

        /// <summary>The section texts of the given rows, each carrying its row as backing element.</summary>
        public SectionTextCollection(ElementList elements) {
            foreach (Element element in elements) {
                SectionText sectionText = new SectionText();
                sectionText.SetBackingElement(element);
                Add(sectionText);
            }
        }
    }
}
