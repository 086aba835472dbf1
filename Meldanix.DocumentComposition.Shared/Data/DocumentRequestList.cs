using Meldanix.Public.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents a list of DocumentRequestData.
    /// </summary>
    public class DocumentRequestList : System.Collections.Generic.List<DocumentRequestData>
    {
        /// <summary>
        /// Makes a DocumentRequestList from an element List.
        /// </summary>
        /// <param name="el">Element containing list elements.</param>
        /// <returns>A new DocumentRequestList from the Element.</returns>
        public static DocumentRequestList FromElementList(ElementList el)
        {
            DocumentRequestList l = new DocumentRequestList();
            // Elements map one to one, in the same order. An element that is missing a key gives
            // zero or false for that field.
            foreach (Element e in el)
            {
                l.Add(DocumentRequestData.FromElement(e));
            }

            return l;
        }
        /// <summary>
        /// Makes an ElementList from the current list.
        /// </summary>
        /// <returns>Returns an ElementList representation of this list.</returns>
        public ElementList ToElementList()
        {
            // The list name matches the element name that each DocumentRequestData.ToElement
            // produces.
            ElementList el = new ElementList("DocumentRequest");

            foreach (DocumentRequestData d in this)
            {
                el.Add(d.ToElement());
            }

            return el;
        }
    }
}
