/*
 * Maps the hl7receivedmsg table onto a serializable data object that records each received
 * message. The record holds its own key, a message number, the receive date, and source, type,
 * sequence, control id, message date, sending application and sending facility values. One static
 * table definition built by initTableDef is returned by GetTableDefinition and used by Columns to
 * create typed column objects. InitializeColumns binds all ten private fields in definition order.
 * SetMaxnumKey generates hl7recvmsgnum whenever it is still zero, so callers can leave the key
 * unset before the row is saved.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7receivedmsg : DataObject
	{
		#region Properties

		// hl7receivedmsg properties
		private long _hl7recvmsgnum;
		private long _hl7messagenum;
		/// <summary>
		/// Date and string fields start from shared default constants rather than DateTime.MinValue
		/// or null, so unset columns carry a known placeholder.
		/// </summary>
		private DateTime _receiveddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _hl7source = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7messagetype = Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7sequence;
		private string _hl7controlid = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _hl7msgdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _sendingapp = Common.Default.ONBASE_DEFAULT_STRING;
		private string _sendingfacility = Common.Default.ONBASE_DEFAULT_STRING;
		
		#region Definition Info

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long hl7recvmsgnum
		{
			get { return _hl7recvmsgnum; }
			// Every setter passes its backing field by reference with the column name text, which
			// matches the constant of the same name in ColumnNames.
			set { setFieldIfDifferent(ref _hl7recvmsgnum, value, "hl7recvmsgnum"); }
		}
		public long hl7messagenum
		{
			get { return _hl7messagenum; }
			set { setFieldIfDifferent(ref _hl7messagenum, value, "hl7messagenum"); }
		}
		public DateTime receiveddate
		{
			get { return _receiveddate; }
			set { setFieldIfDifferent(ref _receiveddate, value, "receiveddate"); }
		}
		public string hl7source
		{
			get { return _hl7source; }
			set { setFieldIfDifferent(ref _hl7source, value, "hl7source"); }
		}
		public string hl7messagetype
		{
			get { return _hl7messagetype; }
			set { setFieldIfDifferent(ref _hl7messagetype, value, "hl7messagetype"); }
		}
		public long hl7sequence
		{
			get { return _hl7sequence; }
			set { setFieldIfDifferent(ref _hl7sequence, value, "hl7sequence"); }
		}
		public string hl7controlid
		{
			get { return _hl7controlid; }
			set { setFieldIfDifferent(ref _hl7controlid, value, "hl7controlid"); }
		}
		public DateTime hl7msgdate
		{
			get { return _hl7msgdate; }
			set { setFieldIfDifferent(ref _hl7msgdate, value, "hl7msgdate"); }
		}
		public string sendingapp
		{
			get { return _sendingapp; }
			set { setFieldIfDifferent(ref _sendingapp, value, "sendingapp"); }
		}
		public string sendingfacility
		{
			get { return _sendingfacility; }
			set { setFieldIfDifferent(ref _sendingfacility, value, "sendingfacility"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7receivedmsg).Name;
				}

				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Ten fields are bound here, matching, in number and in order, the ten definitions in
			// initTableDef and the ten entries in Columns.All. A column added to one list must be
			// added to the other two.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _hl7recvmsgnum, Columns.HL7RECVMSGNUM);
				objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _receiveddate, Columns.RECEIVEDDATE);
				objectMapper.MapColumn(ref _hl7source, Columns.HL7SOURCE);
				objectMapper.MapColumn(ref _hl7messagetype, Columns.HL7MESSAGETYPE);
				objectMapper.MapColumn(ref _hl7sequence, Columns.HL7SEQUENCE);
				objectMapper.MapColumn(ref _hl7controlid, Columns.HL7CONTROLID);
				objectMapper.MapColumn(ref _hl7msgdate, Columns.HL7MSGDATE);
				objectMapper.MapColumn(ref _sendingapp, Columns.SENDINGAPP);
				objectMapper.MapColumn(ref _sendingfacility, Columns.SENDINGFACILITY);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means none has been assigned. A fresh object with hl7recvmsgnum 0 gets a
			// generated value, while any nonzero value, whether loaded or set by the caller, is
			// kept.
			if( hl7recvmsgnum == 0 )
			{
				// The key is drawn from the legacy generator for the given data source under
				// LegacyKeys.HL7RecvMsgNum and assigned through the setter.
				hl7recvmsgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7RecvMsgNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion Definition Info

		public static class Columns
		{
			/// <summary>
			/// Each column object is created against the shared _tableDef, and its type follows the
			/// definition: IntegerColumn for LongInteger, DateTimeColumn for DateTime and
			/// CharColumn for Char.
			/// </summary>
			public static readonly IntegerColumn HL7RECVMSGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7RECVMSGNUM, _tableDef);
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7MESSAGENUM, _tableDef);
			public static readonly DateTimeColumn RECEIVEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RECEIVEDDATE, _tableDef);
			public static readonly CharColumn HL7SOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7SOURCE, _tableDef);
			public static readonly CharColumn HL7MESSAGETYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7MESSAGETYPE, _tableDef);
			public static readonly IntegerColumn HL7SEQUENCE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7SEQUENCE, _tableDef);
			public static readonly CharColumn HL7CONTROLID = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7CONTROLID, _tableDef);
			public static readonly DateTimeColumn HL7MSGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.HL7MSGDATE, _tableDef);
			public static readonly CharColumn SENDINGAPP = DatabaseColumn.Create<CharColumn>(ColumnNames.SENDINGAPP, _tableDef);
			public static readonly CharColumn SENDINGFACILITY = DatabaseColumn.Create<CharColumn>(ColumnNames.SENDINGFACILITY, _tableDef);
			/// <summary>
			/// All lists the ten columns in definition order, for code that works on every column
			/// at once.
			/// </summary>
			public static readonly AllColumns All =
				DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7RECVMSGNUM, HL7MESSAGENUM, RECEIVEDDATE, HL7SOURCE, HL7MESSAGETYPE, HL7SEQUENCE, HL7CONTROLID, HL7MSGDATE, SENDINGAPP, SENDINGFACILITY });
		}

		/// <summary>
		/// The names of the table's columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7RECVMSGNUM = "hl7recvmsgnum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string RECEIVEDDATE = "receiveddate";
			public const string HL7SOURCE = "hl7source";
			public const string HL7MESSAGETYPE = "hl7messagetype";
			public const string HL7SEQUENCE = "hl7sequence";
			public const string HL7CONTROLID = "hl7controlid";
			public const string HL7MSGDATE = "hl7msgdate";
			public const string SENDINGAPP = "sendingapp";
			public const string SENDINGFACILITY = "sendingfacility";
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols =
			{
				new ColumnDefinition("hl7recvmsgnum", DataType.LongInteger)
				{
					// hl7recvmsgnum is the only primary column. hl7messagenum is an ordinary
					// column, so several received rows may share one message number.
					Property = "_hl7recvmsgnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 255
				},
				new ColumnDefinition("hl7messagenum", DataType.LongInteger)
				{
					Property = "_hl7messagenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("receiveddate", DataType.DateTime)
				{
					Property = "_receiveddate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7source", DataType.Char, 50)
				{
					Property = "_hl7source",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7messagetype", DataType.Char, 15)
				{
					Property = "_hl7messagetype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7sequence", DataType.LongInteger)
				{
					Property = "_hl7sequence",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7controlid", DataType.Char, 30)
				{
					Property = "_hl7controlid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7msgdate", DataType.DateTime)
				{
					Property = "_hl7msgdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sendingapp", DataType.Char, 180)
				{
					Property = "_sendingapp",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sendingfacility", DataType.Char, 180)
				{
					Property = "_sendingfacility",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// The index hl7receivedmsg1 covers only the key column and, like the table, is placed
			// in DbSpace.Data1.
			var indexes = new[]
			{
				new IndexDefinition(
					"hl7receivedmsg1",
					new []
					{
						cols[0]
					},
					DbSpace.Data1)
			};
			// The table name given here matches the text that TableName derives from the class
			// name.
			return new TableDefinition(
				"hl7receivedmsg",
				cols,
				indexes,
				DbSpace.Data1,
				typeof(hl7receivedmsg),
				"dranerel");

		}
		#endregion Properties
	}
}
