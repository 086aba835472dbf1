/*
 * A standard checkout record. It exposes only the ID of the user holding it.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsCheckOutItemStandard
   {
        long UserID { get; }
   }
}
