/*
 * Default factory that creates a StatusEvaluatorDataAccess per session and serves as the
 * registry's fallback.
 */
namespace Meldanix.Core.Scanning.Data
{
  internal class StatusEvaluatorDataAccessFactory: IStatusEvaluatorDataAccessFactory
  {
    #region Public Methods
    public IStatusEvaluatorDataAccess Create(Session session)
    {
      return new StatusEvaluatorDataAccess(session);
    }
    #endregion
  }
}
