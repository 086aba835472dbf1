/*
 * A persistent checkout record. It exposes only the ID of the user holding it.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsCheckOutItemPersistent
   {
        long UserID { get; }
   }
}
