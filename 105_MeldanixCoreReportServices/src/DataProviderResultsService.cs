using Meldanix.ReportingDashboards.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// IDataProviderResultsService implementation for Core.
    /// </summary>
    internal class DataProviderResultsService
        : IDataProviderResultsService
    {
        /// <inheritdoc />
        public IDataProviderResults GetResult(object args)
        {
            // The argument is cast straight to ExecuteResultParams, so passing any other type
            // throws InvalidCastException rather than returning a result.
            return DataProviderResultsManager.GetResult((DataProviderResultsManager.ExecuteResultParams)args);
        }

        /// <inheritdoc />
        public void LogDataProviderAccess(ISession session, object execParams, System.TimeSpan elapsedTime)
        {
            // Same cast rule as GetResult: execParams must be the ExecuteResultParams instance
            // used for the execution being logged.
            var castedexecParams = (DataProviderResultsManager.ExecuteResultParams)execParams;
            DataProviderResultsManager.LogDataProviderAccess(session, castedexecParams, elapsedTime);
        }
    }
}
