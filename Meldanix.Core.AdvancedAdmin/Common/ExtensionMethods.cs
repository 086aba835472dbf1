/*
 * String helpers for command-line handling: one reads a switch from a StringDictionary as a
 * boolean, the other cuts a string at positions picked by a caller-supplied delegate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns true when c is a split point; the ref flags let the delegate carry quote and
        /// escape state from one character to the next.
        /// </summary>
        public delegate bool SplitControllerDelegate(char   c,
                                                     ref bool insinglequote,
                                                     ref bool indoublequote,
                                                     ref bool isescaping);

        /// <summary>
        /// A missing key is false; a present key is true when its value matches yes, true, 1 or the
        /// empty string ignoring case, so a switch with an empty value counts as true.
        /// </summary>
        public static bool IsParameterTrue(this StringDictionary dict, string key)
        {
            bool rv = false;
            if (dict.ContainsKey(key))
            {
                var value = dict[key];
                foreach(var truevalue in TrueParameterValues)
                {
                    if (String.Compare(value, truevalue, true) == 0)
                    {
                        rv = true;
                        break;
                    }
                }
            }
            return rv;
        }

        private static readonly string[] TrueParameterValues = {"yes", "true", "1", String.Empty};


        /// <summary>
        /// The split character itself is dropped and the last segment is always yielded: with a
        /// delegate that splits on ',', "a,b," gives "a", "b" and "".
        /// </summary>
        public static IEnumerable<string> Split(this string str,
                                                SplitControllerDelegate controller)
        {
            var currentIndex = 0;
            bool inSingleQuote = false;
            bool inDoubleQuote = false;
            bool isEscaping = false;

            for (var i = 0; i < str.Length; i++)
            {
                if (controller(str[i], ref inSingleQuote, ref inDoubleQuote, ref isEscaping))
                {
                    yield return str.Substring(currentIndex, i - currentIndex);
                    currentIndex = i + 1;
                }
            }

            yield return str.Substring(currentIndex);
        }
    }

    
}
