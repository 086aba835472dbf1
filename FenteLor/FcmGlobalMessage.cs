/*
 * Maps one row of the fcmglobalmessage table onto a DataObject with eight fields, including a
 * title and a long message body. Properties route each change through setFieldIfDifferent with the
 * column name, and InitializeColumns binds the private fields to the Columns objects for the
 * mapper. initTableDef describes the table, which it places in DbSpace.DataSource rather than the
 * default space. SetMaxnumKey assigns fcmessagenum from KeyGenerator when it is still 0.
 */
using System;
using System.Runtime.Serialization.Formatters;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class fcmglobalmessage : DataObject
	{
		private long _fcmessagenum;
		private long _fcmsgtype;
		private long _fcswversion;
		/// <summary>
		/// The two text fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		private string _fctitle = Common.Default.ONBASE_DEFAULT_STRING;
		private string _messagecontent = Common.Default.ONBASE_DEFAULT_STRING;
		private long _fccolor;
		private long _flags;
		private long _seqnum;
		public static class Columns
		{
			public static readonly IntegerColumn FCMESSAGENUM = DatabaseColumn.Create<IntegerColumn>("fcmessagenum", _tableDef);
			public static readonly IntegerColumn FCMSGTYPE = DatabaseColumn.Create<IntegerColumn>("fcmsgtype", _tableDef);
			public static readonly IntegerColumn FCSWVERSION = DatabaseColumn.Create<IntegerColumn>("fcswversion", _tableDef);
			public static readonly CharColumn FCTITLE = DatabaseColumn.Create<CharColumn>("fctitle", _tableDef);
			/// <summary>
			/// MESSAGECONTENT is a VarcharColumn, matching the DataType.String of size 64000 that
			/// initTableDef declares for it. fctitle, by contrast, is a Char column of 255 and so
			/// gets a CharColumn.
			/// </summary>
			public static readonly VarcharColumn MESSAGECONTENT = DatabaseColumn.Create<VarcharColumn>("messagecontent", _tableDef);
			public static readonly IntegerColumn FCCOLOR = DatabaseColumn.Create<IntegerColumn>("fccolor", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(FCMESSAGENUM, FCMSGTYPE, FCSWVERSION, FCTITLE, MESSAGECONTENT, FCCOLOR, FLAGS, SEQNUM);
		}
		public static class ColumnNames
		{
			public const string FCMESSAGENUM = "fcmessagenum";
			public const string FCMSGTYPE = "fcmsgtype";
			public const string FCSWVERSION = "fcswversion";
			public const string FCTITLE = "fctitle";
			public const string MESSAGECONTENT = "messagecontent";
			public const string FCCOLOR = "fccolor";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
		}
		
		/// <summary>
		/// Hands the shared static definition to the base class, so every instance returns the same
		/// object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long fcmessagenum
		{
			get { return _fcmessagenum; }
			set { setFieldIfDifferent(ref _fcmessagenum, value, "fcmessagenum"); }
		}
		
		public long fcmsgtype
		{
			get { return _fcmsgtype; }
			set { setFieldIfDifferent(ref _fcmsgtype, value, "fcmsgtype"); }
		}
		
		public long fcswversion
		{
			get { return _fcswversion; }
			set { setFieldIfDifferent(ref _fcswversion, value, "fcswversion"); }
		}
		
		public string fctitle
		{
			get { return _fctitle; }
			set { setFieldIfDifferent(ref _fctitle, value, "fctitle"); }
		}
		
		public string messagecontent
		{
			get { return _messagecontent; }
			set { setFieldIfDifferent(ref _messagecontent, value, "messagecontent"); }
		}
		
		public long fccolor
		{
			get { return _fccolor; }
			set { setFieldIfDifferent(ref _fccolor, value, "fccolor"); }
		}
		
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		
		
		
		static string _tableName = null;
		/// <summary>
		/// Cached on first read. typeof(fcmglobalmessage).Name gives the same table name that
		/// initTableDef passes to TableDefinition.
		/// </summary>
		public static string TableName { get { return _tableName == null ? _tableName = typeof(fcmglobalmessage).Name : _tableName; } }
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the fields in the same order as the column definitions. Each private field is
			// passed by reference, so the mapper receives the field itself rather than the
			// property.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _fcmessagenum, Columns.FCMESSAGENUM);
				objectMapper.MapColumn(ref _fcmsgtype, Columns.FCMSGTYPE);
				objectMapper.MapColumn(ref _fcswversion, Columns.FCSWVERSION);
				objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
				objectMapper.MapColumn(ref _messagecontent, Columns.MESSAGECONTENT);
				objectMapper.MapColumn(ref _fccolor, Columns.FCCOLOR);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Only a zero key is replaced, so a message whose fcmessagenum was set before this
            // call keeps it. LegacyKeys.FCMessageNum is passed to GenerateLegacyKey together with
            // the data source name.
            if (this.fcmessagenum == 0)
            {
				this.fcmessagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCMessageNum);
            }
		}
		
		public
		override bool UseNonStandardKeyGeneration { get { return ( false ); } }
		
		internal static TableDefinition initTableDef ()
		{
			// columns[0] is the primary key, and the unique index below refers to it by position,
			// so it has to stay first.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fcmessagenum", DataType.Integer) { Property = "_fcmessagenum", IsPrimary = true, MaxNumKey = 1157},
				new ColumnDefinition("fcmsgtype", DataType.Integer) { Property = "_fcmsgtype"},
				new ColumnDefinition("fcswversion", DataType.Integer) { Property = "_fcswversion"},
				new ColumnDefinition("fctitle", DataType.Char, 255) { Property = "_fctitle"},
				new ColumnDefinition("messagecontent", DataType.String, 64000) { Property = "_messagecontent"},
				new ColumnDefinition("fccolor", DataType.Integer) { Property = "_fccolor"},
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags"},
				new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum"}
			};
			// A single unique index on fcmessagenum. Unlike fcmeventlog, both this index and the
			// table are placed in DbSpace.DataSource.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("fcmglobalmessage1", new ColumnDefinition[] {columns[0]}, DbSpace.DataSource) { IsUnique = true}
			};
			return new TableDefinition("fcmglobalmessage", columns, indexes, DbSpace.DataSource, typeof(fcmglobalmessage), "dranerel");
		}

		[NonSerialized] // Do not attempt to serialize the table definition when serializing this object
		static TableDefinition _tableDef = initTableDef();
		
		public fcmglobalmessage() : base()
		{
		}
	}
}
