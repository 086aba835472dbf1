/*
 * Default factory for status step data access. It builds the data access from either a session or
 * a data source name.
 */
namespace Meldanix.Core.Scanning.Data
{
  internal class StatusStepDataAccessFactory : IStatusStepDataAccessFactory
  {
    #region Public Methods
    public IStatusStepDataAccess Create(Session session)
    {
      return new StatusStepDataAccess(session);
    }

    public IStatusStepDataAccess Create(string dataSourceName)
    {
      return new StatusStepDataAccess(dataSourceName);
    }
    #endregion
  }
}
