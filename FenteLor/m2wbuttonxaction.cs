/*
 * Maps rows of the m2wbuttonxaction table, each pairing an mwbuttonnum with an mwactionnum, onto a
 * DataObject. It follows the same pattern as the neighbouring table classes: a shared static
 * definition from initTableDef, column handles created against it, setters that go through the
 * base class, and a field mapping in InitializeColumns. It declares no primary key and generates
 * no key.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class m2wbuttonxaction : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            public static readonly IntegerColumn MWBUTTONNUM = DatabaseColumn.Create<IntegerColumn>("mwbuttonnum", _tableDef);
            public static readonly IntegerColumn MWACTIONNUM = DatabaseColumn.Create<IntegerColumn>("mwactionnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                                          MWBUTTONNUM,MWACTIONNUM
                                                                      });
        }
        public static class ColumnNames
        {
            public const string MWBUTTONNUM = "mwbuttonnum";
            public const string MWACTIONNUM = "mwactionnum";
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Both columns default to 0 and neither is marked primary, so a row is identified only by
        /// the pair of values the caller sets.
        /// </summary>
        private long _mwbuttonnum = 0;
        /// <summary>
		/// Get/set the _mwbuttonnum value
		/// </summary>
		public long mwbuttonnum
        {
            get
            {
                return _mwbuttonnum;
            }
            set
            {
                setFieldIfDifferent(ref _mwbuttonnum, value, ColumnNames.MWBUTTONNUM);
            }
        }
        private long _mwactionnum = 0;
        /// <summary>
		/// Get/set the _mwactionnum value
		/// </summary>
		public long mwactionnum
        {
            get
            {
                return _mwactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _mwactionnum, value, ColumnNames.MWACTIONNUM);
            }
        }
        private static string _tableName = null;
        /// <summary>
        /// Gets the listed table name. 
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(m2wbuttonxaction).Name;
                return _tableName;
            }
        }
        /// <summary>
        /// Binds both fields by reference, so loaded values land in the fields without going
        /// through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _mwbuttonnum, Columns.MWBUTTONNUM);
                objectMapper.MapColumn(ref _mwactionnum, Columns.MWACTIONNUM);
            });
        }

        /// <summary>
        /// Empty because this table has no generated key column. Callers set both numbers
        /// themselves, and a 0 left in either is saved as 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Declares two non-key integer columns and one non-unique index on mwbuttonnum, which
        /// serves lookups of the actions linked to a button. Nothing in these definitions stops the
        /// same pair from being stored twice.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[2];
            columnDefinitions[0] = new ColumnDefinition("mwbuttonnum", DataType.INTEGER) { Property = "_mwbuttonnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[1] = new ColumnDefinition("mwactionnum", DataType.INTEGER) { Property = "_mwactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            IndexDefinition[] indexDefinitions = new IndexDefinition[1];
            indexDefinitions[0] = new IndexDefinition("m2wbuttonxaction1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Default);
            return new TableDefinition("m2wbuttonxaction", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(m2wbuttonxaction), "dranerel");
        }
    }
}
