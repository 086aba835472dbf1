/*
 * Represents one row of the scheddocretention table: schedprocnum, maxdocs, maxtime and flags,
 * each a long backed by an integer column. initTableDef runs once when the type initializes. Its
 * TableDefinition is shared by GetTableDefinition, the Columns helpers and the mapping lambda.
 * Unlike scheddocmaint, both the table and its index are placed in DbSpace.Default. A unique index
 * on schedprocnum limits the table to one row per value, with no primary key declared.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor 
{
	/// <summary>
	/// Generated class scheddocretention
	/// </summary> 
	[Serializable]
	public sealed class scheddocretention : DataObject
	{
        #region Private Members 

        private long _schedprocnum;
        private long _maxdocs;
        private long _maxtime;
        private long _flags;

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
            // The column-name string matches ColumnNames.SCHEDPROCNUM; the base class receives the
            // field by ref and does the assignment.
            set { setFieldIfDifferent(ref _schedprocnum, value, "schedprocnum"); }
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

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region Data Access
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
            public static readonly IntegerColumn MAXDOCS = DatabaseColumn.Create<IntegerColumn>("maxdocs", _tableDef);
            public static readonly IntegerColumn MAXTIME = DatabaseColumn.Create<IntegerColumn>("maxtime", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Must stay after the four columns because static fields initialize in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SCHEDPROCNUM, MAXDOCS, MAXTIME, FLAGS);
        }

        public static class ColumnNames
        {
            public const string SCHEDPROCNUM = "schedprocnum";
            public const string MAXDOCS = "maxdocs";
            public const string MAXTIME = "maxtime";
            public const string FLAGS = "flags";
        }

        private static string _tableName;

        /// <summary>
        /// Caches the class name on first access; it equals the "scheddocretention" name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(scheddocretention).Name); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The registered lambda binds each field by ref in column order, so the mapper fills
            // this instance's fields directly.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
                objectMapper.MapColumn(ref _maxdocs, Columns.MAXDOCS);
                objectMapper.MapColumn(ref _maxtime, Columns.MAXTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        /// <summary>
        /// Left empty; every column has MaxNumKey = 0.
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
            // Column order here sets the index positions used below: columns[0] is schedprocnum.
            var columns = new ColumnDefinition[]
            {
				new ColumnDefinition("schedprocnum", DataType.Integer) { Property = "_schedprocnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("maxdocs", DataType.Integer) { Property = "_maxdocs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("maxtime", DataType.Integer) { Property = "_maxtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
			};
            // IsUnique = true on schedprocnum, stored in DbSpace.Default like the table itself in
            // the return below.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("scheddocretention1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true },
            };

            return new TableDefinition("scheddocretention", columns, indexes, DbSpace.Default, typeof(scheddocretention), "dranerel");
        }
    }
}
