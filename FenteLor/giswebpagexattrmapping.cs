/*
 * Represents a link row in giswebpagexattrmapping that pairs a giswebpageconfnum with a
 * gisattrmapnum. The static definition has two integer columns, neither of them primary, and one
 * index on giswebpageconfnum. The Columns objects are bound to that definition, and
 * InitializeColumns ties both fields to them for the mapper. No key is generated, because
 * SetMaxnumKey is empty.
 */
using System;
using System.Data.Common;
using Microsoft.Extensions.Logging;

using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable]
	public sealed class giswebpagexattrmapping : DataObject
	{
		// Storage variables

		private long _giswebpageconfnum;
		private long _gisattrmapnum;

        // TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Table name
        private static string _tableName;

		public giswebpagexattrmapping()
		{
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public readonly static IntegerColumn GISWEBPAGECONFNUM = DatabaseColumn.Create<IntegerColumn>("giswebpageconfnum", _tableDef);
            public readonly static IntegerColumn GISATTRMAPNUM     = DatabaseColumn.Create<IntegerColumn>("gisattrmapnum", _tableDef);
            public readonly static AllColumns    All               = DatabaseColumn.Create(new DatabaseColumn[] { GISWEBPAGECONFNUM, GISATTRMAPNUM, });
        }

        public static class ColumnNames
        {
            public const string GISWEBPAGECONFNUM = "giswebpageconfnum";
            public const string GISATTRMAPNUM = "gisattrmapnum";
        }

		public long giswebpageconfnum
		{
			get { return _giswebpageconfnum; }
			set { setFieldIfDifferent(ref _giswebpageconfnum, value, "giswebpageconfnum"); }
		}

		public long gisattrmapnum
		{
			get { return _gisattrmapnum; }
			set { setFieldIfDifferent(ref _gisattrmapnum, value, "gisattrmapnum"); }
		}

        public static string TableName
        {
            get
            {
                if (_tableName != null) return _tableName;
                // Returns the cached type name, which matches the literal in initTableDef only
                // while the class keeps its name.
                _tableName = typeof(giswebpagexattrmapping).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _giswebpageconfnum, Columns.GISWEBPAGECONFNUM);
                    objectMapper.MapColumn(ref _gisattrmapnum, Columns.GISATTRMAPNUM);
                });
        }


        /// <summary>
        /// Empty because no column here is primary or has a MaxNumKey. Both numbers therefore come
        /// only from the caller or the mapper.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Setup the columns objects
            ColumnDefinition[] columns = new ColumnDefinition[2];
            // Neither column is primary, and no index is marked unique, so the definition itself
            // does not prevent the same pair from appearing twice.
            columns[0] = new ColumnDefinition("giswebpageconfnum", DataType.Integer);
            	columns[0].Property = "_giswebpageconfnum";
            	columns[0].IsPrimary = false;
            	columns[0].IsIdentity = false;
            	columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("gisattrmapnum", DataType.Integer);
            	columns[1].Property = "_gisattrmapnum";
            	columns[1].IsPrimary = false;
            	columns[1].IsIdentity = false;
            	columns[1].MaxNumKey = 0;

            // Setup the index objects
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The single index is on giswebpageconfnum only, so rows can be looked up by that
            // number but not by gisattrmapnum.
            indexes[0] = new IndexDefinition("giswebpagexattrmapping1", new ColumnDefinition[] { columns[0] }, DbSpace.TABLE);

            // Create the table definition
            return new TableDefinition("giswebpagexattrmapping", columns, indexes, DbSpace.TABLE, typeof(giswebpagexattrmapping), "dranerel");
        }

	}
}
