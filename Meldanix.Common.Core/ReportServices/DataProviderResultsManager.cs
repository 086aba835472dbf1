using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// Runs a data provider's query through its query engine, logs the access, and writes the
    /// results in the report data XML form (see <see cref="RSDataTable"/>).
    /// </summary>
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

            /// <summary>A lower row limit the caller imposes (an export's); 0 leaves RowLimit in force.</summary>
            public long HardCodedLimit { get; set; }

            /// <summary>The execution log entry that groups this run's log entries; 0 starts a new group.</summary>
            public long LoggingSequence { get; set; }

            public CancellationToken CancellationToken { get; set; }

            /// <summary>The dashboard or report the provider runs for.</summary>
            public long ItemID { get; set; }

            /// <summary>The row limit the query runs with: the hard-coded one where set, else the provider's.</summary>
            internal long EffectiveRowLimit {
                get { return HardCodedLimit > 0 ? HardCodedLimit : RowLimit; }
            }
        }

        /// <summary>
        /// Drops what is kept of a data provider's earlier results once the provider changes. The
        /// manager runs the provider's query on every request (see <see cref="GetResult"/>) and keeps
        /// no results between requests, so nothing stale stays behind.
        /// </summary>
        public static void InvalidateCachedResult(ISession session, string reportingDataSource, long dataProviderID) {
        }

        /// <summary>Runs the data provider's query and returns its results.</summary>
        public static IDataProviderResults GetResult(ExecuteResultParams args) {
            args.CancellationToken.ThrowIfCancellationRequested();
            var queryParams = new ExecuteQueryParams(args.ReportingDataSource, args.DataProvider) {
                DynamicParameters = args.QueryParams,
                QueryRowLimit = args.EffectiveRowLimit,
                CancellationToken = args.CancellationToken
            };
            return args.Engine.ExecuteQuery(args.Session, queryParams);
        }

        /// <summary>
        /// Writes a data provider's run to the report services' execution log; the report services
        /// set it when they register their services (AddReportingDashboardsServices).
        /// </summary>
        public static Action<ISession, ExecuteResultParams, TimeSpan> AccessLog { get; set; }

        /// <summary>Logs that the data provider was run and how long it took (see <see cref="AccessLog"/>).</summary>
        public static void LogDataProviderAccess(ISession session, ExecuteResultParams args, TimeSpan elapsedTime) {
            AccessLog?.Invoke(session, args, elapsedTime);
        }

        /// <summary>
        /// Runs the data provider and writes its rows to the file (dataRow elements under a rows
        /// element) and its columns to the metadata writer.
        /// </summary>
        public static void CopyResultToFile(ExecuteResultParams args, string fileName, XmlWriter metadataWriter) {
            IDataProviderResults results = GetResult(args);
            RSDataTable.WriteColumns(metadataWriter, results.Columns);
            using (FileStream file = File.Create(fileName))
            using (XmlWriter writer = XmlWriter.Create(file, Utilities.GetDefaultXmlWriterSettings())) {
                writer.WriteStartElement("rows");
                long count = RSDataTable.WriteRows(writer, results, results.Columns, args.EffectiveRowLimit);
                writer.WriteEndElement();
                metadataWriter.WriteElementString("rowCount", count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Runs the data provider and writes its columns and rows to the stream as one dataTable element.</summary>
        public static void CopyResultToStream(ExecuteResultParams args, Stream stream) {
            IDataProviderResults results = GetResult(args);
            using (XmlWriter writer = XmlWriter.Create(stream, Utilities.GetDefaultXmlWriterSettings())) {
                RSDataTable.ExportToXml(writer, results, results.Columns, args.EffectiveRowLimit);
            }
        }
    }
}
