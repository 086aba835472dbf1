using System;
using Meldanix.Data;

namespace FenteLor
{
#pragma warning disable SA1649
    /// <summary>M2WColumnXAction - Generated code</summary>
    [Serializable]
    public sealed class m2wcolumnxaction : DataObject
    {
        /// <summary>Field definition for mwactionnum</summary>
        private long _mwactionnum;
        /// <summary>Field definition for columnconfignum</summary>
        private long _columnconfignum;

        /// <summary>Table name</summary>
        private static string _tableName;

        /// <summary>
        /// TableDefinition for the m2wcolumnxaction table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so a change to it reaches all
            // link objects.
            return _tableDef;
        }

        /// <summary>Foreign key to mwaction</summary>
        public long mwactionnum
        {
            get
            {
                return this._mwactionnum;
            }
            set
            {
                // The name passed here matches the column name in initTableDef and ColumnNames.
                // Keep them in step when renaming.
                this.setFieldIfDifferent(ref _mwactionnum, value, "mwactionnum");
            }
        }
        /// <summary>Foreign key to m2wcolumnconfig</summary>
        public long columnconfignum
        {
            get
            {
                return this._columnconfignum;
            }
            set
            {
                this.setFieldIfDifferent(ref _columnconfignum, value, "columnconfignum");
            }
        }

        /// <summary>
        /// Gets the name of the table used to store this object
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This follows the class name, so a class rename changes TableName but not the
                    // TableDefinition literal. Concurrent first calls write the same string.
                    _tableName = typeof(m2wcolumnxaction).Name;
                }

                return m2wcolumnxaction._tableName;
            }
        }

        /// <summary>
        /// Method to initialize the columns of the table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Fields are bound by reference, so mapped values skip the setters.
                objectMapper.MapColumn(ref _mwactionnum, Columns.MWACTIONNUM);
                objectMapper.MapColumn(ref _columnconfignum, Columns.COLUMNCONFIGNUM);
            });
        }
        /// <summary>Used to generate keys for certain legacy keys</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>Used to check if this type uses a custom GetNextKey method</summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>Initializes the table definition</summary>
        internal static TableDefinition initTableDef()
        {
            // The array sizes must equal the entries filled below. An extra column without
            // resizing throws during static initialization.
            var columns = new ColumnDefinition[2];
            var indices = new IndexDefinition[2];

            columns[0] = new ColumnDefinition("mwactionnum", DataType.Integer);
            // Property names the private field as text, and a field rename must update it.
            columns[0].Property = "_mwactionnum";
            // Neither column is primary and neither has a MaxNumKey, so SetMaxnumKey has nothing
            // to fill for this table.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("columnconfignum", DataType.Integer);
            columns[1].Property = "_columnconfignum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // Neither index is unique, so these definitions allow the same action and column pair
            // to be stored more than once.
            indices[0] = new IndexDefinition("m2wcolumnxaction1", new[] { columns[0] }, DbSpace.IndexPrimary);
            indices[1] = new IndexDefinition("m2wcolumnxaction2", new[] { columns[1] }, DbSpace.IndexPrimary);

            return new TableDefinition("m2wcolumnxaction", columns, indices, DbSpace.DataPrimary, typeof(m2wcolumnxaction), "dranerel");
        }
        /// <summary>Default constructor</summary>
        public m2wcolumnxaction()
        {
        }

        /// <summary>Metadata handles to the columns</summary>
        public static class Columns
        {
            /// <summary>Foreign key to mwaction</summary>
            public static readonly IntegerColumn MWACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mwactionnum", _tableDef);
            /// <summary>Foreign key to m2wcolumnconfig</summary>
            public static readonly IntegerColumn COLUMNCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("columnconfignum", _tableDef);
            /// <summary>All columns for the table</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MWACTIONNUM, COLUMNCONFIGNUM });
        }

        /// <summary>Strings for querying</summary>
        public static class ColumnNames
        {
            /// <summary>Field definition for mwactionnum</summary>
            public const string MWACTIONNUM = "mwactionnum";
            /// <summary>Field definition for columnconfignum</summary>
            public const string COLUMNCONFIGNUM = "columnconfignum";
        }
    }
#pragma warning restore SA1649
}
