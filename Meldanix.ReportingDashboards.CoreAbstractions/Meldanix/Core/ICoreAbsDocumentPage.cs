/*
 * Location data for a stored page: display type, relative path, disk group ID and logical platter
 * ID.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsDocumentPage
      {
        DisplayType DisplayTypeID { get; }
        string RelativePath { get; }
        long DiskgroupID { get; }
        long LogicalPlatterID { get; }
   }
}
