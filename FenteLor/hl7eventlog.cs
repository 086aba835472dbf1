#pragma warning disable 1591

namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable]
	public sealed class hl7eventlog : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Typed handles, one per table column, each created against _tableDef. Reading _tableDef
		/// from this nested class runs the outer class's static initializer first, so initTableDef
		/// has finished before any handle is made.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn HL7LOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7lognum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn HL7MESSAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7messagenum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn HL7DESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7destnum", _tableDef );
			public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "logdate", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn SENDMETHOD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "sendmethod", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "status", _tableDef );
			public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "messagetext", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn HL7PROPERTYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7propertysetnum", _tableDef );

			/// <summary>
			/// Lists the nine handles in the same order as the table definition. A new column must
			/// be added here too, or All will not include it.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( HL7LOGNUM, ITEMNUM, HL7MESSAGENUM, HL7DESTNUM, LOGDATE, SENDMETHOD, STATUS, MESSAGETEXT, HL7PROPERTYSETNUM ); // Select * columns
		}

		/// <summary>
		/// The same nine names as compile-time string constants. Nothing links them to Columns or
		/// initTableDef, so a renamed column must be changed by hand in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7LOGNUM = "hl7lognum";
			public const string ITEMNUM = "itemnum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string HL7DESTNUM = "hl7destnum";
			public const string LOGDATE = "logdate";
			public const string SENDMETHOD = "sendmethod";
			public const string STATUS = "status";
			public const string MESSAGETEXT = "messagetext";
			public const string HL7PROPERTYSETNUM = "hl7propertysetnum";
		}
		#region Members

		private long _hl7lognum;
		
		private long _itemnum;
		
		private long _hl7messagenum;
		
		private long _hl7destnum;
		
		/// <summary>
		/// The date and string fields start at the shared defaults in FenteLor.Common.Default, not
		/// at default(DateTime) or null. The long fields start at 0, and SetMaxnumKey reads 0 in
		/// hl7lognum as "no key yet".
		/// </summary>
		private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private long _sendmethod;
		
		private long _status;
		
		private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _hl7propertysetnum;
		
		private static string _tableName;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Members
		#region Properties
		public long hl7lognum
		{
			get
			{
				return _hl7lognum;
			}

			set
			{
				// Every setter here passes its backing field by reference, the new value and the
				// property name to setFieldIfDifferent. Code that changes values should use the
				// properties; only the map action in InitializeColumns hands the fields out
				// directly.
				setFieldIfDifferent( ref _hl7lognum, value, nameof(hl7lognum) );
			}
		}

		public long itemnum
		{
			get
			{
				return _itemnum;
			}

			set
			{
				setFieldIfDifferent( ref _itemnum, value, nameof(itemnum) );
			}
		}

		public long hl7messagenum
		{
			get
			{
				return _hl7messagenum;
			}

			set
			{
				setFieldIfDifferent( ref _hl7messagenum, value, nameof(hl7messagenum) );
			}
		}

		public long hl7destnum
		{
			get
			{
				return _hl7destnum;
			}

			set
			{
				setFieldIfDifferent( ref _hl7destnum, value, nameof(hl7destnum) );
			}
		}

		public DateTime logdate
		{
			get
			{
				return _logdate;
			}

			set
			{
				setFieldIfDifferent( ref _logdate, value, nameof(logdate) );
			}
		}

		public long sendmethod
		{
			get
			{
				return _sendmethod;
			}

			set
			{
				setFieldIfDifferent( ref _sendmethod, value, nameof(sendmethod) );
			}
		}

		public long status
		{
			get
			{
				return _status;
			}

			set
			{
				setFieldIfDifferent( ref _status, value, nameof(status) );
			}
		}

		public string messagetext
		{
			get
			{
				return _messagetext;
			}

			set
			{
				setFieldIfDifferent( ref _messagetext, value, nameof(messagetext) );
			}
		}

		public long hl7propertysetnum
		{
			get
			{
				return _hl7propertysetnum;
			}

			set
			{
				setFieldIfDifferent( ref _hl7propertysetnum, value, nameof(hl7propertysetnum) );
			}
		}

		/// <summary>
		/// Lazily caches the class name, which has the same text as the table name given to the
		/// TableDefinition. Renaming the class would change this value but not that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null)
				{
					_tableName = typeof(hl7eventlog).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Registers one map action that pairs each field, by reference, with its column handle, in
		/// the same order as Columns and initTableDef. A field left out here is never tied to its
		/// column.
		/// </summary>
		protected override void InitializeColumns( Meldanix.Data.DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _hl7lognum, Columns.HL7LOGNUM );
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
				objectMapper.MapColumn( ref _hl7messagenum, Columns.HL7MESSAGENUM );
				objectMapper.MapColumn( ref _hl7destnum, Columns.HL7DESTNUM );
				objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
				objectMapper.MapColumn( ref _sendmethod, Columns.SENDMETHOD );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
				objectMapper.MapColumn( ref _messagetext, Columns.MESSAGETEXT );
				objectMapper.MapColumn( ref _hl7propertysetnum, Columns.HL7PROPERTYSETNUM );
			} );
		}

		#endregion Properties
		#region Database Access


		/// <summary>
		/// Draws a key only while hl7lognum is 0, so an explicitly set key is kept and a second
		/// call draws nothing. For example, a new object with hl7lognum 0 gets the value
		/// GenerateLegacyKey returns for the HL7EventLog key, while one holding 5 keeps 5. The
		/// assignment goes through the property setter.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (hl7lognum == 0)
			{
				hl7lognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7EventLog);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion Database Access

		#region Table Definition
		/// <summary>
		/// Runs once, from _tableDef's static initializer, and builds nine column definitions and
		/// five MEDIUM-space indexes. Only hl7lognum is marked primary and given a nonzero
		/// MaxNumKey. Each Property string names the backing field and must be updated when that
		/// field is renamed.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[9];
			
			columns[0] = new Meldanix.Data.ColumnDefinition( "hl7lognum", Meldanix.Data.DataType.INTEGER );
			columns[0].Property = "_hl7lognum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 152;

			columns[1] = new Meldanix.Data.ColumnDefinition( "itemnum", Meldanix.Data.DataType.INTEGER );
			columns[1].Property = "_itemnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new Meldanix.Data.ColumnDefinition( "hl7messagenum", Meldanix.Data.DataType.INTEGER );
			columns[2].Property = "_hl7messagenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new Meldanix.Data.ColumnDefinition( "hl7destnum", Meldanix.Data.DataType.INTEGER );
			columns[3].Property = "_hl7destnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new Meldanix.Data.ColumnDefinition( "logdate", Meldanix.Data.DataType.DATE_TIME );
			columns[4].Property = "_logdate";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new Meldanix.Data.ColumnDefinition( "sendmethod", Meldanix.Data.DataType.INTEGER );
			columns[5].Property = "_sendmethod";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new Meldanix.Data.ColumnDefinition( "status", Meldanix.Data.DataType.INTEGER );
			columns[6].Property = "_status";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			// messagetext is the only character column, declared CHAR with width 200.
			columns[7] = new Meldanix.Data.ColumnDefinition( "messagetext", Meldanix.Data.DataType.CHAR, 200);
			columns[7].Property = "_messagetext";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			columns[8] = new Meldanix.Data.ColumnDefinition( "hl7propertysetnum", Meldanix.Data.DataType.INTEGER );
			columns[8].Property = "_hl7propertysetnum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;


			// Indexes pick columns by array position (0 hl7lognum, 1 itemnum, 3 hl7destnum, 4
			// logdate, 6 status), so reordering the columns array silently changes what gets
			// indexed.
			var indices = new Meldanix.Data.IndexDefinition[5];

			indices[0] = new Meldanix.Data.IndexDefinition( "hl7eventlog1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.MEDIUM);

			indices[1] = new Meldanix.Data.IndexDefinition( "hl7eventlog2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.MEDIUM);

			// hl7eventlog3 and hl7eventlog4 cover the same two columns in opposite order. An index
			// is searched by its leading column, so one suits lookups led by logdate and the other
			// lookups led by status.
			indices[2] = new Meldanix.Data.IndexDefinition( "hl7eventlog3", new Meldanix.Data.ColumnDefinition[] { columns[4], columns[6] }, Meldanix.Data.DbSpace.MEDIUM);

			indices[3] = new Meldanix.Data.IndexDefinition( "hl7eventlog4", new Meldanix.Data.ColumnDefinition[] { columns[6], columns[4] }, Meldanix.Data.DbSpace.MEDIUM);

			indices[4] = new Meldanix.Data.IndexDefinition( "hl7eventlog5", new Meldanix.Data.ColumnDefinition[] { columns[3] }, Meldanix.Data.DbSpace.MEDIUM);

			return new Meldanix.Data.TableDefinition( "hl7eventlog", columns, indices, Meldanix.Data.DbSpace.MEDIUM, typeof(hl7eventlog), "dranerel" );
		}

		#endregion Table Definition
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

	}
}
