/*
 * Builds a text report of platter auto-deletion history. Each entry pairs a history model with a
 * root path string. Entries are split by disk group, the groups are ordered by name, and within
 * each group entries are ordered by physical platter and then logical platter. The report has a
 * first section listing each disk group with its platters condensed by PlatterGrouper, followed by
 * one section per disk group holding volume tables. The column header goes through the same
 * fixed-width formatter as the rows, so the header and the values line up.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Model.PlatterManagement;
using static Meldanix.EnumerableUtils;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.Services
{
    public class PlatterDeletionReportBuilder : ReportBuilderBase
    {
        /// <summary>
        /// 100 dashes, matching the row format's width: 12 + 1 + 14 + 1 + 14 + 4 + 54 = 100.
        /// </summary>
        private static readonly string DashedLine = new string('-', 100);
        private readonly string PlatterTableHeader;
        /// <summary>
        /// The constructor stores the caller's list reference; GetDescription reports its count and
        /// GetReportSections builds from it on each call.
        /// </summary>
        private List<Tuple<AutoDeletionJobHistoryModel, string>> _historyEntries;

        public PlatterDeletionReportBuilder(IReportArchiver reportArchiver, List<Tuple<AutoDeletionJobHistoryModel, string>> historyEntries) : base(reportArchiver)
        {
            _historyEntries = historyEntries;
            PlatterTableHeader = FormatPlatterTableEntry(Strings.GetString("STR_PMADMIN_VOLUME"), Strings.GetString("STR_PM_QUEUED"), Strings.GetString("STR_PM_FINISHED"), Strings.GetString("STR_PMADMIN_APPROVEDBY"));
        }

        public override string GetDescription()
        {
            return Strings.GetString("STR_PM_PLATTERDELETIONREPORT_ENTRIES", _historyEntries.Count);
        }

        public override IEnumerable<ReportSection> GetReportSections()
        {
            List<string> lines = new List<string>();
            List<ReportSection> retList = new List<ReportSection>()
            {
                new ReportSection(Strings.GetString("STR_PM_PLATTERDELETIONREPORT"), lines)
            };
            bool firstLine = true;

            // Groups are keyed by DiskGroup but ordered by the DiskGroupName of their first entry.
            foreach (var byDG in _historyEntries.GroupInto(tup => tup.Item1.DiskGroup).OrderBy(list => list.First().Item1.DiskGroupName))
            {
                string diskGroupName = byDG.First().Item1.DiskGroupName;
                List<Tuple<AutoDeletionJobHistoryModel, string>> sortedEntriesForSingleDG = byDG.OrderBy(e => e.Item1.PhysicalPlatter).ThenBy(e => e.Item1.LogicalPlatter).ToList();

                // A blank line separates summaries, with none before the first.
                if (!firstLine)
                { lines.Add(""); }
                else { firstLine = false; }

                lines.Add(CreateDiskGroupSummary(diskGroupName, sortedEntriesForSingleDG));

                // Per-group sections are added in the same order as their summary lines.
                retList.Add(CreateDiskGroupSection(diskGroupName, sortedEntriesForSingleDG));
            }
            return retList;
        }

        protected virtual string CreateDiskGroupSummary(string diskGroupName, List<Tuple<AutoDeletionJobHistoryModel, string>> sortedEntriesForSingleDG)
        {
            PlatterGrouper pg = new PlatterGrouper();
            foreach (var entry in sortedEntriesForSingleDG)
            {
                pg.AddPlatter(entry.Item1.PhysicalPlatter, entry.Item1.LogicalPlatter);
            }
            return diskGroupName + "\n" + pg.ToString();
        }


        protected virtual ReportSection CreateDiskGroupSection(string diskGroupName, List<Tuple<AutoDeletionJobHistoryModel, string>> sortedEntriesForSingleDG)
        { 
            List<string> lines = new List<string>();

            // The starting values -1 and an empty path make the first entry open a table for any
            // non-negative platter number.
            long physicalPlatter = -1;
            string rootPath = "";
            bool firstLine = true;
            foreach (var tup in sortedEntriesForSingleDG)
            {
                // A new table heading starts whenever the physical platter or the root path
                // changes, with paths compared case-insensitively. Entries are sorted by platter
                // but not by path, so mixed paths within one physical platter can repeat the
                // heading.
                if (tup.Item1.PhysicalPlatter != physicalPlatter || string.Compare(rootPath, tup.Item2, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    physicalPlatter = tup.Item1.PhysicalPlatter;
                    rootPath = tup.Item2;
                    if (!firstLine)
                    { lines.Add(""); }
                    else { firstLine = false; }

                    lines.Add(Strings.GetString("STR_PM_COPY_NUM_PATH", physicalPlatter, rootPath));
                    lines.Add(DashedLine);
                    lines.Add(PlatterTableHeader);
                    lines.Add(DashedLine);
                }

                lines.Add(FormatPlatterTableEntry(tup.Item1.LogicalPlatter, tup.Item1.TimeQueued, tup.Item1.TimeFinished, tup.Item1.ApprovedByUsername));
            }

            return new ReportSection(diskGroupName, lines);
        }
        private string FormatPlatterTableEntry(long volume, DateTime queued, DateTime finished, string approvedBy)
        {
            // Both times use the LongDateTime format before being cut to the 14-character column.
            return FormatPlatterTableEntry(volume.ToString(), queued.ToString(DateTimeFormat.LongDateTime), finished.ToString(DateTimeFormat.LongDateTime), approvedBy);
        }

        private string FormatPlatterTableEntry(string volume, string queued, string finished, string approvedBy)
        {
            // Volume and both times are right-aligned in their columns and the approver is
            // left-aligned. Each value first goes through Left with its column width.
            return string.Format("{0,12} {1,14} {2,14}    {3,-54}",
                volume.Left(12),
                queued.Left(14),
                finished.Left(14),
                approvedBy.Left(54));
        }
    }
}
