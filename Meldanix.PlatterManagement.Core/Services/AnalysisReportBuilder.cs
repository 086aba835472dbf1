/*
 * Builds a localized text report for one analysis history entry. It gives a one-line description
 * and a list of sections: configuration, result, and problem details when any problem rows exist.
 * The constructor only stores the entry and resolves the data-access services. All data is read
 * when sections are built. Problem rows are fetched and sorted once through Details, then shared
 * by the result counts, the section check and the detail listing. Small helpers turn copy numbers,
 * durations, booleans and the analysis source into localized lines.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.PlatterManagement.Core.Services
{
    /// <summary>
    /// Responsible for building the report for a single disk group analysis history entry.
    /// </summary>
    public class AnalysisReportBuilder : ReportBuilderBase
    {
        /// <summary>
        /// The one history entry that every section and the description read from; it is set only
        /// in the constructor.
        /// </summary>
        AnalysisHistory _historyEntry;
        IAnalysisDataAccess _analysisDataAccess;
        IDiskgroupDataAccess _diskGroupDataAccess;
        IUserInfoProvider _userInfoProvider;

        /// <summary>
        /// Loaded and sorted on first use, then reused for every report section.
        /// </summary>
        private List<AnalysisHistoryDetails> _details;
        /// <summary>
        /// On the first read this queries the rows and sorts that list in place. Later reads return
        /// the same sorted list without querying again.
        /// </summary>
        private List<AnalysisHistoryDetails> Details
        {
            get
            {
                if (_details == null)
                {
                    _details = _analysisDataAccess.GetDetailsForHistoryEntry(_historyEntry.AnalysisHistoryNum);
                    // Missing-file entries come first, ordered by copy number; the rest are
                    // ordered by file path, then copy number.
                    _details.Sort(
                        delegate(AnalysisHistoryDetails entry1, AnalysisHistoryDetails entry2)
                        {
                            // Missing-file rows have no meaningful path to compare, so they are
                            // grouped ahead of all other rows. A pair where only one row is
                            // missing-file is settled by error type alone.
                            if (entry1.ErrorType == AnalysisErrorType.DatabaseMissingFile || entry2.ErrorType == AnalysisErrorType.DatabaseMissingFile)
                            {
                                if (entry1.ErrorType == entry2.ErrorType)
                                    return entry1.PhysicalPlatterNum.CompareTo(entry2.PhysicalPlatterNum);
                                else if (entry1.ErrorType == AnalysisErrorType.DatabaseMissingFile)
                                    return -1;
                                else
                                    return 1;
                            }
                            else
                            {
                                // If the paths are equal, the copy number decides. For example,
                                // two rows for the same path on copies 2 and 1 put copy 1 first.
                                int result = entry1.FilePath.CompareTo(entry2.FilePath);
                                if (result != 0)
                                    return result;
                                else
                                    return entry1.PhysicalPlatterNum.CompareTo(entry2.PhysicalPlatterNum);
                            }
                        });
                }
                return _details;
            }
        }

        /// <summary>
        /// The report archiver from the session factory goes to the base class. The services are
        /// resolved once here, and nothing is loaded from storage until a section or the details
        /// list is requested.
        /// </summary>
        internal AnalysisReportBuilder(IPMSessionContext context, AnalysisHistory historyEntry) : base(context.Factory.GetReportArchiver())
        {
            _analysisDataAccess = context.Factory.GetAnalysisDataAccess();
            _diskGroupDataAccess = context.Factory.GetDiskgroupDataAccess();
            _userInfoProvider = context.Factory.GetUserInfoProvider();
            _historyEntry = historyEntry;
        }

        public override string GetDescription()
        {
            // A compare copy means two copies were compared; copy zero means the whole volume was
            // analysed.
            if (_historyEntry.CompareCopy != 0)
            {
                // For example, disk group 3, volume 12, copy 1 compared with copy 2 gives
                // "[3:12:1,2] - " followed by the localized analysis type.
                return string.Format(
                    "[{0}:{1}:{2},{3}] - {4}",
                    _historyEntry.DiskGroupNum, _historyEntry.LogicalPlatterNum,
                    _historyEntry.PhysicalPlatterNum, _historyEntry.CompareCopy,
                    _historyEntry.AnalysisType.ToLocalizedString());
            }
            else if (_historyEntry.PhysicalPlatterNum != 0)
            {
                // With no compare copy but a non-zero copy, the same example gives "[3:12:1]".
                return string.Format(
                    "[{0}:{1}:{2}] - {3}",
                    _historyEntry.DiskGroupNum, _historyEntry.LogicalPlatterNum,
                    _historyEntry.PhysicalPlatterNum, _historyEntry.AnalysisType.ToLocalizedString());
            }
            else
            {
                // With neither a copy nor a compare copy, only the disk group and volume appear,
                // as in "[3:12]".
                return string.Format(
                    "[{0}:{1}] - {2}", _historyEntry.DiskGroupNum,
                    _historyEntry.LogicalPlatterNum, _historyEntry.AnalysisType.ToLocalizedString());
            }
        }

        public override IEnumerable<ReportSection> GetReportSections()
        {
            // The sections are always added in a fixed order: configuration, then result, then
            // problem details.
            List<ReportSection> sections = new List<ReportSection>();
            sections.Add(BuildConfigurationSection());
            sections.Add(BuildResultSection());

            // The details section is added only when at least one problem was recorded.
            if (Details.Any())
            {
                sections.Add(BuildProblemDetailsSection());
            }

            return sections;
        }

        private ReportSection BuildConfigurationSection()
        {
            Diskgroup diskGroup = _diskGroupDataAccess.GetDiskgroup(_historyEntry.DiskGroupNum);
            bool analyzingBlockOrClosed = false;

            // The analyzed volume counts as closed if the next volume was promoted before the analysis started.
            LogicalPlatter nextVolume = _diskGroupDataAccess.GetLogicalPlatterForDiskgroup(_historyEntry.DiskGroupNum, _historyEntry.LogicalPlatterNum + 1);
            // Start time is the finish time minus the elapsed time; for example, finishing at
            // 10:05:00 after 300 seconds gives 10:00:00.
            DateTime analysisStart = _historyEntry.AnalyzedOn.AddSeconds(-_historyEntry.ElapsedSeconds);
            // The lifted comparison is false when the next volume is missing or has no promote
            // time, so the volume then counts as open.
            analyzingBlockOrClosed = nextVolume?.PromoteTime < analysisStart;

            List<string> report = new List<string>();
            // The disk group appears as its name with the number in parentheses. The copy part
            // comes from GetHeaderCopyString, so it can read as all copies, one copy, or a
            // compared pair.
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_DISK_GROUP_VOLUME_COPY", string.Format("{0} ({1})", diskGroup.Name, _historyEntry.DiskGroupNum), _historyEntry.LogicalPlatterNum, GetHeaderCopyString(_historyEntry.PhysicalPlatterNum, _historyEntry.CompareCopy)));
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_TYPE_COLON", _historyEntry.AnalysisType.ToLocalizedString()));
            // Every flag set on the entry is localized and joined with a comma and a space.
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_FLAGS_COLON", string.Join(", ", _historyEntry.AnalysisFlags.ToLocalizedStrings())));
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_VOLUME_CLOSED_COLON", BoolYesNoConverter(analyzingBlockOrClosed)));
            // For a source type that has no case in GetSourceString, this adds an empty line.
            report.Add(GetSourceString(_historyEntry.SourceType, _historyEntry.SourceNum));
            return new ReportSection(Meldanix.Localization.Strings.GetString("STR_RC_CONFIGURATION"), report);
        }

        private ReportSection BuildResultSection()
        {
            List<string> report = new List<string>();
            // The result and the finish date and time are shown. The duration is built from the
            // elapsed seconds through GetDurationString, so 300 seconds reads as 5 minutes, 0
            // seconds.
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_ANALYZED_AT_TIME_AFTER_DURATION", _historyEntry.Result.ToLocalizedString(), DateTimeFormatUtility.ToString(_historyEntry.AnalyzedOn, DateTimeFormat.Date), DateTimeFormatUtility.ToString(_historyEntry.AnalyzedOn, DateTimeFormat.Time), GetDurationString(TimeSpan.FromSeconds(_historyEntry.ElapsedSeconds))));
            // These counts come straight from the stored history entry, not from the detail rows.
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_ANALYZED_X_OUT_OF_Y_FILES", _historyEntry.FilesAnalyzed, _historyEntry.FilesOnVolume));
            // The problem count is the number of detail rows, and the repaired count is those
            // marked repaired.
            report.Add(Meldanix.Localization.Strings.GetString("STR_PM_FOUND_X_PROBLEMS_REPAIRED_Y", Details.Count, Details.Count(detail => detail.Repaired)));
            return new ReportSection(Meldanix.Localization.Strings.GetString("STR_RC_RESULT"), report);
        }

        private ReportSection BuildProblemDetailsSection()
        {
            List<string> report = new List<string>();

            // Each problem row becomes one multi-line report entry. The entries follow the sort
            // order of Details, so missing-file rows are listed first.
            foreach (AnalysisHistoryDetails problemFile in Details)
            {
                StringBuilder fileReport = new StringBuilder();
                fileReport.AppendLine(Meldanix.Localization.Strings.GetString("STR_PM_FILE_COLON", problemFile.FilePath));
                // A copy of zero on a detail row is shown as all copies.
                fileReport.AppendLine(GetDetailCopyString(problemFile.PhysicalPlatterNum));
                fileReport.AppendLine(Meldanix.Localization.Strings.GetString("STR_PM_ERROR_TYPE_COLON", problemFile.ErrorType.ToLocalizedString()));
                fileReport.AppendLine(Meldanix.Localization.Strings.GetString("STR_PM_ERROR_DETAILS_COLON", problemFile.AnalysisError));
                fileReport.AppendLine(Meldanix.Localization.Strings.GetString("STR_PM_REPAIRED_COLON", BoolYesNoConverter(problemFile.Repaired)));
                // Lists every document handle that uses this file within the analysed disk group
                // and volume.
                foreach( long itemNum in _analysisDataAccess.GetItemnumsForFile(_historyEntry.DiskGroupNum, _historyEntry.LogicalPlatterNum, problemFile.FilePath))
                {
                    fileReport.AppendLine(Meldanix.Localization.Strings.GetString("STR_PM_DOCHANDLE_COLON", itemNum));
                }

                // Because AppendLine is used, each entry holds several newline-separated lines and
                // ends with a newline.
                report.Add(fileReport.ToString());
            }

            return new ReportSection(Meldanix.Localization.Strings.GetString("STR_PM_PROBLEMS_DETECTED"), report);
        }

        private string GetSourceString(AnalysisSource sourceType, long sourceNum)
        {
            switch (_historyEntry.SourceType)
            {
                case AnalysisSource.User:
                    // If the user lookup returns null or a user without a display name, the
                    // localized unknown text is shown. The user number is still printed alongside
                    // it.
                    string userName = _userInfoProvider.GetUserInfoByUserNum(_historyEntry.SourceNum)?.DisplayName
                        ?? Meldanix.Localization.Strings.GetString("STR_RC_UNKNOWN");
                    return Meldanix.Localization.Strings.GetString("STR_PM_INITIATED_BY_USER_COLON", userName, _historyEntry.SourceNum);
                case AnalysisSource.Rule:
                    // Rule-started analyses show only the rule number; no name lookup is made.
                    return Meldanix.Localization.Strings.GetString("STR_PM_INITIATED_BY_RULE_COLON", _historyEntry.SourceNum);
                case AnalysisSource.AutoDeletionRule:
                    return Meldanix.Localization.Strings.GetString("STR_PM_INITIATED_BY_AUTO_DELETION");
                case AnalysisSource.EncryptionMigration:
                    return Meldanix.Localization.Strings.GetString("STR_PM_INITIATED_BY_ENCRYPTION_MIGRATION");
                // Unknown sources give an empty line, not an exception.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Shows only the largest non-zero unit and those below it; for example, 3725 seconds gives
        /// 1 hour, 2 minutes, 5 seconds.
        /// </summary>
        private string GetDurationString(TimeSpan duration)
        {
            // Each unit is the component of the TimeSpan, not a total. For example, 90061 seconds
            // has 1 day, so it shows 1 day, 1 hour, 1 minute, 1 second. Units below the largest
            // non-zero one are always printed, even when they are zero.
            if (duration.Days != 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_DAYS_HOURS_MINUTES_SECONDS", duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
            }
            else if (duration.Hours != 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_HOURS_MINUTES_SECONDS", duration.Hours, duration.Minutes, duration.Seconds);
            }
            else if (duration.Minutes != 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_MINUTES_SECONDS", duration.Minutes, duration.Seconds);
            }
            else
            {
                // Durations under a minute land here, so zero elapsed seconds shows as 0 seconds.
                return Meldanix.Localization.Strings.GetString("STR_PM_SECONDS", duration.Seconds);
            }
        }

        /// <summary>
        /// A non-zero compare copy shows both copy numbers; copy zero with no compare copy means
        /// all copies.
        /// </summary>
        private string GetHeaderCopyString(long physicalPlatterNum, long against)
        {
            // The compare copy is checked first. For example, copy 1 against copy 2 shows both
            // numbers, even though copy 1 is non-zero.
            if (against != 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_COPIES_COLON_NUMS", physicalPlatterNum, against);
            }
            else if (physicalPlatterNum == 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_COPIES_COLON_ALL");
            }
            else
            {
                // For example, copy 2 with no compare copy shows a single copy number, 2.
                return Meldanix.Localization.Strings.GetString("STR_PM_COPY_COLON_NUM", physicalPlatterNum);
            }
        }

        /// <summary>
        /// This is the same rule as the header copy string but without a compare copy, because
        /// detail rows carry only one copy number.
        /// </summary>
        private string GetDetailCopyString(long copy)
        {
            if (copy == 0)
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_COPIES_COLON_ALL");
            }
            else
            {
                return Meldanix.Localization.Strings.GetString("STR_PM_COPY_COLON_NUM", copy);
            }
        }

        private string BoolYesNoConverter(bool value)
        {
            // The localized yes or no text is used for both the volume-closed line and each row's
            // repaired line.
            return value ? Meldanix.Localization.Strings.GetString("STR_RC_YES") : Meldanix.Localization.Strings.GetString("STR_RC_NO");
        }
    }
}
