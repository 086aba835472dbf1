/*
 * Resolves an IDocument from its ID within a session.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsDocumentProvider
   {
      IDocument FromID(ISession session, long id);
   }
}
