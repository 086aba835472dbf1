using System.Xml.Linq;

namespace Meldanix.Core.Reporting.SectionElements
{
    /// <summary>
    /// Interface for a diagnostic console report element.
    /// </summary>
    public interface ISectionElement
    {
        // required fields
        string Name { get; set; }

        /// <summary>
        /// Specifies the name to use for the Xml node that represents this element.
        /// </summary>
        string NodeName { get; }

        // methods
        /// <summary>
        /// Returns the element as an XElement to add to a report.
        /// </summary>
        /// <returns>The element as an XElement to add to a report.</returns>
        XElement GetXml();

        /// <summary>
        /// Returns the element as text to add to a report.
        /// </summary>
        /// <returns>The element as text to add to a report.</returns>
        string GetText();
    }
}
