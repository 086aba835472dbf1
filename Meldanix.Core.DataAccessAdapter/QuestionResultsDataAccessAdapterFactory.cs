/*
 * Creates IQuestionResultsDataAccess adapters. The one-argument Create builds a
 * QuestionResultsContext for the data source and passes it to the overload, which accepts any
 * context and builds the adapter with it.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;
namespace Meldanix.Core.DataAccessAdapter
{
  public class QuestionResultsDataAccessAdapterFactory : IQuestionResultsDataAccessFactory
  {
    #region IQuestionResultsDataAccessFactory Members

    public IQuestionResultsDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, QuestionResultsContext.Create(dataSourceName));
    }

    public IQuestionResultsDataAccess Create(string dataSourceName, IQuestionResultsContext context)
    {
      return new QuestionResultsDataAccessAdapter(dataSourceName, context);
    }

    #endregion
  }
}
