using Meldanix.Common.Core.ReportServices;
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

        /// <summary>
        /// Logs a data provider's run: one data-retrieved entry (the provider and how long it took)
        /// in the run's log group, and one entry per input value used. This is the results manager's
        /// access log.
        /// </summary>
        internal static void LogAccess(ISession session, DataProviderResultsManager.ExecuteResultParams args, System.TimeSpan elapsedTime)
        {
            long sequence = Audit.ExecutionLogEntry.Log(session, new Audit.RetrievedDataLogArgs(
                string.Format("{0} [#{1}]", args.DataProvider.Name, args.DataProvider.ID),
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ms", (long)elapsedTime.TotalMilliseconds))
            {
                ItemID = args.ItemID,
                DataProviderID = args.DataProvider.ID,
                Sequence = args.LoggingSequence
            });

            foreach (var parameter in args.QueryParams ?? new Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter[0])
            {
                Audit.ExecutionLogEntry.Log(session, new Audit.InputParameterLogArgs(args.DataProvider.ID, parameter.ID, System.Convert.ToString(parameter.Value))
                {
                    ItemID = args.ItemID,
                    Sequence = args.LoggingSequence != 0 ? args.LoggingSequence : sequence
                });
            }
        }
    }
}
