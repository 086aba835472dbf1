/*
 * Collects tablespaces keyed by logical name until Build passes them all to a DatabaseBuilder. Add
 * is the public path and rejects a name that is already present. Set is used by
 * CreationConfiguration and replaces an entry that already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Database;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Adds tablespaces to the database.
    /// </summary>
    public class TablespaceBuilder
    {
        /// <summary>
        /// The default comparer is case-sensitive, so "Data" and "DATA" are different keys unless
        /// addTablespace's own check catches them.
        /// </summary>
        internal Dictionary<string, Tablespace> Tablespaces { get; } = new Dictionary<string, Tablespace>();

        internal TablespaceBuilder()
        {
        }

        /// <summary>
        /// Adds a tablespace named tablespace to the database.
        /// </summary>
        public void Add(Tablespace tablespace)
        {
            addTablespace(tablespace);
        }

        internal void Set(Tablespace tablespace)
        {
            setTablespace(tablespace);
        }

        private void addTablespace(Tablespace tablespace)
        {
            Guard.VerifyArgumentNotNull(tablespace, nameof(tablespace));
            // The scan ignores case: with "Data" stored, adding "data" throws instead of creating
            // a second key.
            if (Tablespaces.Any(x => x.Key.Equals(tablespace.LogicalName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException($"The tablespace name {tablespace.LogicalName} already exists.");
            }
            Tablespaces.Add(tablespace.LogicalName, tablespace);
        }

        private void setTablespace(Tablespace tablespace)
        {
            Guard.VerifyArgumentNotNull(tablespace, nameof(tablespace));
            // This lookup is case-sensitive: with only "Data" stored, Set with "data" throws.
            if (Tablespaces.ContainsKey(tablespace.LogicalName))
            {
                Tablespaces[tablespace.LogicalName] = tablespace;
            }
            else
            {
                throw new ArgumentException($"The tablespace {tablespace.LogicalName} does not exist in builder.");
            }
        }

        internal void Build(DatabaseBuilder builder)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // Hands over every stored tablespace at once; an empty builder passes an empty
            // collection.
            builder.AddTableSpaceRange(Tablespaces.Values);
        }
    }
}
