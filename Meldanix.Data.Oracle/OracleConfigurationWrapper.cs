namespace Meldanix.Data.Oracle
{
    using global::Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// Wraps <see cref="OracleConfiguration"/> to allow for utilizing tracing mocks.
    /// </summary>
    internal class OracleConfigurationWrapper
    {
        public string TraceFileLocation { get; set; }
        public int? TraceLevel { get; set; }
        public int? TraceOption { get; set; }
        public int? TraceFileMaxSize { get; set; }

        /// <summary>
        /// Sets <see cref="OracleConfiguration"/> TraceFileLocation.
        /// </summary>
        /// <param name="fileLocation">The tracing file location.</param>
        public virtual void SetTraceFileLocation(string fileLocation)
        {
            OracleConfiguration.TraceFileLocation = fileLocation;
        }

        /// <summary>
        /// Sets <see cref="OracleConfiguration"/> TraceLevel.
        /// </summary>
        /// <param name="traceLevel">The level of tracing to use.</param>
        public virtual void SetTraceLevel(int traceLevel)
        {
            OracleConfiguration.TraceLevel = traceLevel;
        }

        /// <summary>
        /// Sets <see cref="OracleConfiguration"/> TraceOption.
        /// </summary>
        /// <param name="traceOption">The option to use for tracing.</param>
        public virtual void SetTraceOption(int traceOption)
        {
            OracleConfiguration.TraceOption = traceOption;
        }

        /// <summary>
        /// Sets <see cref="OracleConfiguration"/> TraceFileMaxSize.
        /// </summary>
        /// <param name="maxFileSize">The max file size (in bytes) to use for creating tracing information.</param>
        public virtual void SetTraceFileMaxSize(int maxFileSize)
        {
            OracleConfiguration.TraceFileMaxSize = maxFileSize;
        }

        /// <summary>
        /// Nothing is applied unless a trace file location was parsed, so a file without one leaves
        /// all tracing settings untouched. With a location, TraceLevel defaults to 7 and
        /// TraceOption to 1; the max size is set only when given.
        /// </summary>
        internal void MapToConfiguration()
        {
            if (TraceFileLocation != null)
            {
                SetTraceFileLocation(TraceFileLocation);
                if (TraceLevel != null)
                    SetTraceLevel(TraceLevel.Value);
                else
                {
                    int defaultTraceLevel = 7;
                    SetTraceLevel(defaultTraceLevel);
                }
                if (TraceOption != null)
                    SetTraceOption(TraceOption.Value);
                else
                {
                    int defaultTraceOption = 1;
                    SetTraceOption(defaultTraceOption);
                }
                if (TraceFileMaxSize != null)
                    SetTraceFileMaxSize(TraceFileMaxSize.Value);
            }
        }
    }
}
