namespace Meldanix.Logging.Routing
{
	/// <summary>
	/// Contains a list of strings used as reserved keys and values within a
	/// route definition.
	/// </summary>
	public static class ReservedKeys
	{
		/// <summary>
		/// The minimum logging severity level used in a route comparison.
		/// </summary>
		public const string MINIMUM_LEVEL = "minimum-level";

		/// <summary>
		/// The maximum logging severity level used in a route comparison.
		/// </summary>
		public const string MAXIMUM_LEVEL = "maximum-level";

		/// <summary>
		/// The collection of log profiles to include within the target.
		/// </summary>
		public const string INCLUDE_PROFILES = "include-profiles";

		/// <summary>
		/// The collection of log profiles to exclude from the target.
		/// </summary>
		public const string EXCLUDE_PROFILES = "exclude-profiles";

        /// <summary>
        /// Keep IP Adressses in logged messages rather then obscuring them
        /// via the PII Obscuration
        /// </summary>
        public const string DISABLE_IP_ADDRESS_MASKING = "DisableIPAddressMasking";

		/// <summary>
		/// Console
		/// </summary>
		public const string CONSOLE = "Console";

		/// <summary>
		/// Http
		/// </summary>
		public const string HTTP = "Http";

		/// <summary>
		/// Durable Http
		/// </summary>
		public const string DURABLE_HTTP = "DurableHttp";

		/// <summary>
		/// The path to buffer logs. Supports date formatting
		/// </summary>
		public const string DURABLE_HTTP_BUFFER_PATH_FORMAT = "DurableBufferPath";

		/// <summary>
		/// The log roll interval
		/// </summary>
		public const string DURABLE_HTTP_BUFFER_PATH_ROLLING_INTERVAL = "DurableBufferRollingInterval";
		/// <summary>
		/// File
		/// </summary>
		public const string FILE = "File";

        /// <summary>
        /// File roll interval
        /// </summary>
        public const string FILE_ROLL_INTERVAL = "FileRollInterval";

        /// <summary>
        /// File roll on size
        /// </summary>
        public const string FILE_ROLL_ON_SIZE = "FileRollOnSize";

        /// <summary>
        /// File count limit
        /// </summary>
        public const string FILE_COUNT_LIMIT = "FileCountLimit";

        /// <summary>
        /// File byte limit
        /// </summary>
        public const string FILE_BYTE_LIMIT = "FileByteLimit";

        /// <summary>
        /// MeldanixLog
        /// </summary>
        public const string MELDANIX_LOG = "MeldanixLog";
		/// <summary>
		/// EventLog
		/// </summary>
		public const string EVENT_LOG = "EventLog";

		/// <summary>
		/// The format of the output message.
		/// </summary>
		public const string OUTPUT_FORMAT = "OutputFormat";

        /// <summary>
        /// Text output format
        /// </summary>
        public const string FORMAT_TEXT = "Text";

        /// <summary>
        /// JSON output format
        /// </summary>
        public const string FORMAT_JSON = "JSON";

		/// <summary>
		/// Minimal output format (JSON without Exceptions and timestamps)
		/// </summary>
		public const string FORMAT_MINIMAL = "Minimal";

        /// <summary>
        /// Splunk
        /// </summary>
        public const string SPLUNK = "Splunk";

        /// <summary>
        /// The splunk token.
        /// </summary>
        public const string SPLUNK_TOKEN = "SplunkToken";

        /// <summary>
        /// The splunk host.
        /// </summary>
        public const string SPLUNK_HOST = "SplunkHost";

        /// <summary>
        /// The splunk source type.
        /// </summary>
        public const string SPLUNK_SOURCE_TYPE = "SplunkSourceType";

        /// <summary>
        /// Splunk index
        /// </summary>
        public const string SPLUNK_INDEX = "SplunkIndex";

        /// <summary>
        /// Splunk source
        /// </summary>
        public const string SPLUNK_SOURCE = "SplunkSource";

        /// <summary>
        /// Allow unknown keys.
        /// </summary>
        public const string ALLOW_UNKNOWN_KEYS = "AllowUnknownKeys";

		/// <summary>
		/// The application configuration key for the truncate log values.
		/// </summary>
		public const string TRUNCATE_LOG_VALUES_KEY = "Meldanix.Logging:TruncateLogValues";

		/// <summary>
		/// The application configuration key for the default profile.
		/// </summary>
		public const string DEFAULT_PROFILE_KEY = "Meldanix.Logging:DefaultProfile";

		/// <summary>
		/// The application configuration key for the <see cref="Meldanix.Logging"/> routing.
		/// </summary>
		public const string LOGGING_ROUTE_KEY = "Meldanix.Logging:Routes";

		/// <summary>
		/// The application configuration key for the <see cref="Meldanix.Logging"/> Audit routing.
		/// </summary>
		public const string AUDIT_ROUTE_KEY = "Meldanix.Logging:AuditRoutes";

        /// <summary>
        /// Disable Http Form Encoding size limit
        /// </summary>
        public const string NO_HTTP_SIZE_LIMIT = "NoHttpSizeLimit";

        /// <summary>
        /// Use JSON Form Encoding rather then embedding into url
        /// </summary>
        public const string COMPACT_HTTP_FORMAT = "CompactHttpFormat";
    }
}
