/*
 * Represents one row of the scanxitmtyp table: a scanfilenum and itemtypenum pair that together
 * form the primary key, plus an itrevnum value. initTableDef builds the table definition once at
 * type initialization. GetTableDefinition, the Columns helpers and the mapping lambda all work
 * from that definition. Setters route values through the base class's setFieldIfDifferent with the
 * matching column name.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor 
{
	/// <summary>
	/// Generated class scanxitmtyp
	/// </summary> 
	[Serializable]
	public sealed class scanxitmtyp : DataObject
	{
        #region Private Members 

        private long _scanfilenum;
        private long _itemtypenum;
        private long _itrevnum;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties

        public long scanfilenum
        {
            get { return _scanfilenum; }
            // The name string passed here must equal the column name in Columns, ColumnNames and
            // initTableDef; these are separate literals with nothing in the code tying them
            // together.
            set { setFieldIfDifferent(ref _scanfilenum, value, "scanfilenum"); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long itrevnum
        {
            get { return _itrevnum; }
            set { setFieldIfDifferent(ref _itrevnum, value, "itrevnum"); }
        }
        #endregion

        #region Data Access
        public static class Columns
        {
            public static readonly IntegerColumn SCANFILENUM = DatabaseColumn.Create<IntegerColumn>("scanfilenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
            /// <summary>
            /// Declared last because static initializers run top to bottom; placed earlier it would
            /// group null column objects.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SCANFILENUM, ITEMTYPENUM, ITREVNUM);
        }

        public static class ColumnNames
        {
            public const string SCANFILENUM = "scanfilenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITREVNUM = "itrevnum";
        }

        private static string _tableName;

        public static string TableName { get { return _tableName ?? (_tableName = typeof(scanxitmtyp).Name); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                // Call order follows the column array in initTableDef; each field goes by ref so
                // the mapper works directly on this instance.
                objectMapper.MapColumn(ref _scanfilenum, Columns.SCANFILENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
            });
        }
        #endregion

        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Both scanfilenum and itemtypenum set IsPrimary = true, giving a two-column key;
            // itrevnum is plain data.
            var columns = new ColumnDefinition[]
            {
				new ColumnDefinition("scanfilenum", DataType.Integer) { Property = "_scanfilenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("itrevnum", DataType.Integer) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
			};
            // The same key pair is indexed in both orders, so a lookup filtering on only
            // scanfilenum or only itemtypenum each has an index whose leading column matches.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("scanxitmtyp1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.TableSpace),
                new IndexDefinition("scanxitmtyp2", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.TableSpace),
            };

            return new TableDefinition("scanxitmtyp", columns, indexes, DbSpace.TableSpace, typeof(scanxitmtyp), "dranerel");
        }
    }
}
