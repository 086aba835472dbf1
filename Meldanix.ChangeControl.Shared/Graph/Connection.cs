/*
 * Describes a directed edge between database tables, running from one table's reference column to
 * a key column of another table. The two factories build edges from import/export column tags:
 * Reference yields one edge toward the referenced table, and Link yields a forward edge together
 * with its reverse. GetAssociatedIdentifiers follows an edge for a concrete instance, and equality
 * over all four members lets edges be compared by value.
 */
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.Graph
{
    public class Connection : IEquatable<Connection>
    {
        public static Connection Reference(string table, ColumnTag referenceTag)
        {
            // Only Reference tags are accepted here, while Link and MapOnlyLink tags must go
            // through Link.
            if (referenceTag.TagType != ImportExportTag.Reference)
            {
                throw new ArgumentException("Expected tag of type reference");
            }

            var refTableTag = TableTagManager.GetTableTags(referenceTag.ReferencedTable.TableName);

            // The referenced side uses the max-num key column that the referenced table's tags
            // report.
            return new Connection(
                table, referenceTag.ReferencedTable.TableName, referenceTag.Name, refTableTag.GetMaxNumKeyColumn());
        }

        public static Tuple<Connection, Connection> Link(string table, ColumnTag linkTag)
        {
            // MapOnlyLink tags are handled the same way as Link tags here.
            if (linkTag.TagType != ImportExportTag.Link && linkTag.TagType != ImportExportTag.MapOnlyLink)
            {
                throw new ArgumentException("Expected tag of type link");
            }
            var linkTableTag = TableTagManager.GetTableTags(linkTag.ReferencedTable.TableName);

            var first = new Connection(
                table, linkTag.ReferencedTable.TableName, linkTag.Name, linkTableTag.GetMaxNumKeyColumn());
            // The reverse edge swaps both the tables and the columns, so the pair can be traversed
            // from either end.
            var second = new Connection(
                linkTag.ReferencedTable.TableName, table, linkTableTag.GetMaxNumKeyColumn(), linkTag.Name);

            return Tuple.Create(first, second);
        }

        public string First { get; }

        public string Second { get; }

        public DatabaseColumn ReferenceColumn { get; }

        public DatabaseColumn ReferencedColumn { get; }

        private Connection(
            string first, string second, DatabaseColumn reference, DatabaseColumn referenced)
        {
            First = first;
            Second = second;
            ReferenceColumn = reference;
            ReferencedColumn = referenced;
        }

        /// <summary>
        /// Each value stored under First and ReferenceColumn in the instance becomes an identifier
        /// for a row in Second keyed by ReferencedColumn. For example, values 7 and 9 yield two
        /// identifiers in Second.
        /// </summary>
        public IEnumerable<ObjectIdentifier> GetAssociatedIdentifiers(TypeInstance instance) =>
            instance.GetValues(First, ReferenceColumn)
                .Select(r => new ObjectIdentifier(Second, ReferencedColumn, r));

        /// <summary>
        /// Equality compares a tuple of all four members, and GetHashCode hashes the same tuple, so
        /// equal connections hash alike.
        /// </summary>
        public bool Equals(Connection other) => (First, Second, ReferenceColumn, ReferencedColumn)
            .Equals((other.First, other.Second, other.ReferenceColumn, other.ReferencedColumn));

        public override int GetHashCode() => (First, Second, ReferenceColumn, ReferencedColumn).GetHashCode();
    }
}
