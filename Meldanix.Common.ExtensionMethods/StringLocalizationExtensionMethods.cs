using Meldanix.Localization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Meldanix.Common.ExtensionMethods
{
    /// <summary>
    /// A collection of extension methods useful for localization strings
    /// </summary>
    public static class StringLocalizationExtensionMethods
    {
        private static readonly string[] _digitArray = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        /// <summary>
        /// Performs digit substitution based on the current culture
        /// </summary>
        /// <param name="inputStr">The string whose digits are substituted.</param>
        public static string PerformDigitSubstitution(this string inputStr)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Only Arabic-language cultures, of any region, are rewritten. Every other culture
            // returns the input unchanged, including null.
            if (culture.TwoLetterISOLanguageName.Equals("ar"))
            {
                string[] nativeDigits = culture.NumberFormat.NativeDigits;
                // A null input becomes an empty string here, because StringBuilder treats null as
                // empty.
                StringBuilder builder = new StringBuilder(inputStr);
                for (int index = 0; index < _digitArray.Length; index++)
                {
                    // Digit i maps to NativeDigits[i], so "305" becomes the native forms of 3, 0
                    // and 5.
                    builder.Replace(_digitArray[index], nativeDigits[index]);
                }
                inputStr = builder.ToString();
            }
            return inputStr;
        }
    }
}
