/*
 * Maps the sapsendermap table, which pairs a character senderid key with a destinationnum, onto a
 * serializable DataObject. initTableDef builds the table definition once, Columns derives typed
 * handles from it, and InitializeColumns binds both fields to those handles by reference. Setters
 * go through setFieldIfDifferent under the property name.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
    [Serializable]
    public sealed class sapsendermap : DataObject
    {
        #region Accessors

        /// <summary>
        /// String primary key, 40 characters wide in initTableDef. It starts at the shared default
        /// string, so an object whose senderid is never set carries that value.
        /// </summary>
        private string _senderid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _destinationnum;

        public string senderid
        {
            get { return _senderid; }
            set { setFieldIfDifferent(ref _senderid, value, nameof(senderid)); }
        }

        public long destinationnum
        {
            get { return _destinationnum; }
            set { setFieldIfDifferent(ref _destinationnum, value, nameof(destinationnum)); }
        }

        #endregion Accessors

        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces the outer static initializer to run first.
            /// initTableDef does not reference Columns, which keeps that order valid.
            /// </summary>
            public static readonly CharColumn SENDERID = DatabaseColumn.Create<CharColumn>(ColumnNames.SENDERID, _tableDef);

            public static readonly IntegerColumn DESTINATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTINATIONNUM, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SENDERID, DESTINATIONNUM });
        }

        public static class ColumnNames
        {
            public const string SENDERID = "senderid";
            public const string DESTINATIONNUM = "destinationnum";
        }

        #region Instance and Table Definitions

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #endregion

        private static string _tableName;

        /// <summary>
        /// Cached on first read. It equals the table name literal in initTableDef only while the
        /// class name stays unchanged.
        /// </summary>
        public static string TableName =>
            _tableName ??= typeof(sapsendermap).Name;

        #region IDataObject Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _senderid, Columns.SENDERID);
                objectMapper.MapColumn(ref _destinationnum, Columns.DESTINATIONNUM);
            });
        }
        /// <summary>
        /// Left empty, so senderid is never generated here and keeps whatever the caller assigns.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }
        public override bool UseNonStandardKeyGeneration => false;

        #endregion IDataObject Methods

        internal static TableDefinition initTableDef()
        {
            var columns = new[] {
                new ColumnDefinition("senderid", DataType.Char, 40)
                {
                    Property = "_senderid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("destinationnum", DataType.Integer)
                {
                    Property = "_destinationnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // sapsendermap1 refers to senderid by position, as columns[0].
            var indexes = new[] {
                new IndexDefinition(
                    "sapsendermap1",
                    new[] { columns[0] },
                    DbSpace.IndexSpace)
                {
                    // Declared unique on the same column that is also the primary key.
                    IsUnique = true
                }
            };

            return new TableDefinition(
                "sapsendermap",
                columns,
                indexes,
                DbSpace.IndexSpace,
                typeof(sapsendermap),
                "dranerel");
        }
    }
}
