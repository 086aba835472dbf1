/*
 * Creates a new AnswerDataAccess for the given data source name on every call.
 */
using Meldanix.Authentication;

namespace Meldanix.Core.TestsAndSurveys
{
   internal class AnswerDataAccessFactory : IAnswerDataAccessFactory
   {
      public IAnswerDataAccess Create(string dataSource)
      {
         return new AnswerDataAccess(dataSource);
      }
   }
}
