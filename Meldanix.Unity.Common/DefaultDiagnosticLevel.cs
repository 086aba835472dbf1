using System;
using System.Diagnostics.Contracts;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// Enum controlling the diagnostic pane-level of logging
    /// of script compilation.
    /// </summary>
    public enum DefaultDiagnosticLevel
    {
        /// <summary>
        /// Not known diagnostic level.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Only considers errors.
        /// </summary>
        Error = 1,
        /// <summary>
        /// Errors and warnings are shown as warnings.
        /// </summary>
        Warning = 2,
        /// <summary>
        /// Errors are shown as warnings and warnings as info.
        /// </summary>
        Info = 3,
        /// <summary>
        /// Everything as informative messages (diagnostic logging level).
        /// </summary>
        Verbose = 4,
        /// <summary>
        /// The levels a project's scripted operation stores (ScriptedOperationUtility keeps them
        /// as 0 to 4 in the database).
        /// </summary>
        None = 0,
        Silent = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        /// <summary>
        /// Returned when a project version has no scripted operation; it is saved as None.
        /// </summary>
        Default = -1
    }
}
