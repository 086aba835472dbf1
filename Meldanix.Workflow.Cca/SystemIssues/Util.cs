/*
 * Finds workflow system issues. Run first narrows the requested scopes to those the current user
 * may configure. It then creates an instance of every non-abstract ICategory type in the assembly,
 * and for each requested category runs its repairers' Find against one shared analyzer cache. The
 * item sets the repairers return are merged, and the report generator collects each category. At
 * the end the report text is written, archived as a configuration report, and returned with its
 * document id. RunCore, WriteReportCore and EnrichResults are virtual, so a derived class can
 * change what is run, written and flagged; here they only find and mark the results FindOnly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Meldanix.Workflow.Cca.SystemIssues.Analyers;

namespace Meldanix.Workflow.Cca.SystemIssues
{
    /// <summary>
    /// Immutable pair of a life cycle id and a queue id.
    /// </summary>
    internal sealed class LifeCycleAndQueueId
    {
        public LifeCycleAndQueueId(long lifeCycleId, long queueId)
        {
            LifeCycleId = lifeCycleId;
            QueueId = queueId;
        }

        public long LifeCycleId { get; }

        public long QueueId { get; }
    }

    /// <summary>
    /// Progress payload; Run sets only Category, once as each category starts, so ProgressText is
    /// left null there.
    /// </summary>
    internal sealed class RepairProgressInfo
    {
        public ICategory Category { get; set; }

        public string ProgressText { get; set; }
    }

    /// <summary>
    /// Ids of the items a run may look at, grouped by kind; because they are sets, duplicate ids
    /// collapse. Run replaces the caller's instance with a filtered copy rather than changing it.
    /// </summary>
    internal sealed class RepairScopes
    {
        public HashSet<long> LifeCycleIds { get; } = new HashSet<long>();

        public HashSet<long> SystemTaskIds { get; } = new HashSet<long>();

        public HashSet<long> SystemEventIds { get; } = new HashSet<long>();

        public HashSet<long> ApiTaskIds { get; } = new HashSet<long>();
    }

    /// <summary>
    /// Pairs an orphaned item with the item it is scoped to. Equality and hashing compare both
    /// parts by value through ItemIdAndName's default equality, so two instances built from the
    /// same ids, names and kinds match inside a HashSet.
    /// </summary>
    internal sealed class ScopedToOrphanItem : IEquatable<ScopedToOrphanItem>
    {
        /// <summary>
        /// Leaves both parts null for the setters to fill.
        /// </summary>
        public ScopedToOrphanItem()
        {}

        public ScopedToOrphanItem(long scopedToId, string scopeToName, ItemKind scopedToKind,
                                  long orphanId, string orphanName, ItemKind orphanKind)
        {
            ScopedToItem = new ItemIdAndName(scopedToId, scopeToName, scopedToKind);
            OrphanItem = new ItemIdAndName(orphanId, orphanName, orphanKind);
        }

        public ItemIdAndName ScopedToItem { get; set; }

        public ItemIdAndName OrphanItem { get; set; }

        public override int GetHashCode()
        {
            // Either part may be null, as ToString allows for ScopedToItem.
            return HashCode.Combine(ScopedToItem, OrphanItem);
        }

        public override bool Equals(object obj)
        {
            var tmp = obj as ScopedToOrphanItem;
            if (tmp is null)
            {
                return false;
            }

            return Equals(tmp);
        }

        public bool Equals(ScopedToOrphanItem other)
        {
            if (other is null)
            {
                return false;
            }

            // EqualityComparer.Default treats two null parts as equal and one null part as
            // unequal, without throwing.
            return EqualityComparer<ItemIdAndName>.Default.Equals(ScopedToItem, other.ScopedToItem) &&
                   EqualityComparer<ItemIdAndName>.Default.Equals(OrphanItem, other.OrphanItem);
        }

        /// <summary>
        /// Checks the left side for null before calling Equals, so null == null is true and null ==
        /// item is false.
        /// </summary>
        public static bool operator ==(ScopedToOrphanItem left, ScopedToOrphanItem right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(ScopedToOrphanItem left, ScopedToOrphanItem right) => !(left == right);

        public override string ToString()
        {
            // With no scoped-to item the text is just the orphan; otherwise it reads "scope >>
            // orphan".
            if (ScopedToItem == null)
            {
                return OrphanItem.ToString();
            }

            return string.Format("{0} >> {1}", ScopedToItem, OrphanItem);
        }
    }

    internal class SystemIssuesFinder : ISystemIssuesRepairer
    {
        private readonly SystemIssuesRepairerSettings _settings;

        public SystemIssuesFinder(SystemIssuesRepairerSettings settings)
        {
            _settings = settings;
        }

        public IEnumerable<ICategory> GetCategories()
        {
            foreach (var catType in TypeUtils.GetTypesImplementing<ICategory>())
            {
                yield return CreateCategoryInstance(catType);
            }
        }
        
        public SystemIssuesRepairerResults Run(IEnumerable<string> categoryIds, RepairScopes scopes, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            // From here on only the filtered scopes are used, and they are also the ones returned
            // in the results.
            scopes = RemoveScopesUserDoesNotHaveRightsTo(scopes);
            // Categories are rebuilt on every run. When two types share an Id, the first one found
            // wins, and requested ids missing from this map are skipped below.
            var catMap = TypeUtils.GetTypesImplementing<ICategory>().Select(o => CreateCategoryInstance(o)).GroupBy(o => o.Id).ToDictionary(o => o.Key, o => o.First());
            // One cache for the whole run is handed to every repairer, so each item is analyzed at
            // most once per run, whichever category asks for it first.
            var cache = new CacheAnalyzerResults(_settings.LifeCycleAnalyzerDataAccess,
                                                 _settings.ApiTaskAnalyzerDataAccess,
                                                 _settings.SystemTaskAnaylzerDataAccess,
                                                  _settings.SystemEventAnalyzerDataAccess
                                                 );

            string report = null;
            var reportDocId = 0L;
            var foundRepairs = new HashSet<ItemIdAndName>();
            try
            {
                // Categories run in the caller's order, which is also the order in which they are
                // added to the report generator.
                foreach (var id in categoryIds)
                {
                    ICategory cat;
                    if (!catMap.TryGetValue(id, out cat))
                    {
                        continue;
                    }

                    // Cancellation is checked once per category, before any work on it; repairers
                    // also receive the token.
                    cancellation.ThrowIfCancellationRequested();

                    if (progress != null)
                    {
                        progress.Report(new RepairProgressInfo { Category = cat });
                    }

                    _settings.ReportGenerator.AddCategory(cat);
                    
                    var repairers = cat.GetRepairers();
                    foreach (var repairer in repairers)
                    {
                        // Results are unioned into one set, so an item found by several repairers
                        // appears once.
                        foundRepairs.AddRange(RunCore(repairer, scopes, cache, progress, cancellation));
                    }
                }

                // Reached only when every category has finished; the report is archived with
                // nothing appended.
                report = ArchiveReport(string.Empty, out reportDocId);
            }
            catch (Exception ex)
            {
                // Any exception, including cancellation, still produces an archived report with
                // the exception message appended. The try block assigns report as its last step,
                // so report is always null at this point. An exception from this second
                // ArchiveReport call is not caught.
                if (string.IsNullOrEmpty(report))
                {
                    report = ArchiveReport(ex.Message, out reportDocId);
                }
            }
            // Results are returned after a failure too; ItemsFoundOrRepaired then holds whatever
            // had been found before the exception.
            var results = new SystemIssuesRepairerResults()
                          {
                              Report = report,
                              ReportDocumentId = reportDocId,
                              ItemsFoundOrRepaired = foundRepairs,
                              Scopes = scopes,
                          };
            EnrichResults(results);
            return results;
        }
        
        /// <summary>
        /// Overridable step per repairer; here it only calls Find.
        /// </summary>
        protected virtual HashSet<ItemIdAndName> RunCore(IRepairer repairer, RepairScopes scopes, ICacheAnalyzerResults cache, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return repairer.Find(scopes, cache, progress, cancellation);
        }

        protected virtual void EnrichResults(SystemIssuesRepairerResults results)
        {
            results.FindOnly = true;
        }

        /// <summary>
        /// Builds a new RepairScopes instead of changing the input. Life cycle ids are checked one
        /// at a time against the permissions service. System task, system event and API task ids
        /// are each kept or dropped as a whole set by a single check. For example, if
        /// SystemTask.CanUserConfigure is false, every system task id is dropped, whatever the
        /// other checks return.
        /// </summary>
        private RepairScopes RemoveScopesUserDoesNotHaveRightsTo(RepairScopes scopes)
        {
            var rightsScopes = new RepairScopes();
            foreach (var id in scopes.LifeCycleIds)
            {
                if (LifeCycle.CanUserConfigure(_settings.PermissionsService, id))
                {
                    rightsScopes.LifeCycleIds.Add(id);
                }
            }

            if (SystemTask.CanUserConfigure(_settings.PermissionsService))
            {
                rightsScopes.SystemTaskIds.AddRange(scopes.SystemTaskIds);
            }

            if (SystemEvent.CanUserConfigure(_settings.PermissionsService))
            {
                rightsScopes.SystemEventIds.AddRange(scopes.SystemEventIds);
            }

            if (ApiTask.CanUserConfigure(_settings.PermissionsService))
            {
                rightsScopes.ApiTaskIds.AddRange(scopes.ApiTaskIds);
            }

            return rightsScopes;
        }

        /// <summary>
        /// Writes the report through WriteReportCore and appends the message after a blank line
        /// when it is not blank. It then archives the text under the localized description and
        /// returns the text, with the archive's document id in the out parameter.
        /// </summary>
        private string ArchiveReport(string appendMessage, out long documentId)
        {
            var sb = new System.Text.StringBuilder();
            string report;
            using (TextWriter writer = new StringWriter(sb))
            {
                WriteReportCore(_settings.ReportGenerator, writer);
                if (!string.IsNullOrWhiteSpace(appendMessage))
                {
                    writer.WriteLine();
                    writer.WriteLine(appendMessage);
                }
            }

            report = sb.ToString();
            var description = _settings.LocalizedStringProvider.GetString("STR_RC_WORKFLOW_SYS_ISSUES");
            documentId = _settings.DocumentArchivalService.ArchiveConfigurationReport(description, report);
            return report;
        }

        protected virtual void WriteReportCore(IReportGenerator generator, TextWriter writer)
        {
            generator.WriteFindOnlyReport(writer);
        }

        /// <summary>
        /// Each ICategory type needs a public constructor that takes the settings object, or
        /// Activator throws.
        /// </summary>
        private ICategory CreateCategoryInstance(Type type)
        {
            return (ICategory)Activator.CreateInstance(type, new object[] { _settings });
        }

        /// <summary>
        /// Memo of analyzer results for one run, with one dictionary per item kind keyed by item
        /// id; the four public methods differ only in the dictionary and analyzer they pass to
        /// Analyze.
        /// </summary>
        private class CacheAnalyzerResults : ICacheAnalyzerResults
        {
            private readonly Data.ILifeCycleAnalyzerDataAccess _lifeCycleDataAccess;
            private readonly Data.IApiTaskAnalyzerDataAccess _apiTaskDataAccess;
            private readonly Data.ISystemTaskAnalyzerDataAccess _systemTaskDataAccess;
            private readonly Data.ISystemEventAnalyzerDataAccess _systemEventDataAccess;
            private readonly Dictionary<long, ILifeCycleAnalyzerResults> _lifeCycleResults = new Dictionary<long, ILifeCycleAnalyzerResults>();
            private readonly Dictionary<long, IApiTaskAnalyzerResults> _apiTaskResults = new Dictionary<long, IApiTaskAnalyzerResults>();
            private readonly Dictionary<long, ISystemTaskAnalyzerResults> _systemTaskResults = new Dictionary<long, ISystemTaskAnalyzerResults>();
            private readonly Dictionary<long, ISystemEventAnalyzerResults> _systemEventResults = new Dictionary<long, ISystemEventAnalyzerResults>();

            public CacheAnalyzerResults(Data.ILifeCycleAnalyzerDataAccess lifeCycleDataAccess,
                                        Data.IApiTaskAnalyzerDataAccess apiTaskDataAccess,
                                        Data.ISystemTaskAnalyzerDataAccess systemTaskDataAccess,
                                        Data.ISystemEventAnalyzerDataAccess systemEventDataAccess
                                       )
            {
                _lifeCycleDataAccess = lifeCycleDataAccess;
                _apiTaskDataAccess = apiTaskDataAccess;
                _systemTaskDataAccess = systemTaskDataAccess;
                _systemEventDataAccess = systemEventDataAccess;
            }

            public ILifeCycleAnalyzerResults AnalyzeLifeCycle(long id, CancellationToken cancellation)
            {
                return Analyze(id, _lifeCycleResults, (i, c) => LifeCycleAnalyzer.Analyze(_lifeCycleDataAccess, i, c), cancellation);
            }

            public IApiTaskAnalyzerResults AnalyzeApiTask(long id, CancellationToken cancellation)
            {
                return Analyze(id, _apiTaskResults, (i, c) => ApiTaskAnalyzer.Analyze(_apiTaskDataAccess, i, c), cancellation);
            }

            public ISystemTaskAnalyzerResults AnalyzeSystemTask(long id, CancellationToken cancellation)
            {
                return Analyze(id, _systemTaskResults, (i, c) => SystemTaskAnalyzer.Analyze(_systemTaskDataAccess, i, c), cancellation);
            }

            public ISystemEventAnalyzerResults AnalyzeSystemEvent(long id, CancellationToken cancellation)
            {
                return Analyze(id, _systemEventResults, (i, c) => SystemEventAnalyzer.Analyze(_systemEventDataAccess, i, c), cancellation);
            }

            /// <summary>
            /// Returns the stored result for the id when there is one; otherwise it runs fnAnalyze
            /// and stores the result. A later call for the same id gets the stored result, even
            /// with a different token. If fnAnalyze throws, nothing is stored, so the next request
            /// for that id analyzes again.
            /// </summary>
            private Tresults Analyze<Tresults>(long id, Dictionary<long, Tresults> resultsMap, Func<long, CancellationToken, Tresults> fnAnalyze, CancellationToken cancellation) where Tresults : IActionRuleTaskListAnalzyerResults
            {
                Tresults results;
                if (!resultsMap.TryGetValue(id, out results))
                {
                    results = fnAnalyze(id, cancellation);
                    resultsMap.Add(id, results);
                }

                return results;
            }
        }
    }
}
