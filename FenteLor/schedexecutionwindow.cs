/*
 * Represents one row of the schedexecutionwindow table: a primary-key execwindtemplnum, a
 * daysofweek integer, start and end date-time values and flags. The static TableDefinition built
 * by initTableDef is shared by every instance through GetTableDefinition. It also feeds the
 * Columns helpers, which create DateTimeColumn objects for the two date fields and IntegerColumn
 * objects for the rest. Setters pass each change to the base class's setFieldIfDifferent, and the
 * lambda registered in InitializeColumns binds the same five fields by reference for the mapper.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor 
{
	/// <summary>
	/// Generated class schedexecutionwindow
	/// </summary> 
	[Serializable]
	public sealed class schedexecutionwindow : DataObject
	{
        #region Private Members 

        private long _execwindtemplnum;
        private long _daysofweek;
        /// <summary>
        /// Both date fields start at the shared default constant in Common.Default rather than
        /// default(DateTime), so a new, unloaded instance carries that value until it is set or
        /// mapped.
        /// </summary>
        private DateTime _schedexecutionstart = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _schedexecutionend = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties

        public long execwindtemplnum
        {
            get { return _execwindtemplnum; }
            set { setFieldIfDifferent(ref _execwindtemplnum, value, "execwindtemplnum"); }
        }

        public long daysofweek
        {
            get { return _daysofweek; }
            set { setFieldIfDifferent(ref _daysofweek, value, "daysofweek"); }
        }

        public DateTime schedexecutionstart
        {
            get { return _schedexecutionstart; }
            // DateTime values take the same setter path as the long fields; the name string must
            // match the column name in initTableDef.
            set { setFieldIfDifferent(ref _schedexecutionstart, value, "schedexecutionstart"); }
        }

        public DateTime schedexecutionend
        {
            get { return _schedexecutionend; }
            set { setFieldIfDifferent(ref _schedexecutionend, value, "schedexecutionend"); }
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
            public static readonly IntegerColumn EXECWINDTEMPLNUM = DatabaseColumn.Create<IntegerColumn>("execwindtemplnum", _tableDef);
            public static readonly IntegerColumn DAYSOFWEEK = DatabaseColumn.Create<IntegerColumn>("daysofweek", _tableDef);
            public static readonly DateTimeColumn SCHEDEXECUTIONSTART = DatabaseColumn.Create<DateTimeColumn>("schedexecutionstart", _tableDef);
            public static readonly DateTimeColumn SCHEDEXECUTIONEND = DatabaseColumn.Create<DateTimeColumn>("schedexecutionend", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Mixes IntegerColumn and DateTimeColumn entries; All must stay after them since
            /// static fields initialize top to bottom.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EXECWINDTEMPLNUM, DAYSOFWEEK, SCHEDEXECUTIONSTART, SCHEDEXECUTIONEND, FLAGS);
        }

        public static class ColumnNames
        {
            public const string EXECWINDTEMPLNUM = "execwindtemplnum";
            public const string DAYSOFWEEK = "daysofweek";
            public const string SCHEDEXECUTIONSTART = "schedexecutionstart";
            public const string SCHEDEXECUTIONEND = "schedexecutionend";
            public const string FLAGS = "flags";
        }

        private static string _tableName;

        /// <summary>
        /// Cached class name; it equals the table name string passed to TableDefinition.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(schedexecutionwindow).Name); } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps the five fields by ref in table order, pairing the two DateTime fields with
            // their DateTimeColumn objects.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _execwindtemplnum, Columns.EXECWINDTEMPLNUM);
                objectMapper.MapColumn(ref _daysofweek, Columns.DAYSOFWEEK);
                objectMapper.MapColumn(ref _schedexecutionstart, Columns.SCHEDEXECUTIONSTART);
                objectMapper.MapColumn(ref _schedexecutionend, Columns.SCHEDEXECUTIONEND);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        /// <summary>
        /// Left empty; no column sets MaxNumKey above 0.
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
            // execwindtemplnum is the only primary column; the two date columns use
            // DataType.DateTime to match their DateTime fields.
            var columns = new ColumnDefinition[]
            {
				new ColumnDefinition("execwindtemplnum", DataType.Integer) { Property = "_execwindtemplnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("daysofweek", DataType.Integer) { Property = "_daysofweek", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("schedexecutionstart", DataType.DateTime) { Property = "_schedexecutionstart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("schedexecutionend", DataType.DateTime) { Property = "_schedexecutionend", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
			};
            // A single index on the primary column, with no IsUnique set, placed in
            // DbSpace.TableSpace like the table.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("schedexecutionwindow1", new ColumnDefinition[] { columns[0] }, DbSpace.TableSpace),
            };

            return new TableDefinition("schedexecutionwindow", columns, indexes, DbSpace.TableSpace, typeof(schedexecutionwindow), "dranerel");
        }
    }
}
