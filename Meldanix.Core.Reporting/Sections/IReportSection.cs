using System.Xml.Linq;

namespace Meldanix.Core.Reporting.Sections
{
    /// <summary>
    /// Interface for report section.
    /// </summary>
    public interface IReportSection
    {
        string Name { get; set; }
        string Label { get; set; }
        string Type { get; set; }

        /// <summary>
        /// Returns the contents of the report section in XML format.
        /// </summary>
        /// <returns>An XElement containing the report section's contents.</returns>
        XElement GetXml();

        /// <summary>
        /// Returns the contents of the report section in text format.
        /// </summary>
        string GetText();
    }
}
