/*
 * Lists the file types for a data source, given the data source name.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsFileTypeProvider
    {
        ICoreObjectList<ICoreAbsFileType> GetFileTypesForSystem(string datasource);
    }
}
