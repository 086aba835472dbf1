namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   /// <summary>
   /// Interface for invoking the keyword query interface
   /// </summary>
   public interface ICoreAbsKeywordQueryProvider
   {
      /// <summary>
      /// Creates a keyword query object of type <see cref="ICoreAbsKeywordQuery"/>
      /// </summary>
      /// <returns>A keyword query object of type <see cref="ICoreAbsKeywordQuery"/></returns>
      ICoreAbsKeywordQuery CreateKeywordQuery(ISession session);
   }
}
