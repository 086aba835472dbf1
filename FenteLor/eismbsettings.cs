/*
 * Maps the eismbsettings table onto a serializable DataObject with nine columns: seven long values
 * and two timestamps. It uses the same parallel layout as the send-queue class: each column
 * appears in a field, a Columns entry, a ColumnNames constant, a property, the map action and a
 * ColumnDefinition, and all of these must stay in step. Unlike that class, its definition declares
 * no primary key and no indexes. SetMaxnumKey is empty, so no key is ever generated for these
 * rows.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
	/// Every instance field is a plain value. The table definition is held in a static field shared
	/// by all instances.
	/// </summary>
	[Serializable]
	public sealed class eismbsettings : DataObject
	{
		/// <summary>
		/// The long fields start at zero on a new instance, and nothing in this class validates or
		/// range-checks them.
		/// </summary>
		private long _archivechecksecs;
		private long _brokerchecksecs;
		private long _maxdequeuemsgsize;
		private long _maxdequeuenummsgs;
		private long _deletefaultsafterndays;
		private long _flags;
		private long _deleteprocchecksecs;
		/// <summary>
		/// Both timestamps start at the shared default date constant, so a settings object that has
		/// not been loaded or set reports that value.
		/// </summary>
		private DateTime _lastarchivets = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _lastwfmsgcheckts = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Column handles created against _tableDef. Each name string must match a ColumnDefinition
		/// name in initTableDef.
		/// </summary>
		public static class Columns{
            public static readonly IntegerColumn ARCHIVECHECKSECS = DatabaseColumn.Create<IntegerColumn>("archivechecksecs", _tableDef);
			public static readonly IntegerColumn BROKERCHECKSECS = DatabaseColumn.Create<IntegerColumn>("brokerchecksecs", _tableDef);
			public static readonly IntegerColumn MAXDEQUEUEMSGSIZE = DatabaseColumn.Create<IntegerColumn>("maxdequeuemsgsize", _tableDef);
			public static readonly IntegerColumn MAXDEQUEUENUMMSGS = DatabaseColumn.Create<IntegerColumn>("maxdequeuenummsgs", _tableDef);
			public static readonly IntegerColumn DELETEFAULTSAFTERNDAYS = DatabaseColumn.Create<IntegerColumn>("deletefaultsafterndays", _tableDef);
			public static readonly DateTimeColumn LASTARCHIVETS = DatabaseColumn.Create<DateTimeColumn>("lastarchivets", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn DELETEPROCCHECKSECS = DatabaseColumn.Create<IntegerColumn>("deleteprocchecksecs", _tableDef);
			public static readonly DateTimeColumn LASTWFMSGCHECKTS = DatabaseColumn.Create<DateTimeColumn>("lastwfmsgcheckts", _tableDef);
			/// <summary>
			/// The order here does not follow the field declarations: LASTARCHIVETS sits between
			/// DELETEFAULTSAFTERNDAYS and FLAGS. This matches the order of the ColumnDefinition
			/// array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ARCHIVECHECKSECS, BROKERCHECKSECS, MAXDEQUEUEMSGSIZE, MAXDEQUEUENUMMSGS, DELETEFAULTSAFTERNDAYS, LASTARCHIVETS, FLAGS, DELETEPROCCHECKSECS, LASTWFMSGCHECKTS});
		}
		/// <summary>
		/// String constants duplicating the column names. Renaming a column means changing these,
		/// the Columns literals, the setter's name string and initTableDef together.
		/// </summary>
		public static class ColumnNames{
			public const string ARCHIVECHECKSECS = "archivechecksecs";
			public const string BROKERCHECKSECS = "brokerchecksecs";
			public const string MAXDEQUEUEMSGSIZE = "maxdequeuemsgsize";
			public const string MAXDEQUEUENUMMSGS = "maxdequeuenummsgs";
			public const string DELETEFAULTSAFTERNDAYS = "deletefaultsafterndays";
			public const string LASTARCHIVETS = "lastarchivets";
			public const string FLAGS = "flags";
			public const string DELETEPROCCHECKSECS = "deleteprocchecksecs";
			public const string LASTWFMSGCHECKTS = "lastwfmsgcheckts";
		}
		/// <summary>
		/// Built once during static initialization and shared by all instances. Columns reads it to
		/// create its handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Setters pass the column name to setFieldIfDifferent, and that string must match the
		/// ColumnDefinition name.
		/// </summary>
		public long archivechecksecs
		{
			get { return _archivechecksecs; }
			set { setFieldIfDifferent(ref _archivechecksecs, value, "archivechecksecs"); }
		}
		public long brokerchecksecs
		{
			get { return _brokerchecksecs; }
			set { setFieldIfDifferent(ref _brokerchecksecs, value, "brokerchecksecs"); }
		}
		public long maxdequeuemsgsize
		{
			get { return _maxdequeuemsgsize; }
			set { setFieldIfDifferent(ref _maxdequeuemsgsize, value, "maxdequeuemsgsize"); }
		}
		public long maxdequeuenummsgs
		{
			get { return _maxdequeuenummsgs; }
			set { setFieldIfDifferent(ref _maxdequeuenummsgs, value, "maxdequeuenummsgs"); }
		}
		public long deletefaultsafterndays
		{
			get { return _deletefaultsafterndays; }
			set { setFieldIfDifferent(ref _deletefaultsafterndays, value, "deletefaultsafterndays"); }
		}
		public DateTime lastarchivets
		{
			get { return _lastarchivets; }
			set { setFieldIfDifferent(ref _lastarchivets, value, "lastarchivets"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long deleteprocchecksecs
		{
			get { return _deleteprocchecksecs; }
			set { setFieldIfDifferent(ref _deleteprocchecksecs, value, "deleteprocchecksecs"); }
		}
		public DateTime lastwfmsgcheckts
		{
			get { return _lastwfmsgcheckts; }
			set { setFieldIfDifferent(ref _lastwfmsgcheckts, value, "lastwfmsgcheckts"); }
		}
		private static string _tableName;
        /// <summary>
        /// Lazily derived from the class name, yielding "eismbsettings", the same literal that
        /// initTableDef passes to TableDefinition.
        /// </summary>
        public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(eismbsettings).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Binds each of the nine fields by reference to its column, in the same order as the
		/// definition. A field left out here is not mapped.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _archivechecksecs, Columns.ARCHIVECHECKSECS);
				objectMapper.MapColumn(ref _brokerchecksecs, Columns.BROKERCHECKSECS);
				objectMapper.MapColumn(ref _maxdequeuemsgsize, Columns.MAXDEQUEUEMSGSIZE);
				objectMapper.MapColumn(ref _maxdequeuenummsgs, Columns.MAXDEQUEUENUMMSGS);
				objectMapper.MapColumn(ref _deletefaultsafterndays, Columns.DELETEFAULTSAFTERNDAYS);
				objectMapper.MapColumn(ref _lastarchivets, Columns.LASTARCHIVETS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _deleteprocchecksecs, Columns.DELETEPROCCHECKSECS);
				objectMapper.MapColumn(ref _lastwfmsgcheckts, Columns.LASTWFMSGCHECKTS);
			});
		}
		/// <summary>
		/// Empty because the table has no primary key column and so no key field to fill. This
		/// differs from the send queue, where a zero eismsgnum is replaced.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
        /// <summary>
        /// Every ColumnDefinition has IsPrimary false, IsIdentity false and MaxNumKey 0, so the
        /// schema describes a table with no key column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]{
new ColumnDefinition("archivechecksecs", DataType.INT)
{
Property="_archivechecksecs",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("brokerchecksecs", DataType.INT)
{
Property="_brokerchecksecs",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("maxdequeuemsgsize", DataType.INT)
{
Property="_maxdequeuemsgsize",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("maxdequeuenummsgs", DataType.INT)
{
Property="_maxdequeuenummsgs",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("deletefaultsafterndays", DataType.INT)
{
Property="_deletefaultsafterndays",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("lastarchivets", DataType.DATETIME)
{
Property="_lastarchivets",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("flags", DataType.INT)
{
Property="_flags",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("deleteprocchecksecs", DataType.INT)
{
Property="_deleteprocchecksecs",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0},
new ColumnDefinition("lastwfmsgcheckts", DataType.DATETIME)
{
Property="_lastwfmsgcheckts",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0}
};
            // The index array is empty, so there is no unique index and the definition itself
            // places no limit on how many rows the table can hold.
            IndexDefinition[] indexes = new IndexDefinition[]{
};
            // Stored in the dranerel_setting space, not dranerel_data like the send queue, under the "dranerel"
            // schema.
            return new TableDefinition("eismbsettings", columns, indexes, DbSpace.dranerel_setting, typeof(eismbsettings), "dranerel");
        }
	}
}
