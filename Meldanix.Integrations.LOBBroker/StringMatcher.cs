/*
 * Matches strings against a pattern without regard to case, using the invariant culture, where '*'
 * stands for any run of characters. The constructor sorts the pattern once into exact, prefix,
 * suffix, contains or general regex matching. IsMatch then applies whichever was chosen, so cheap
 * string tests take the place of the regex for the common shapes.
 */
using Meldanix.Integrations.LOBBroker;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// A lightweight wrapper class for handling matching a pattern string to
    /// a string. Handles one wildcard at this point. The plan is to filter these
    /// wildcard searches up front in a manner that does not use C#s more generic regex 
    /// class which can be slow.
    /// </summary>
    public class StringMatcher
    {
        public StringMatcher(string patternStr)
        {
            _patternStr = patternStr;
            // Only '*' makes a pattern a wildcard pattern here; a pattern with '?' but no '*' goes
            // to exact comparison, so its '?' is compared literally.
            if (Utilities.IsWildcardSearch(patternStr))
            {
                // The regex is built for every wildcard pattern, but IsMatch uses it only when no
                // shortcut flag is set, as with "ab*cd" or "?b*".
                _regex = new Regex(Utilities.ConvertWildcardToRegEx(patternStr), RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
                // This counts both '*' and '?', so a pattern that mixes them, such as "a?c*", gets
                // no shortcut.
                int numWildcards = _patternStr.Count(c => c == '*' || c == '?');
                if (numWildcards == 1 && _patternStr.Length > 1)
                {
                    // Example: "*son" becomes "son" with the suffix flag set; returning here skips
                    // the trailing-star check.
                    if (_patternStr.StartsWith("*"))
                    {
                        _patternStr = _patternStr.TrimStart(WILDCARDS_HANDLED);
                        _bEndPattern = true;
                        return;
                    }

                    if (_patternStr.EndsWith("*"))
                    {
                        _patternStr = _patternStr.TrimEnd(WILDCARDS_HANDLED);
                        _bBeginPattern = true;
                    }
                }
                else if (numWildcards == 2 && _patternStr.Length > 2)
                {
                    // Example: "*ab*" becomes "ab" with both flags set, and IsMatch treats that as
                    // a contains test.
                    if (_patternStr.StartsWith("*") && _patternStr.EndsWith("*"))
                    {
                        _patternStr = _patternStr.TrimStart(WILDCARDS_HANDLED);
                        _patternStr = _patternStr.TrimEnd(WILDCARDS_HANDLED);
                        _bEndPattern = true;
                        _bBeginPattern = true;
                    }
                }
            }
            else
            {
                _exactMatchStr = patternStr;
            }
        }

        /// <summary>
        /// Performs a ignore-case string match.
        /// </summary>
        /// <param name="testStr"></param>
        /// <returns></returns>
        public bool IsMatch(string testStr)
        {
            if (_exactMatchStr != null)
            {
                return (string.Compare(_exactMatchStr, testStr, true, CultureInfo.InvariantCulture) == 0);
            }

            // Both flags must be tested before either one alone, or a contains pattern would be
            // treated as a prefix.
            if (_bBeginPattern && _bEndPattern)
            {
                return testStr.IndexOf(_patternStr, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
            else if (_bBeginPattern)
            {
                return testStr.StartsWith(_patternStr, true, CultureInfo.InvariantCulture);
            }
            else if (_bEndPattern)
            {
                return testStr.EndsWith(_patternStr, true, CultureInfo.InvariantCulture);
            }

            // This is reached only for wildcard patterns that set no flag. ConvertWildcardToRegEx
            // anchors the regex with ^ and $ except beside a leading or trailing '*', and turns
            // each '*' into (.)*.
            return (_regex.Match(testStr).Success);
        }

        private Regex _regex = null;
        private string _exactMatchStr = null;
        static char[] WILDCARDS_HANDLED = new char[] { '*' };

        private string _patternStr; //current match pattern
        private bool _bEndPattern = false;
        private bool _bBeginPattern = false;
    }
}
