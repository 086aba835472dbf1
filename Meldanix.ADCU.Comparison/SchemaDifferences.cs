using Meldanix.Data;
using Meldanix.Data.Database;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// This class contains all the differences between the current database and what is defined in the schema dll.
    /// </summary>
    public class SchemaDifferences {

        DatabaseBuilder _databaseBuilder;
        List<Table> _missingTables = new List<Table>();
        List<TableDifferences> _tableDifferences = new List<TableDifferences>();

        internal SchemaDifferences(DatabaseBuilder databaseBuilder) {
            Guard.VerifyArgumentNotNull(databaseBuilder, nameof(databaseBuilder));
            _databaseBuilder = databaseBuilder;
        }

        /// <summary>
        /// A list of tables that are missing from the database but are defined in the schema dll.
        /// </summary>
        public IEnumerable<Table> MissingTables {
            get { return _missingTables; }
        }

        /// <summary>
        ///A list of tables with missing indexes and columns defined in the schema dll.
        /// </summary>
        public IEnumerable<TableDifferences> TableDifferences {
            get { return _tableDifferences; }
        }

        public bool AnyDifferences {
            // Missing tables count as differences, but GenerateScript handles only
            // TableDifferences.
            get { return MissingTables.Any() || TableDifferences.Any(); }
        }

        internal void AddTableDifferences(TableDifferences tableDifferences) {
            Guard.VerifyArgumentNotNull(tableDifferences, nameof(tableDifferences));
            _tableDifferences.Add(tableDifferences);
        }

        internal void AddMissingTables(Table table) {
            Guard.VerifyArgumentNotNull(table, nameof(table));
            _missingTables.Add(table);
        }

        /// <summary>
        /// Generates the script of changes which are needed to update the structure of the existing database to the
        /// structure defined in the schema dll.
        /// </summary>
        /// <returns>A string containing the generated script.</returns>
        public string GenerateScript() {
            // Each table writes its changes into the shared builder first. The script is generated
            // only after every table has been added.
            foreach (TableDifferences tableDifferences in TableDifferences) {
                tableDifferences.SetDatabaseBuilder(_databaseBuilder);
            }
            return _databaseBuilder.GenerateScript();
        }

    }

}
