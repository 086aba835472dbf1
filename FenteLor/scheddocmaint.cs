/*
 * Holds one row of the scheddocmaint table: a schedprocnum plus five integer settings, all stored
 * as long. The static TableDefinition from initTableDef is created once and shared by every
 * instance through GetTableDefinition. The Columns helpers read that same definition during their
 * own static initialization. Database reads reach the private fields through the lambda registered
 * in InitializeColumns, while code-side changes go through the property setters and the base
 * class's setFieldIfDifferent. No column is a primary key; a unique index on schedprocnum is the
 * definition's only uniqueness rule.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor 
{
	/// <summary>
	/// Generated class scheddocmaint
	/// </summary> 
	[Serializable]
	public sealed class scheddocmaint : DataObject
	{
        #region Private Members 

        private long _schedprocnum;
        private long _flags;
        private long _maxdocs;
        private long _maxtime;
        private long _mindocage;
        private long _itemtypegroupnum;

        /// <summary>
        /// Assigned by initTableDef when the type initializes, before any instance or the Columns
        /// class can read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties

        public long schedprocnum
        {
            get { return _schedprocnum; }
            // Each setter hands the field by ref plus its column name to the base class, which
            // performs the assignment; the name must match the one used in initTableDef.
            set { setFieldIfDifferent(ref _schedprocnum, value, "schedprocnum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long maxdocs
        {
            get { return _maxdocs; }
            set { setFieldIfDifferent(ref _maxdocs, value, "maxdocs"); }
        }

        public long maxtime
        {
            get { return _maxtime; }
            set { setFieldIfDifferent(ref _maxtime, value, "maxtime"); }
        }

        public long mindocage
        {
            get { return _mindocage; }
            set { setFieldIfDifferent(ref _mindocage, value, "mindocage"); }
        }

        public long itemtypegroupnum
        {
            get { return _itemtypegroupnum; }
            set { setFieldIfDifferent(ref _itemtypegroupnum, value, "itemtypegroupnum"); }
        }
        #endregion

        #region Data Access
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn MAXDOCS = DatabaseColumn.Create<IntegerColumn>("maxdocs", _tableDef);
            public static readonly IntegerColumn MAXTIME = DatabaseColumn.Create<IntegerColumn>("maxtime", _tableDef);
            public static readonly IntegerColumn MINDOCAGE = DatabaseColumn.Create<IntegerColumn>("mindocage", _tableDef);
            public static readonly IntegerColumn ITEMTYPEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);
            /// <summary>
            /// Lists all six columns in table order; it must follow them in the source because
            /// static initializers run in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SCHEDPROCNUM, FLAGS, MAXDOCS, MAXTIME, MINDOCAGE, ITEMTYPEGROUPNUM);
        }

        public static class ColumnNames
        {
            public const string SCHEDPROCNUM = "schedprocnum";
            public const string FLAGS = "flags";
            public const string MAXDOCS = "maxdocs";
            public const string MAXTIME = "maxtime";
            public const string MINDOCAGE = "mindocage";
            public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
        }

        private static string _tableName;

        /// <summary>
        /// Lazily set to typeof(scheddocmaint).Name, the same text as the table name in
        /// initTableDef.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(scheddocmaint).Name); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda maps the six fields in the same order as the ColumnDefinition array,
            // passing each by ref so values land directly in this instance.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _maxdocs, Columns.MAXDOCS);
                objectMapper.MapColumn(ref _maxtime, Columns.MAXTIME);
                objectMapper.MapColumn(ref _mindocage, Columns.MINDOCAGE);
                objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
            });
        }
        #endregion

        /// <summary>
        /// Left empty; every column below has MaxNumKey = 0, and UseNonStandardKeyGeneration
        /// returns false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
				new ColumnDefinition("schedprocnum", DataType.Integer) { Property = "_schedprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("maxdocs", DataType.Integer) { Property = "_maxdocs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("maxtime", DataType.Integer) { Property = "_maxtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("mindocage", DataType.Integer) { Property = "_mindocage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("itemtypegroupnum", DataType.Integer) { Property = "_itemtypegroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
			};
            // IsUnique = true on schedprocnum means the database holds at most one scheddocmaint
            // row per schedprocnum, even though no column is marked primary.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("scheddocmaint1", new ColumnDefinition[] { columns[0] }, DbSpace.TableSpace) { IsUnique = true },
            };

            // Table and index are both placed in DbSpace.TableSpace, unlike scheddocretention,
            // which uses DbSpace.Default.
            return new TableDefinition("scheddocmaint", columns, indexes, DbSpace.TableSpace, typeof(scheddocmaint), "dranerel");
        }
    }
}
