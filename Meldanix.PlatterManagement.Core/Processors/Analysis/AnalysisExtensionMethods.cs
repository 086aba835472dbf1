using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal static class AnalysisExtensionMethods
    {
        /// <summary>
        /// The rank is the enum's numeric value, so reordering or renumbering AnalysisType changes
        /// the ranking. Any undefined value throws.
        /// </summary>
        public static int Rank(this AnalysisType type)
        {
            switch (type)
            {
                case AnalysisType.NONE:
                case AnalysisType.FILESIZE:
                case AnalysisType.ENHANCED:
                case AnalysisType.EXTENDED:
                    return (int)type;
                default: throw new ArgumentException($"Unknown AnalysisType {type}");
            }
        }

        /// <summary>
        /// Display name of an analysis type for reports. A value without a case falls back to the
        /// enum member name.
        /// </summary>
        public static string ToLocalizedString(this AnalysisType type)
        {
            switch (type)
            {
                case AnalysisType.NONE:
                    return Strings.GetString("STR_PM_ANALYSIS_TYPE_NONE");
                case AnalysisType.FILESIZE:
                    return Strings.GetString("STR_PM_ANALYSIS_TYPE_FILE_SIZE");
                case AnalysisType.ENHANCED:
                    return Strings.GetString("STR_PM_ANALYSIS_TYPE_ENHANCED");
                case AnalysisType.EXTENDED:
                    return Strings.GetString("STR_PM_ANALYSIS_TYPE_EXTENDED");
                case AnalysisType.ExistenceOnly:
                    return Strings.GetString("STR_PM_ANALYSIS_TYPE_EXISTENCE_ONLY");
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// One display name for each flag that is set, in the enum's order; no flags give none.
        /// </summary>
        public static IEnumerable<string> ToLocalizedStrings(this AnalysisFlags flags)
        {
            foreach (AnalysisFlags flag in Enum.GetValues(typeof(AnalysisFlags)))
            {
                if (flag != 0 && flags.HasFlag(flag))
                {
                    yield return Strings.GetString("STR_PM_ANALYSIS_FLAG_" + flag.ToString().ToUpperInvariant());
                }
            }
        }

        /// <summary>
        /// Display name of an analysis result for reports. A value without a case falls back to
        /// the enum member name.
        /// </summary>
        public static string ToLocalizedString(this AnalysisResult result)
        {
            switch (result)
            {
                case AnalysisResult.PMAllOK:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_ALL_OK");
                case AnalysisResult.PMProbFound:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_PROBLEMS_FOUND");
                case AnalysisResult.PMProbFoundOverallSuccess:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_PROBLEMS_FOUND_OVERALL_SUCCESS");
                case AnalysisResult.PMProbFoundOverallFailure:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_PROBLEMS_FOUND_OVERALL_FAILURE");
                case AnalysisResult.PMFailed:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_FAILED");
                case AnalysisResult.Undetermined:
                    return Strings.GetString("STR_PM_ANALYSIS_RESULT_UNDETERMINED");
                default:
                    return result.ToString();
            }
        }

        /// <summary>
        /// Display name of a problem type for the report's details. A value without a case falls
        /// back to the enum member name.
        /// </summary>
        public static string ToLocalizedString(this AnalysisErrorType errorType)
        {
            switch (errorType)
            {
                case AnalysisErrorType.InformationOnly:
                    return Strings.GetString("STR_PM_ANALYSIS_ERROR_INFORMATION_ONLY");
                case AnalysisErrorType.DatabaseMissingFile:
                    return Strings.GetString("STR_PM_ANALYSIS_ERROR_DATABASE_MISSING_FILE");
                case AnalysisErrorType.NoMatch:
                    return Strings.GetString("STR_PM_ANALYSIS_ERROR_NO_MATCH");
                case AnalysisErrorType.ReadError:
                    return Strings.GetString("STR_PM_ANALYSIS_ERROR_READ_ERROR");
                default:
                    return errorType.ToString();
            }
        }
    }
}
