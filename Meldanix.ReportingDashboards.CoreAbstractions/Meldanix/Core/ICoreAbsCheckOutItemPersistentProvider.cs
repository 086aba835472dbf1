/*
 * Try-pattern lookup of a document's persistent checkout by ID. The bool tells whether the out
 * parameter holds a record.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsCheckOutItemPersistentProvider
   {
      bool TryGetCheckOutItem(ISession session, long docID, out ICoreAbsCheckOutItemPersistent standard);
   }
}
