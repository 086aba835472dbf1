using System.Diagnostics.Contracts;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum for identifying the severity level of words/strings.
    /// </summary>
    public enum ResultSeverity
    {
        /// <summary>
        /// No severity result.
        /// </summary>
        None = -1,
        /// <summary>
        /// Result identified as a warning (severity level).
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Result identified as an error.
        /// </summary>
        Error = 2
    }
}
