/*
 * Describes one data item by measure and dimension flags, identifier and data member. Only the
 * hidden-dimension flag and the data member are settable.
 */
namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface IDataItemXmlElement
    {
        bool IsMeasure { get; }

        bool IsDimension { get; }

        bool IsHiddenDimension { get;  set; }

        string DataMember { get; set; }

        string UniqueID { get; }

    }

}
