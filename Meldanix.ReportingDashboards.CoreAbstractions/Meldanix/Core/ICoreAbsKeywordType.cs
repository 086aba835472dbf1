/*
 * Creates a new keyword of the given keyword type within a session.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsKeywordType
   {
      #region Methods
      global::Meldanix.Keywords.IKeyword CreateKeyword(global::Meldanix.Keywords.IKeywordType keywordTypeIn, ISession session);
      #endregion Methods
   }
}
