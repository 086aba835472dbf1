using FenteLor;
using Meldanix.Unity.Common;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// DefaultDiagnosticLevel utility methods.
    /// </summary>
    public static class ScriptedOperationUtility
    {
        /// <summary>
        /// Converts DefaultDiagnosticLevel values to database values
        /// </summary>
        public static long ConvertToDatabaseValue(DefaultDiagnosticLevel level)
        {
            // Corresponds to the definition list
            switch (level)
            {
                // Silent through High map to 1 through 4. Any other level, including None, is
                // stored as 0.
                case DefaultDiagnosticLevel.Silent:
                    return 1;
                case DefaultDiagnosticLevel.Low:
                    return 2;
                case DefaultDiagnosticLevel.Medium:
                    return 3;
                case DefaultDiagnosticLevel.High:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts database values to DefaultDiagnosticLevel values
        /// </summary>
        public static DefaultDiagnosticLevel ConvertFromDatabaseValue(long value)
        {
            // Values should correspond to the defintions list.
            switch (value)
            {
                // Inverse of ConvertToDatabaseValue. Any code outside 1 to 4, such as 0 or 7,
                // reads as None.
                case 1:
                    return DefaultDiagnosticLevel.Silent;
                case 2:
                    return DefaultDiagnosticLevel.Low;
                case 3:
                    return DefaultDiagnosticLevel.Medium;
                case 4:
                    return DefaultDiagnosticLevel.High;
                default:
                    return DefaultDiagnosticLevel.None;
            }
        }
    }
}
