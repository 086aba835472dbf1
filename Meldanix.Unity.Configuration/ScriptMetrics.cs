namespace Meldanix.Unity.Configuration
{
    using System;

    /// <summary>
    /// Represents the metric collection of a certain script.
    /// </summary>
    public class ScriptMetrics
    {
        /// <summary>
        /// The code project being monitored.
        /// </summary>
        private readonly CodeProject _project;

        /// <summary>
        /// The last time the metric was updated.
        /// </summary>
        private readonly Nullable<DateTime> _updateTime;

        /// <summary>
        /// The execution count.
        /// </summary>
        private readonly Int64 _executionCount;

        /// <summary>
        /// The exception count.
        /// </summary>
        private readonly Int64 _exceptionCount;

        /// <summary>
        /// The average execution time.
        /// </summary>
        private readonly TimeSpan _avgExecutionTime;

        /// <summary>
        /// Creates a new instance of the metrics object.  This is intended to
        /// be created within and provided by the <see cref="IUnityConfiguration"/>
        /// interface.
        /// </summary>
        /// <param name="project">The metric owner</param>
        /// <param name="updateTime">The last time the metric was updated.</param>
        /// <param name="executionCount">The execution count.</param>
        /// <param name="exceptionCount">The exception count.</param>
        /// <param name="averageExecutionTime">The average execution time in milliseconds.</param>
        internal ScriptMetrics(CodeProject project, DateTime updateTime, Int64 executionCount, Int64 exceptionCount, Int64 averageExecutionTime)
            : this(project)
        {
            _updateTime = updateTime;
            _executionCount = executionCount;
            _exceptionCount = exceptionCount;
            
            // The stored value is in milliseconds, for example 1500 becomes a TimeSpan of 1.5
            // seconds.
            _avgExecutionTime = TimeSpan.FromMilliseconds(averageExecutionTime);
        }

        /// <summary>
        /// Creates a new empty instance of the metrics object.
        /// </summary>
        /// <param name="project">The metric owner</param>
        internal ScriptMetrics(CodeProject project)
        {
            _project = project;
        }

        /// <summary>
        /// Gets the project for which these metrics are associated.
        /// </summary>
        internal CodeProject Project
        {
            get
            {
                return _project;
            }
        }

        /// <summary>
        /// Gets the last time that the metrics were updated.  This can be <code>null</code>
        /// if no instances have created the script.
        /// </summary>
        public Nullable<DateTime> UpdateTime
        {
            get
            {
                return _updateTime;
            }
        }

        /// <summary>
        /// Gets the total number of times that the script has been executed.
        /// </summary>
        public Int64 ExecutionCount
        {
            get
            {
                return _executionCount;
            }
        }

        /// <summary>
        /// Gets the total number of instances that the script experienced an unexpected
        /// event during execution.
        /// </summary>
        public Int64 ExceptionCount
        {
            get
            {
                return _exceptionCount;
            }
        }

        /// <summary>
        /// Gets the average execution time of the script over its entire lifecycle.
        /// </summary>
        public TimeSpan AverageExecutionTime
        {
            get
            {
                return _avgExecutionTime;
            }
        }
    }
}
