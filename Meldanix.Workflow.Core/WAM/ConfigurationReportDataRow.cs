/*
 * Builds one row of a configuration report by wrapping raw approval process, path, level and
 * user-rule records in their domain objects, and defines the order in which rows sort. The
 * constructor keeps a wrapper only when its record is non-null and has a positive number, so
 * missing parts stay null. CompareTo sorts by process ID, then path ID, then level ID, counting a
 * missing part as 0. It breaks ties by row type. The assigned approver IDs and approval user type
 * are not set by the constructor; callers fill them in afterwards.
 */
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Data class containing an approvalprocess, path, level, rule and the IDs of rule users, level users
    /// and roles when retrieving a configuration report
    /// </summary>
    internal class ConfigurationReportDataRow : IConfigurationReportDataRow
    {
        public ConfigurationReportDataRow(
            string datasourcename,
            IApprovalProviderFacade approvalProviderFacade,
            ConfigurationReportDataRowType type,
            approvalprocess approvalProcess,
            approvalpath approvalPath,
            approvallevel1 approvalLevel,
            approvaluserrule approvalUserRule
        )
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));
            // Any of the four records may be null; each guarded block below skips creating its
            // wrapper in that case.
            Guard.DoNotVerify(approvalProcess);
            Guard.DoNotVerify(approvalPath);
            Guard.DoNotVerify(approvalLevel);
            Guard.DoNotVerify(approvalUserRule);

            Type = type;

            // A record numbered 0 or below counts as absent. For example, approvalprocnum 0 leaves
            // ApprovalProcess null, just as a null record would.
            if (approvalProcess != null && approvalProcess.approvalprocnum > 0)
            {
                ApprovalProcess = new ApprovalProcess(
                    datasourcename,
                    approvalProcess,
                    approvalProviderFacade);
            }

            if (approvalPath != null && approvalPath.approvalpathnum > 0)
            {
                ApprovalPath = new ApprovalPath(
                    datasourcename,
                    approvalPath,
                    approvalProviderFacade);
            }

            if (approvalLevel != null && approvalLevel.approvallevelnum > 0)
            {
                ApprovalLevel = new ApprovalLevel(
                    datasourcename,
                    approvalLevel,
                    approvalProviderFacade);
            }

            if (approvalUserRule != null && approvalUserRule.approvuserrulenum > 0)
            {
                ApprovalUserRule = new ApprovalUserRule(
                    datasourcename,
                    approvalUserRule,
                    approvalProviderFacade);
            }
        }

        public ConfigurationReportDataRowType Type { get; }

        public IApprovalPath ApprovalPath { get; }

        public IApprovalProcess ApprovalProcess { get; }

        public IApprovalLevel ApprovalLevel { get; }

        public IApprovalUserRule ApprovalUserRule { get; }

        /// <summary>
        /// These settable IDs default to 0 until a caller assigns them.
        /// </summary>
        public long AssignedUserRuleApproverRuleID { get; set; }

        public long AssignedUserRuleApproverUserID { get; set; }

        public long AssignedUserRuleApproverRoleID { get; set; }

        public long AssignedLevelApproverLevelID { get; set; }

        public long AssignedLevelApproverUserID { get; set; }

        public ApprovalUserType AssignedLevelApprovalUserType { get; set; }

        public int CompareTo(IConfigurationReportDataRow other)
        {
            Guard.VerifyArgumentNotNull(other, nameof(other));

            // A missing process compares as ID 0, so such a row sorts before any row whose process
            // ID is positive.
            var approvalProcessId = ApprovalProcess?.ID ?? 0;
            var otherApprovalProcessId = other.ApprovalProcess?.ID ?? 0;

            var compareProcessIdResult = approvalProcessId.CompareTo(otherApprovalProcessId);
            if (compareProcessIdResult != 0)
            {
                return compareProcessIdResult;
            }

            var approvalPathId = ApprovalPath?.ID ?? 0;
            var otherApprovalPathId = other.ApprovalPath?.ID ?? 0;
            var comparePathIdResult = approvalPathId.CompareTo(otherApprovalPathId);
            if (comparePathIdResult != 0)
            {
                return comparePathIdResult;
            }

            var approvalLevelId = ApprovalLevel?.ID ?? 0;
            var otherApprovalLevelId = other.ApprovalLevel?.ID ?? 0;
            var compareLevelIdResult = approvalLevelId.CompareTo(otherApprovalLevelId);
            if (compareLevelIdResult != 0)
            {
                return compareLevelIdResult;
            }

            // Rows with equal process, path and level IDs are equal only when their types also
            // match.
            if (Type == other.Type)
            {
                return 0;
            }

            // Process the Level and Parent rows first
            if (Type == ConfigurationReportDataRowType.RuleRow)
            {
                // A rule row sorts after a differently typed row at the same level. In every other
                // differing case this row sorts first, so parent and level rows precede their
                // rules.
                return 1;
            }

            return -1;
        }
    }
}
