/*
 * Records what a scope migration changed and renders it as a plain-text report. Callers first
 * record items through AddItemSubScopeUpdated and AddDeletedOrphanItem, which fill two
 * dictionaries keyed by the item the entries were scoped to and two flat orphan lists. WriteReport
 * then reads that state without changing it. The report opens with a header naming the date and
 * user. It then gives one section per kind with an entry per scoped-to item sorted by name, each
 * split into actions, rules and task lists, followed by the deleted orphans split the same way.
 * Kinds other than SystemTask and SystemEvent are dropped silently.
 */
namespace Meldanix.Workflow.Cca.Migrations.Scope
{
    using ExternalDependencies;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class ScopeMigrationReportGenerator : IScopeMigrationReportGenerator
    {
        /// <summary>
        /// Heading1Line frames the report header, Heading2Line frames each section and orphan
        /// block, and the shorter Heading3Line frames each scoped-to item.
        /// </summary>
        private const string Heading1Line = "================================================================================";
        private const string Heading2Line = "--------------------------------------------------------------------------------";
        private const string Heading3Line = "----------------------------------------------------------------------";
        /// <summary>
        /// _userId is resolved to a display name only when the header is written, so the report
        /// shows the name current at write time.
        /// </summary>
        private readonly IClock _clock;
        private readonly ILocalizedStringProvider _localizedStringProvider;
        private readonly IUserInfoProvider _userInfoProvider;
        private readonly long _userId;

        /// <summary>
        /// Entries for one scoped-to item merge under a single key only when their IdAndName keys
        /// compare equal.
        /// </summary>
        private readonly Dictionary<IdAndName, List<ItemIdAndName>> _systemTaskItemsSubScopeSet = new Dictionary<IdAndName, List<ItemIdAndName>>();
        private readonly Dictionary<IdAndName, List<ItemIdAndName>> _systemEventItemsSubScopeSet = new Dictionary<IdAndName, List<ItemIdAndName>>();

        /// <summary>
        /// Orphans are kept per kind in the order they were added, and are split by ItemKind only
        /// when written.
        /// </summary>
        private readonly List<ItemIdAndName> _deletedOrphanSystemTaskItems = new List<ItemIdAndName>();
        private readonly List<ItemIdAndName> _deletedOrphanSystemEventItems = new List<ItemIdAndName>();

        public ScopeMigrationReportGenerator(
            IClock clock,
            ILocalizedStringProvider localizedStringProvider,
            IUserInfoProvider userInfoProvider,
            long userId)
        {
            _clock = clock;
            _localizedStringProvider = localizedStringProvider;
            _userInfoProvider = userInfoProvider;
            _userId = userId;
        }

        /// <summary>
        /// Appends the batch to any earlier batch for the same scopedTo. An empty batch still
        /// creates the key, which makes IsReportEmpty return false. In that case the kind's section
        /// heading is written, but that key gets no entry.
        /// </summary>
        public void AddItemSubScopeUpdated(ScopeMigrationKind kind, IdAndName scopedTo, IEnumerable<ItemIdAndName> items)
        {
            // Must run before the switch so that the indexer below finds a list instead of
            // throwing KeyNotFoundException.
            EnsureScopeToDictionariesCreated(kind, scopedTo);
            switch(kind)
            {
                case ScopeMigrationKind.SystemTask:
                    _systemTaskItemsSubScopeSet[scopedTo].AddRange(items);
                    break;
                case ScopeMigrationKind.SystemEvent:
                    _systemEventItemsSubScopeSet[scopedTo].AddRange(items);
                    break;
            }
        }

        /// <summary>
        /// Adds an empty list for scopedTo only when none exists, so items recorded earlier are
        /// kept; the out values are never used.
        /// </summary>
        private void EnsureScopeToDictionariesCreated(ScopeMigrationKind kind, IdAndName scopedTo)
        {
            switch(kind)
            {
                case ScopeMigrationKind.SystemTask:
                    if(!_systemTaskItemsSubScopeSet.TryGetValue(scopedTo, out List<ItemIdAndName> taskItems))
                    {
                        _systemTaskItemsSubScopeSet.Add(scopedTo, new List<ItemIdAndName>());
                    }
                    break;
                case ScopeMigrationKind.SystemEvent:
                    if(!_systemEventItemsSubScopeSet.TryGetValue(scopedTo, out List<ItemIdAndName> eventItems))
                    {
                        _systemEventItemsSubScopeSet.Add(scopedTo, new List<ItemIdAndName>());
                    }
                    break;
            }
        }

        /// <summary>
        /// No duplicate check: adding the same orphan twice lists it twice.
        /// </summary>
        public void AddDeletedOrphanItem(ScopeMigrationKind kind, ItemIdAndName orphanItem)
        {
            switch(kind)
            {
                case ScopeMigrationKind.SystemTask:
                    _deletedOrphanSystemTaskItems.Add(orphanItem);
                    break;
                case ScopeMigrationKind.SystemEvent:
                    _deletedOrphanSystemEventItems.Add(orphanItem);
                    break;
            }
        }

        /// <summary>
        /// True only when all four collections are empty; a key holding an empty list counts as
        /// content.
        /// </summary>
        private bool IsReportEmpty()
        {
            return _systemTaskItemsSubScopeSet.Count == 0 &&
                   _systemEventItemsSubScopeSet.Count == 0 &&
                   _deletedOrphanSystemTaskItems.Count == 0 &&
                   _deletedOrphanSystemEventItems.Count == 0;
        }

        /// <summary>
        /// The output order is fixed: header, system task sections, system event sections, then
        /// orphaned system task items and orphaned system event items. Each section writer writes
        /// nothing when it has nothing to show.
        /// </summary>
        public void WriteReport(TextWriter writer)
        {
            WriteHeader(writer);
            // With nothing recorded, the report is just the header plus one localized no-items
            // line.
            if(IsReportEmpty())
            {
                writer.WriteLine(_localizedStringProvider.GetString(nameof(Content.STR_RC_NO_ITEMS_TO_MIGRATE)));
                return;
            }

            WriteSubScopesSet(writer,
                              _localizedStringProvider.GetString(nameof(Content.STR_RC_SYSTEM_TASKS)),
                              _systemTaskItemsSubScopeSet);

            WriteSubScopesSet(writer,
                              _localizedStringProvider.GetString(nameof(Content.STR_RC_SYSTEM_EVENTS)),
                              _systemEventItemsSubScopeSet);

            WriteDeletedOrphansSection(writer,
                                       _localizedStringProvider.GetString(nameof(Content.STR_RC_ORPHANED_SYSTASKS_ITEMS)),
                                       _deletedOrphanSystemTaskItems);
            WriteDeletedOrphansSection(writer,
                                       _localizedStringProvider.GetString(nameof(Content.STR_RC_ORPHANED_SYSEVENTS_ITEMS)),
                                       _deletedOrphanSystemEventItems);
        }

        private void WriteHeader(TextWriter writer)
        {
            writer.WriteLine(Heading1Line);
            writer.WriteLine(_localizedStringProvider.GetString(nameof(Content.STR_RC_WF_SCOPE_MIGRATION_REPORT)));
            writer.WriteLine();
            // The date and user lines are localized format strings, each given one argument: the
            // clock's current time and the user's display name.
            writer.WriteLine(_localizedStringProvider.GetString(nameof(Content.STR_RC_DATE_COLON_PARAM),
                                                                _clock.GetDateTime()));
            writer.WriteLine(_localizedStringProvider.GetString(nameof(Content.STR_RC_USER_COLON_PARAM),
                                                                _userInfoProvider.GetDisplayName(_userId)));
            writer.WriteLine(Heading1Line);
            writer.WriteLine();
        }

        private void WriteSubScopesSetHeading(TextWriter writer, string heading)
        {
            writer.WriteLine(Heading2Line);
            writer.WriteLine(heading);
            writer.WriteLine(Heading2Line);
            writer.WriteLine();
        }

        /// <summary>
        /// Prints the item as "[id] name", for example "[42] Approve" for Id 42 and Name Approve,
        /// between two Heading3Line rules.
        /// </summary>
        private void WriteSubScopesSetHeadingForScopedItem(TextWriter writer, IdAndName scopedTo)
        {
            writer.WriteLine(Heading3Line);
            writer.WriteLine($"[{scopedTo.Id}] {scopedTo.Name}");
            writer.WriteLine(Heading3Line);
        }

        /// <summary>
        /// Writes one kind's section: a framed title, then each scoped-to item ordered by Name,
        /// each followed by its actions, rules and task lists.
        /// </summary>
        private void WriteSubScopesSet(
            TextWriter writer,
            string heading,
            Dictionary<IdAndName, List<ItemIdAndName>> map)
        {
            // A kind with no keys writes nothing, not even its title.
            if(map.Any())
            {
                WriteSubScopesSetHeading(writer, heading);

                // OrderBy is a stable sort, so scoped-to items that share a name keep their
                // relative dictionary order.
                foreach(KeyValuePair<IdAndName, List<ItemIdAndName>> kvp in map.OrderBy(o => o.Key.Name))
                {
                    // Skips a key whose list is empty, so an empty batch leaves no item heading.
                    if(kvp.Value.Count == 0)
                    {
                        continue;
                    }

                    IdAndName scopedTo = kvp.Key;

                    WriteSubScopesSetHeadingForScopedItem(writer, scopedTo);

                    // Fixed subsection order of actions, rules, task lists. Items of any other
                    // ItemKind under a scoped-to item are never printed.
                    Tuple<string, ItemKind>[] sections =
                    {
                        Tuple.Create(nameof(Content.STR_OS_ACTIONS), ItemKind.Action),
                        Tuple.Create(nameof(Content.STR_RC_RULES), ItemKind.Rule),
                        Tuple.Create(nameof(Content.STR_RC_TASK_LISTS), ItemKind.TaskList),
                    };

                    foreach(Tuple<string, ItemKind> pair in sections)
                    {
                        // Resolves to the IEnumerable overload, which drops subsections with no
                        // matching items; map[scopedTo] is the same list as kvp.Value.
                        WriteSubScopesSet(
                            writer,
                            _localizedStringProvider.GetString(pair.Item1),
                            map[scopedTo].Where(o => o.Kind == pair.Item2));
                    }
                }
            }
        }

        /// <summary>
        /// Prints each item as " - [id] name" in stored order, for example " - [7] Notify", then
        /// one blank line. It writes nothing when items is empty.
        /// </summary>
        private void WriteSubScopesSet(TextWriter writer, string heading, IEnumerable<ItemIdAndName> items)
        {
            if(items.Any())
            {
                writer.WriteLine(heading);
                foreach(ItemIdAndName item in items)
                {
                    writer.WriteLine($" - [{item.Id}] {item.Name}");
                }
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Unlike the scoped sections, the orphan title has no blank line after its frame, and
        /// items are not grouped by scoped-to item.
        /// </summary>
        private void WriteDeletedOrphansSection(
            TextWriter writer,
            string heading,
            IEnumerable<ItemIdAndName> items)
        {
            // The check covers all kinds, so a list holding only items of other kinds still writes
            // the framed title, with no subsections under it.
            if(!items.Any())
            {
                return;
            }

            writer.WriteLine(Heading2Line);
            writer.WriteLine(heading);
            writer.WriteLine(Heading2Line);

            // Local helper that behaves like the IEnumerable WriteSubScopesSet overload and
            // captures writer.
            void Write(string subHeading, IEnumerable<ItemIdAndName> subItems)
            {
                if(subItems.Any())
                {
                    writer.WriteLine(subHeading);
                    foreach(ItemIdAndName item in subItems)
                    {
                        writer.WriteLine($" - [{item.Id}] {item.Name}");
                    }
                    writer.WriteLine();
                }
            }

            // Uses the same action, rule, task list order as the scoped sections.
            Write(_localizedStringProvider.GetString(nameof(Content.STR_OS_ACTIONS)),
                  items.Where(o => o.Kind == ItemKind.Action));
            Write(_localizedStringProvider.GetString(nameof(Content.STR_RC_RULES)),
                  items.Where(o => o.Kind == ItemKind.Rule));
            Write(_localizedStringProvider.GetString(nameof(Content.STR_RC_TASK_LISTS)),
                  items.Where(o => o.Kind == ItemKind.TaskList));
        }
    }
}
