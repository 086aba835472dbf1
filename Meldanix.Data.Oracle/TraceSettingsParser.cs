/*
 * Reads the lines of a trace settings file into an OracleConfigurationWrapper. Each line not
 * starting with # is checked for all four keywords in turn. A found keyword's value is the text
 * after it with = and spaces trimmed, and a later line overwrites an earlier one. Nothing reaches
 * the driver here; MapToConfiguration applies the values afterwards.
 */
using System;

namespace Meldanix.Data.Oracle
{
    class TraceSettingsParser
    {
        private const string TRACE_LEVEL = "TraceLevel";
        private const string TRACE_FILE_LOC = "TraceFileLocation";
        private const string TRACE_OPTION = "TraceOption";
        private const string TRACE_MAX_FILE_SIZE = "TraceFileMaxSize";

        internal static void Parse(string[] allLines, OracleConfigurationWrapper configuration)
        {
            foreach (string line in allLines)
            {
                if (!isLineCommentedOut(line))
                {
                    parseForTraceFileLocation(line, configuration);
                    parseForTraceLevel(line, configuration);
                    parseForTraceOption(line, configuration);
                    parseForTraceFileMaxSize(line, configuration);
                }
            }
        }

        /// <summary>
        /// Only a # in the very first character counts, so a line with spaces before the # is still
        /// parsed.
        /// </summary>
        private static bool isLineCommentedOut(string line)
        {
            return line.StartsWith("#", StringComparison.OrdinalIgnoreCase);
        }

        private static void parseForTraceFileLocation(string line, OracleConfigurationWrapper oracleConfigurationWrapper)
        {
            // Contains is an ordinal, case-sensitive match, so the keyword must be written exactly
            // as TraceFileLocation. A blank or whitespace value keeps any earlier location.
            if (line.Contains(TRACE_FILE_LOC))
            {
                var traceFileLocation = getKeywordValue(line, TRACE_FILE_LOC);
                if (!String.IsNullOrWhiteSpace(traceFileLocation))
                {
                    oracleConfigurationWrapper.TraceFileLocation = getKeywordValue(line, TRACE_FILE_LOC);
                }
            }
        }

        private static void parseForTraceLevel(string line, OracleConfigurationWrapper oracleConfigurationWrapper)
        {
            if (tryGetIntValue(line, TRACE_LEVEL, out int traceLevel))
            {
                oracleConfigurationWrapper.TraceLevel = traceLevel;
            }
        }

        private static void parseForTraceOption(string line, OracleConfigurationWrapper oracleConfigurationWrapper)
        {
            if (tryGetIntValue(line, TRACE_OPTION, out int traceOption))
            {
                oracleConfigurationWrapper.TraceOption = traceOption;
            }
        }

        private static void parseForTraceFileMaxSize(string line, OracleConfigurationWrapper oracleConfigurationWrapper)
        {
            if (tryGetIntValue(line, TRACE_MAX_FILE_SIZE, out int maxFileSize))
            {
                oracleConfigurationWrapper.TraceFileMaxSize = maxFileSize;
            }
        }

        /// <summary>
        /// Returns false and leaves the wrapper untouched when the keyword is absent or the value
        /// is not a valid Int32. TraceLevel=7 yields 7, and TraceLevel=high yields nothing.
        /// </summary>
        private static bool tryGetIntValue(string line, string keyWord, out int intValue)
        {
            intValue = 0;
            if (line.Contains(keyWord))
            {
                var val = getKeywordValue(line, keyWord);
                return val != null && Int32.TryParse(val, out intValue);
            }
            return false;
        }

        /// <summary>
        /// Takes everything after the first occurrence of the keyword and trims = and spaces from
        /// both ends, so "TraceFileMaxSize = 100000" gives 100000.
        /// </summary>
        private static string getKeywordValue(string line, string keyWord)
        {
            return line.Substring(line.IndexOf(keyWord, StringComparison.OrdinalIgnoreCase) + keyWord.Length)?.Trim('=', ' ');
        }
    }
}
