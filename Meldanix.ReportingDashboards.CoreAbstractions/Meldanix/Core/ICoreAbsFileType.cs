/*
 * A file type as its extension string plus its FileTypes identifier.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsFileType
   {
      string Extension { get; }
      FileTypes FileTypeID { get; }
   }
}
