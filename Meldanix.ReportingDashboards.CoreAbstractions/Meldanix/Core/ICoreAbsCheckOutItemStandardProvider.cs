/*
 * Try-pattern lookup of a document's standard checkout by ID. The bool tells whether the out
 * parameter holds a record.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsCheckOutItemStandardProvider
   {
      bool TryGetCheckOutItem(ISession session, long docID, out ICoreAbsCheckOutItemStandard standard);
   }
}
