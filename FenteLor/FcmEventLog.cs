/*
 * Maps one row of the fcmeventlog table onto a DataObject with nine typed fields. Each field is
 * exposed through a property whose setter passes the field, the new value and the column name to
 * setFieldIfDifferent. The static table definition built by initTableDef supplies the column
 * types, sizes, primary key and indexes, and the Columns helpers are created against that same
 * definition. InitializeColumns binds each private field to its column for the mapper, and
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is still 0.
 */
using System;
using System.Runtime.Serialization.Formatters;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class fcmeventlog : DataObject
	{
		private long _fceventnum;
		private long _entitytypenum;
		private long _etitemid;
		/// <summary>
		/// The string and DateTime fields start at the Common.Default values rather than null or
		/// DateTime.MinValue. The long fields start at 0, which SetMaxnumKey treats as a key not
		/// yet assigned.
		/// </summary>
		private DateTime _eteventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _eteventtype;
		private long _etsubtype;
		private long _etapptype;
		private string _username = Common.Default.ONBASE_DEFAULT_STRING;
		private string _etdescription = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Typed column objects for building queries, each created against _tableDef. Reading one
		/// of these static fields also touches the outer type's static state, so _tableDef is
		/// already built when they are created. All lists every column in table order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FCEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fceventnum", _tableDef);
			public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
			public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
			public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", _tableDef);
			public static readonly IntegerColumn ETEVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eteventtype", _tableDef);
			public static readonly IntegerColumn ETSUBTYPE = DatabaseColumn.Create<IntegerColumn>("etsubtype", _tableDef);
			public static readonly IntegerColumn ETAPPTYPE = DatabaseColumn.Create<IntegerColumn>("etapptype", _tableDef);
			public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
			public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(FCEVENTNUM, ENTITYTYPENUM, ETITEMID, ETEVENTDATE, ETEVENTTYPE, ETSUBTYPE, ETAPPTYPE, USERNAME, ETDESCRIPTION);
		}
		/// <summary>
		/// The same names as plain constants. They are spelled again in Columns, in initTableDef
		/// and in the property setters, so a rename must change all four places.
		/// </summary>
		public static class ColumnNames
		{
			public const string FCEVENTNUM = "fceventnum";
			public const string ENTITYTYPENUM = "entitytypenum";
			public const string ETITEMID = "etitemid";
			public const string ETEVENTDATE = "eteventdate";
			public const string ETEVENTTYPE = "eteventtype";
			public const string ETSUBTYPE = "etsubtype";
			public const string ETAPPTYPE = "etapptype";
			public const string USERNAME = "username";
			public const string ETDESCRIPTION = "etdescription";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long fceventnum
		{
			get { return _fceventnum; }
			set { setFieldIfDifferent(ref _fceventnum, value, "fceventnum"); }
		}
		
		public long entitytypenum
		{
			get { return _entitytypenum; }
			set { setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum"); }
		}
		
		public long etitemid
		{
			get { return _etitemid; }
			set { setFieldIfDifferent(ref _etitemid, value, "etitemid"); }
		}
		
		public DateTime eteventdate
		{
			get { return _eteventdate; }
			set { setFieldIfDifferent(ref _eteventdate, value, "eteventdate"); }
		}
		
		public long eteventtype
		{
			get { return _eteventtype; }
			set { setFieldIfDifferent(ref _eteventtype, value, "eteventtype"); }
		}
		
		public long etsubtype
		{
			get { return _etsubtype; }
			set { setFieldIfDifferent(ref _etsubtype, value, "etsubtype"); }
		}
		
		public long etapptype
		{
			get { return _etapptype; }
			set { setFieldIfDifferent(ref _etapptype, value, "etapptype"); }
		}
		
		public string username
		{
			get { return _username; }
			set { setFieldIfDifferent(ref _username, value, "username"); }
		}
		
		public string etdescription
		{
			get { return _etdescription; }
			set { setFieldIfDifferent(ref _etdescription, value, "etdescription"); }
		}
		
		static string _tableName = null;
		/// <summary>
		/// Built from the class name on first read and cached after that. It yields fcmeventlog,
		/// the same string that initTableDef passes to TableDefinition.
		/// </summary>
		public static string TableName { get { return _tableName == null ? _tableName = typeof(fcmeventlog).Name : _tableName; } }
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call passes a private field by reference, not its property, together
			// with the matching column. A field left out of this lambda is never handed to the
			// mapper.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _fceventnum, Columns.FCEVENTNUM);
				objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
				objectMapper.MapColumn(ref _eteventdate, Columns.ETEVENTDATE);
				objectMapper.MapColumn(ref _eteventtype, Columns.ETEVENTTYPE);
				objectMapper.MapColumn(ref _etsubtype, Columns.ETSUBTYPE);
				objectMapper.MapColumn(ref _etapptype, Columns.ETAPPTYPE);
				objectMapper.MapColumn(ref _username, Columns.USERNAME);
				objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
            // A value of 0 stands for an unassigned key. A new object with fceventnum 0 receives a
            // key from KeyGenerator for the given data source, while one already set to, say, 42
            // is left as it is.
            if (this.fceventnum == 0)
            {
				this.fceventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCEventNum);
            }
		}
		
		public
		override bool UseNonStandardKeyGeneration { get { return ( false ); } }
		
		internal static TableDefinition initTableDef ()
		{
			// Array positions matter, because the index definitions below pick columns by
			// position: columns[0] is fceventnum and columns[4] is eteventtype. Inserting or
			// reordering entries changes which columns the indexes cover.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fceventnum", DataType.Integer) { Property = "_fceventnum", IsPrimary = true, MaxNumKey = 637},
				new ColumnDefinition("entitytypenum", DataType.Integer) { Property = "_entitytypenum"},
				new ColumnDefinition("etitemid", DataType.Integer) { Property = "_etitemid"},
				new ColumnDefinition("eteventdate", DataType.DateTime) { Property = "_eteventdate"},
				new ColumnDefinition("eteventtype", DataType.Integer) { Property = "_eteventtype"},
				new ColumnDefinition("etsubtype", DataType.Integer) { Property = "_etsubtype"},
				new ColumnDefinition("etapptype", DataType.Integer) { Property = "_etapptype"},
				new ColumnDefinition("username", DataType.Char, 75) { Property = "_username"},
				new ColumnDefinition("etdescription", DataType.Char, 255) { Property = "_etdescription"}
			};
			// Only fcmeventlog1, on the primary key, is unique. The others cover entitytypenum
			// with etitemid, eteventdate alone, etitemid with eteventtype, and entitytypenum,
			// eteventtype and etitemid together.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("fcmeventlog1", new ColumnDefinition[] {columns[0]}, DbSpace.Default) { IsUnique = true },
				new IndexDefinition("fcmeventlog2", new ColumnDefinition[] {columns[1], columns[2]}, DbSpace.Default),
				new IndexDefinition("fcmeventlog3", new ColumnDefinition[] {columns[3]}, DbSpace.Default),
				new IndexDefinition("fcmeventlog4", new ColumnDefinition[] {columns[2], columns[4]}, DbSpace.Default),
				new IndexDefinition("fcmeventlog5", new ColumnDefinition[] {columns[1], columns[4], columns[2]}, DbSpace.Default)
			};
			return new TableDefinition("fcmeventlog", columns, indexes, DbSpace.Default, typeof(fcmeventlog), "dranerel");
		}

		[NonSerialized] // Do not attempt to serialize the table definition when serializing this object
		static TableDefinition _tableDef = initTableDef();
		
		public fcmeventlog() : base()
		{
		}
	}
}
