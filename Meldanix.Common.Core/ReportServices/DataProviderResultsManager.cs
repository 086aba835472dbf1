using System;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.Common.Core.ReportServices {
    public class DataProviderResultsManager {
        /// <summary>
        /// What running a data provider takes: the session, the reporting data source, the query
        /// engine, the data provider, its resolved input values and the row limit.
        /// </summary>
        public class ExecuteResultParams {
            public ISession Session { get; set; }
            public string ReportingDataSource { get; set; }
            public IQueryEngine Engine { get; set; }
            public IDataProvider DataProvider { get; set; }
            public IInputParameter[] QueryParams { get; set; }
            public long RowLimit { get; set; }
        }

        public static object LogDataProviderAccess(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetResult(object arg1) { throw new NotImplementedException(); }
        public static object CopyResultToFile(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object CopyResultToStream(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
