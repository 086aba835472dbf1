using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.ChangeControl.Shared.Tags;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Graph {
    /// <summary>
    /// Directed graph of table dependencies built from reference and link tags; tables are nodes
    /// and each Connection runs from First (the referencing table) to Second (the referenced
    /// table).
    /// </summary>
    public sealed class TableGraph {
        /// <summary>
        /// Generates a table graph for an archivable type definition by using the associated tables and base table.
        /// </summary>
        public static TableGraph GenerateGraph(IETypeDefinitionBase typeDef) {
            // Types that are configured for a custom handler or that are ignored by the type definition
            IEnumerable<string> configuredTables = typeDef.AssociatedItems
                .Where(
                    (AssociatedItemDefinition associated) =>
                        associated.ReplacementBehavior == ReplacementBehavior.Custom || associated.ReplacementBehavior == ReplacementBehavior.Ignore)
                .Select((associated) => associated.TableName);

            // Table graph of the associated tables and the base table to generate from
            var baseGraph = GenerateGraph(typeDef.AssociatedTables.Append(typeDef.BaseTableDefinition.TableName));

            // Only the tables from the complete table graph that are associated by the type def with custom tables to ignore removed
            var subset = new TableGraph(
                baseGraph._tables,
                baseGraph._incomingConnections,
                baseGraph._outgoingConnections,
                configuredTables.Append(typeDef.BaseTableDefinition.TableName).ToHashSet());

            // The subset is checked against its own full table set, so any custom or ignored table
            // that reaches an associated table other than the base table or another ignored table
            // throws here.
            VerifyIgnoredTables(subset, typeDef.BaseTableDefinition.TableName, subset._tables);

            return subset;
        }

        /// <summary>
        /// Generates a complete table graph using the information defined by <see cref="TableTagManager"/>
        /// </summary>
        public static TableGraph GenerateCompleteGraph() {
            // Covers every table known to the tag manager with nothing ignored, so all connections
            // stay walkable.
            return GenerateGraph(TableTagManager.AllTables);
        }

        /// <summary>
        /// Internal generator for table graphs from a set of tables.
        /// </summary>
        private static TableGraph GenerateGraph(IEnumerable<string> allTables) {
            /* to avoid confusion, a reference constraint means that when A references B, A is
             * the dependant table and cannot be deleted with out first deleting row from A */

            // All references from table = reference constraint -> referenced table
            IEnumerable<Connection> refConstraints = GetReferenceConnections(allTables);

            // All adhoc links from table - > linked table
            IEnumerable<Connection> adhocConstraints = GetLinkConnections(allTables);

            // Distinct drops duplicates when a reference tag and a link tag yield the same
            // connection, so each edge appears once in both lookups.
            IEnumerable<Connection> linkConstraints = refConstraints.Concat(adhocConstraints).Distinct();

            // Incoming is keyed by the referenced table and outgoing by the referencing table;
            // indexing either lookup with an unknown table gives an empty sequence, not an
            // exception.
            return new TableGraph(
                allTables.ToHashSet(),
                linkConstraints.ToLookup((Connection c) => c.Second),
                linkConstraints.ToLookup((Connection c) => c.First),
                new HashSet<string>());
        }

        /// <summary>
        /// Yields one connection per reference-tagged column of each table.
        /// </summary>
        private static IEnumerable<Connection> GetReferenceConnections(IEnumerable<string> allTables) {
            return allTables.Select((table) => (table, tags: TableTagManager.GetTableTags(table)))
                .SelectMany(
                    (table) => table.tags.GetTagsOfType(ImportExportTag.Reference),
                    (table, columnTag) => Connection.Reference(table.table, columnTag));
        }

        /// <summary>
        /// Each link or map-only link column yields two connections from Connection.Link, and both
        /// are added to the graph.
        /// </summary>
        private static IEnumerable<Connection> GetLinkConnections(IEnumerable<string> allTables) {
            return allTables.Select((table) => (table, tags: TableTagManager.GetTableTags(table)))
                .SelectMany((table) => table.tags.GetTagsOfType(ImportExportTag.Link).Concat(table.tags.GetTagsOfType(ImportExportTag.MapOnlyLink)), (table, columnTag) => (table, columnTag))
                .Select((table) => (table, connections: Connection.Link(table.table.table, table.columnTag)))
                .SelectMany((table) => new[] { table.connections.Item1, table.connections.Item2 }, (table, connection) => connection);
        }

        /// <summary>
        /// Verifies that every table with custom handling that has a connects to a table with ignore is also connected to the base table
        /// </summary>
        private static void VerifyIgnoredTables(TableGraph graph, string baseTable, HashSet<string> associatedTables) {
            // The base table is skipped as a source, since only its handling may implicitly
            // continue to other tables.
            IEnumerable<string> errorTables = graph._tablesToIgnore.Where((string table) => !table.Equals(baseTable, StringComparison.OrdinalIgnoreCase))
                .SelectMany((table) => graph._outgoingConnections[table], (string table, Connection outgoing) => (table, outgoing))
                /* Make sure that only connections to associated tables are evaluated */
                .Where((a) => associatedTables.Contains(a.outgoing.Second))
                /* Ignore for connections to tables that are ignored */
                .Where((a) => !graph._tablesToIgnore.Contains(a.outgoing.Second))
                /* Ignore for connections back down to base table */
                .Where((a) => !a.outgoing.Second.Equals(baseTable, StringComparison.OrdinalIgnoreCase))
                .Select((a) => a.outgoing.Second);

            // Any one offending connection fails generation; duplicates are removed only when
            // building the message.
            if (errorTables.Any()) {
                throw new InvalidOperationException(
                    // only handling of base table should implicitly continue to the base table,
                    // since a level 2 shared table would still need to be manually coded
                    "The following associated tables had automatic handling specified on replace, " +
                    " but are referenced by a table with custom handling. Any table with" +
                    " non custom handling must have a path to the base table" +
                    $"on which all tables have non custom handling." +
                    $"Ensure the following tables are configured correctly in the type definition:\n" +
                    $"{errorTables.Distinct().Aggregate(string.Empty, (l, r) => $"{l}\n{r}")}");
            }
        }

        /// <summary>
        /// The lookups are shared with the graph they came from, not copied, so a subset differs
        /// from its source only in its table set and ignore set.
        /// </summary>
        private TableGraph(HashSet<string> tables, ILookup<string, Connection> incoming, ILookup<string, Connection> outgoing, HashSet<string> toIgnore) {
            _tables = tables;
            _tablesToIgnore = toIgnore;
            _outgoingConnections = outgoing;
            _incomingConnections = incoming;
        }

        /// <summary>
        /// Retrieves the connections in between the two tables
        /// </summary>
        public IEnumerable<Connection> GetConnections(string first, string second) {
            // Returns connections in both directions between the two tables; an empty result means
            // the tables are not directly connected.
            return _outgoingConnections[first].Where((c) => c.Second.Equals(second, StringComparison.OrdinalIgnoreCase))
                .Concat(_outgoingConnections[second]
                .Where((c) => c.Second.Equals(first, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Connections whose Second is the given table, that is, tables that reference it.
        /// </summary>
        public IEnumerable<Connection> GetIncoming(string table) {
            return _incomingConnections[table];
        }

        /// <summary>
        /// Connections whose First is the given table, that is, tables it references.
        /// </summary>
        public IEnumerable<Connection> GetOutgoing(string table) {
            return _outgoingConnections[table];
        }

        /// <summary>
        /// Gets all the connections through a table.
        /// </summary>
        public IEnumerable<Connection> GetConnections(string table) {
            // Empty when the table has no connections, so callers need not check membership first.
            return _incomingConnections[table].Concat(_outgoingConnections[table]);
        }

        /// <summary>
        /// Breadth-first search over connections in either direction, so the first path found has
        /// the fewest connections. Each table is expanded at most once, so the search ends even
        /// when the last table cannot be reached.
        /// </summary>
        public IEnumerable<Connection> GetShortestPath(string first, string last) {
            var connections = new Queue<IEnumerable<Connection>>();
            var expandedTables = new HashSet<string> { first };
            foreach (Connection connection in GetConnections(first)) {
                connections.Enqueue(new Connection[] { connection });
            }

            while (connections.Count > 0) {
                var currentPath = connections.Dequeue();
                // A path reaches a table through either end of its last connection, since
                // direction is ignored.
                string[] tables = { currentPath.Last().First, currentPath.Last().Second };

                if (tables.Any((t) => t.Equals(last, StringComparison.OrdinalIgnoreCase))) {
                    return currentPath;
                }

                foreach (IEnumerable<Connection> c in tables.Where((t) => expandedTables.Add(t)).SelectMany((t) => GetConnections(t).Select((c) => currentPath.Append(c))).ToList()) {
                    connections.Enqueue(c);
                }
            }

            // Reached only when first has no connections or every path dies out without reaching
            // the last table.
            return Enumerable.Empty<Connection>();
        }

        /// <summary>
        /// Gets a collection of table name and primary keys that need to be deleted
        /// </summary>
        /// <param name="replacedObject">The object that was replaced at the start of the tree</param>
        public IEnumerable<ObjectIdentifier> GetIdentifiersToDelete(ObjectIdentifier replacedObject, IEngineReader dataAccess) {
            // Reads the rows of an identifier and pulls one column as strings, so the recursion
            // can follow adhoc links by value.
            Func<(ObjectIdentifier identifier, string columnName), IEnumerable<string>> getColumnValues = (tuple) => dataAccess.GetRows(tuple.identifier)
                    .Select((DatabaseRow row) => row.GetColumnAsString(tuple.columnName)).AsEnumerable();

            // Memoizing means repeated lookups for the same identifier and column hit the reader
            // only once per call.
            var memoized = getColumnValues.Memoize();

            var processedIdentifiers = new HashSet<ObjectIdentifier>();
            // The start object itself is never added, so the result holds only dependants reached
            // from it.
            GetIdentifiersToDelete(replacedObject, (identifier, columnName) => memoized((identifier, columnName)), processedIdentifiers);

            return processedIdentifiers;
        }

        /// <summary>
        /// Internal recursive implementation of getting identifiers to delete
        /// </summary>
        private void GetIdentifiersToDelete(ObjectIdentifier replacedIdentifier, Func<ObjectIdentifier, string, IEnumerable<string>> getColumnValues, HashSet<ObjectIdentifier> processedIdentifiers) {
            // Only connections into tables of this graph that are not ignored are followed, which
            // stops the walk at custom-handled tables.
            IEnumerable<Connection> outgoing = _outgoingConnections[replacedIdentifier.TableName]
                .Where((connection) => _tables.Contains(connection.Second))
                .Where((connection) => !_tablesToIgnore.Contains(connection.Second));

            // A connection is a reference connection if the referencing column is equal to the replaced object column
            //   and the replaced column value was used to import the object
            IEnumerable<ObjectIdentifier> referenceConnections = outgoing.Where((connection) => connection.ReferenceColumn.ToString().Equals(replacedIdentifier.ColumnName))
                .Select((connection) => new ObjectIdentifier(connection.Second, connection.ReferencedColumn, replacedIdentifier.ColumnValue));

            // A connection is a adhoc connection if the referencing column is not equal to the replaced object column
            //   meaning a column in the current replaced identifier was used to create/update this identifier and it should
            //   be checked if it was actually used in an import and not just created manually on BIS
            IEnumerable<ObjectIdentifier> adhocConnections = outgoing
                .Where((connection) => !connection.ReferenceColumn.ToString().Equals(replacedIdentifier.ColumnName))
                .SelectMany((connection) => getColumnValues(replacedIdentifier, connection.ReferenceColumn.ToString()),
                            (connection, columnValue) => new ObjectIdentifier(connection.Second, connection.ReferencedColumn, columnValue));

            // HashSet.Add returns false for identifiers already seen, which blocks cycles and
            // repeat work. ToList forces the filter before recursing so the set is not changed
            // while it is still being enumerated.
            foreach (ObjectIdentifier identifier in referenceConnections.Concat(adhocConnections)
                                                                        .Where(
                                                                            (id) => processedIdentifiers.Add(id)).ToList()) {
                // Depth-first; recursion depth grows with the length of the dependency chain.
                GetIdentifiersToDelete(identifier, getColumnValues, processedIdentifiers);
            }
        }

        // The tables for this table graph
        private readonly HashSet<string> _tables;

        // Tables to not process
        private readonly HashSet<string> _tablesToIgnore;

        /// <summary>
        /// Mapping of <c>Table -> Connections going out of that table</c>
        /// </summary>
        private readonly ILookup<string, Connection> _outgoingConnections;

        /// <summary>
        /// Mapping of <c>Table -> Connections coming into that table</c>
        /// </summary>
        private readonly ILookup<string, Connection> _incomingConnections;
    }
}
