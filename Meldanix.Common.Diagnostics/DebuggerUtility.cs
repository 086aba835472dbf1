using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Common.Diagnostics
{
    /// <summary>
    /// Provides debugger functions and variables for Runtime
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveDefaultConstructors", Justification = "This is an intentional API design")]
    public static class DebuggerUtility
    {
        private static bool _isInDebugMode;

        static DebuggerUtility()
        {
            CheckDebugMode();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in debug mode.
        /// </summary>
        /// <value><c>true</c> if this instance is in debug mode; otherwise, <c>false</c>.</value>
        public static bool IsInDebugMode
        {
            get
            {
                return _isInDebugMode;
            }
        }

        /// <summary>
        /// Calls to this method are removed when this library is compiled without DEBUG.
        /// IsInDebugMode therefore reflects this assembly's build, not an attached debugger.
        /// </summary>
        [Conditional("DEBUG")]
        private static void CheckDebugMode()
        {
            _isInDebugMode = true;
        }
    }
}
