/*
 * Maps one row of the hl7listenerlog table to an object through ten private fields and matching
 * properties, with one difference from the event log class: no indexes and a SMALL space.
 * InitializeColumns ties each field to its handle in Columns, which is created against the static
 * _tableDef that initTableDef builds once. SetMaxnumKey takes a key from the legacy generator's
 * HL7ListenerLogNum entry only while hl7listenerlognum is 0.
 */
#pragma warning disable 1591

namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable]
	public sealed class hl7listenerlog : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Each handle is created against _tableDef, and reading that field from this nested class
		/// runs the outer class's static initializer first, so the definition exists before any
		/// handle does.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn HL7LISTENERLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "hl7listenerlognum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn PROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "processtype", _tableDef );
			public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "logdate", _tableDef );
			public static readonly Meldanix.Data.CharColumn LOGMESSAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "logmessage", _tableDef );
			public static readonly Meldanix.Data.CharColumn HL7SOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "hl7source", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
			public static readonly Meldanix.Data.CharColumn CONTROLID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "controlid", _tableDef );
			public static readonly Meldanix.Data.CharColumn ONBASECONTROLID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "onbasecontrolid", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "status", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn CONTEXTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "contexttype", _tableDef );

			/// <summary>
			/// The ten handles in table-definition order. A column missing from this call is left
			/// out of All even though it has its own handle above.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( HL7LISTENERLOGNUM, PROCESSTYPE, LOGDATE, LOGMESSAGE, HL7SOURCE, FLAGS, CONTROLID, ONBASECONTROLID, STATUS, CONTEXTTYPE ); // Select * columns
		}

		/// <summary>
		/// The same ten names as constants. They are kept in step with Columns and initTableDef
		/// only by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7LISTENERLOGNUM = "hl7listenerlognum";
			public const string PROCESSTYPE = "processtype";
			public const string LOGDATE = "logdate";
			public const string LOGMESSAGE = "logmessage";
			public const string HL7SOURCE = "hl7source";
			public const string FLAGS = "flags";
			public const string CONTROLID = "controlid";
			public const string ONBASECONTROLID = "onbasecontrolid";
			public const string STATUS = "status";
			public const string CONTEXTTYPE = "contexttype";
		}
		#region Members

		private long _hl7listenerlognum;
		
		private long _processtype;
		
		private DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		/// <summary>
		/// All four string fields and the date start at the shared defaults in
		/// FenteLor.Common.Default. The long fields start at 0, and SetMaxnumKey treats 0 in the
		/// key field as unassigned.
		/// </summary>
		private string _logmessage = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _hl7source = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _flags;
		
		private string _controlid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _onbasecontrolid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _status;
		
		private long _contexttype;
		
		private static string _tableName;

		/// <summary>
		/// Returns the one static definition that every instance shares.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion Members
		#region Properties
		public long hl7listenerlognum
		{
			get
			{
				return _hl7listenerlognum;
			}

			set
			{
				// Like every setter in this class, this passes the field by reference with its
				// property name to setFieldIfDifferent, so changes made through properties take
				// that path and direct field writes do not.
				setFieldIfDifferent( ref _hl7listenerlognum, value, nameof(hl7listenerlognum) );
			}
		}

		public long processtype
		{
			get
			{
				return _processtype;
			}

			set
			{
				setFieldIfDifferent( ref _processtype, value, nameof(processtype) );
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

		public string logmessage
		{
			get
			{
				return _logmessage;
			}

			set
			{
				setFieldIfDifferent( ref _logmessage, value, nameof(logmessage) );
			}
		}

		public string hl7source
		{
			get
			{
				return _hl7source;
			}

			set
			{
				setFieldIfDifferent( ref _hl7source, value, nameof(hl7source) );
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}

			set
			{
				setFieldIfDifferent( ref _flags, value, nameof(flags) );
			}
		}

		public string controlid
		{
			get
			{
				return _controlid;
			}

			set
			{
				setFieldIfDifferent( ref _controlid, value, nameof(controlid) );
			}
		}

		public string onbasecontrolid
		{
			get
			{
				return _onbasecontrolid;
			}

			set
			{
				setFieldIfDifferent( ref _onbasecontrolid, value, nameof(onbasecontrolid) );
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

		public long contexttype
		{
			get
			{
				return _contexttype;
			}

			set
			{
				setFieldIfDifferent( ref _contexttype, value, nameof(contexttype) );
			}
		}

		/// <summary>
		/// Caches typeof(hl7listenerlog).Name on first read. That text matches the table name in
		/// initTableDef only while the class keeps its current name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null)
				{
					_tableName = typeof(hl7listenerlog).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Pairs each of the ten fields, by reference, with its column handle in the same order as
		/// the definition. Adding a column needs a field, a property, a handle, a ColumnNames
		/// constant, an entry in All, a ColumnDefinition and a line here.
		/// </summary>
		protected override void InitializeColumns( Meldanix.Data.DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _hl7listenerlognum, Columns.HL7LISTENERLOGNUM );
				objectMapper.MapColumn( ref _processtype, Columns.PROCESSTYPE );
				objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
				objectMapper.MapColumn( ref _logmessage, Columns.LOGMESSAGE );
				objectMapper.MapColumn( ref _hl7source, Columns.HL7SOURCE );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _controlid, Columns.CONTROLID );
				objectMapper.MapColumn( ref _onbasecontrolid, Columns.ONBASECONTROLID );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
				objectMapper.MapColumn( ref _contexttype, Columns.CONTEXTTYPE );
			} );
		}

		#endregion Properties
		#region Database Access


		/// <summary>
		/// Leaves a nonzero key untouched, so calling this again or after setting a key by hand
		/// changes nothing. For example, hl7listenerlognum 0 is replaced by GenerateLegacyKey's
		/// result for HL7ListenerLogNum, while 12 stays 12.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (hl7listenerlognum == 0)
			{
				hl7listenerlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7ListenerLogNum);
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
		/// Builds ten column definitions, with only hl7listenerlognum marked primary and given a
		/// nonzero MaxNumKey. Each Property string must match its backing field's name.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[10];
			
			columns[0] = new Meldanix.Data.ColumnDefinition( "hl7listenerlognum", Meldanix.Data.DataType.INTEGER );
			columns[0].Property = "_hl7listenerlognum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 203;

			columns[1] = new Meldanix.Data.ColumnDefinition( "processtype", Meldanix.Data.DataType.INTEGER );
			columns[1].Property = "_processtype";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new Meldanix.Data.ColumnDefinition( "logdate", Meldanix.Data.DataType.DATE_TIME );
			columns[2].Property = "_logdate";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			// The four character columns have declared widths 255 (logmessage), 50 (hl7source) and
			// 30 for each of the two control-id columns.
			columns[3] = new Meldanix.Data.ColumnDefinition( "logmessage", Meldanix.Data.DataType.CHAR, 255);
			columns[3].Property = "_logmessage";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new Meldanix.Data.ColumnDefinition( "hl7source", Meldanix.Data.DataType.CHAR, 50);
			columns[4].Property = "_hl7source";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.INTEGER );
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new Meldanix.Data.ColumnDefinition( "controlid", Meldanix.Data.DataType.CHAR, 30);
			columns[6].Property = "_controlid";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			columns[7] = new Meldanix.Data.ColumnDefinition( "onbasecontrolid", Meldanix.Data.DataType.CHAR, 30);
			columns[7].Property = "_onbasecontrolid";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			columns[8] = new Meldanix.Data.ColumnDefinition( "status", Meldanix.Data.DataType.INTEGER );
			columns[8].Property = "_status";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;

			columns[9] = new Meldanix.Data.ColumnDefinition( "contexttype", Meldanix.Data.DataType.INTEGER );
			columns[9].Property = "_contexttype";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;


			// The index array is empty, so no index beyond what the TableDefinition itself may add
			// is described for this table. Lookups by logdate or status have no index here, unlike
			// in hl7eventlog.
			var indices = new Meldanix.Data.IndexDefinition[0];

			return new Meldanix.Data.TableDefinition( "hl7listenerlog", columns, indices, Meldanix.Data.DbSpace.SMALL, typeof(hl7listenerlog), "dranerel" );
		}

		#endregion Table Definition
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

	}
}
