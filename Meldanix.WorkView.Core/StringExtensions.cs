using System.Globalization;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// String helpers the WorkView services call on message texts.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// The format string with its placeholders filled from the arguments.
        /// </summary>
        public static string Args(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
