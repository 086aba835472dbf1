/*
 * Maps each row of the hl7recvqueuemsg table: ten columns covering queue, process and message
 * numbers, process and action types, a receive date, message type, sequence, control id and flags.
 * hl7recvqueuenum is the key, and SetMaxnumKey fills it from the legacy key generator only while
 * it is zero. A unique index guards the key, and a second, non-unique index covers actiontype. The
 * static definition from initTableDef backs Columns and GetTableDefinition, and InitializeColumns
 * binds all ten fields in the same order.
 */
#pragma warning disable CS0184
#pragma warning disable CS0219
#pragma warning disable CS1591

using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Every setter passes its column name to the base class's setFieldIfDifferent. The generic
	/// argument is DateTime for receiveddate, string for the text columns and long for the rest.
	/// </summary>
	[Serializable]
	public sealed class hl7recvqueuemsg : Meldanix.Data.DataObject
	{
		#region Constructor

		public hl7recvqueuemsg() {}

		#endregion

		#region Columns Metadata

		/// <summary>
		/// Descriptors are created against _tableDef, whose static initializer runs first. All
		/// lists the ten in definition order, so ACTIONTYPE, the last, matches columns[9] in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn HL7RECVQUEUENUM = DatabaseColumn.Create<IntegerColumn>("hl7recvqueuenum", _tableDef);
			public static readonly IntegerColumn HL7PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("hl7processnum", _tableDef);
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>("hl7messagenum", _tableDef);
			public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
			public static readonly DateTimeColumn RECEIVEDDATE = DatabaseColumn.Create<DateTimeColumn>("receiveddate", _tableDef);
			public static readonly CharColumn HL7MESSAGETYPE = DatabaseColumn.Create<CharColumn>("hl7messagetype", _tableDef);
			public static readonly IntegerColumn HL7SEQUENCE = DatabaseColumn.Create<IntegerColumn>("hl7sequence", _tableDef);
			public static readonly CharColumn HL7CONTROLID = DatabaseColumn.Create<CharColumn>("hl7controlid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7RECVQUEUENUM, HL7PROCESSNUM, HL7MESSAGENUM, PROCESSTYPE, RECEIVEDDATE, HL7MESSAGETYPE, HL7SEQUENCE, HL7CONTROLID, FLAGS, ACTIONTYPE});
		}

		/// <summary>
		/// Plain literals repeating the column names; a rename must also change Columns, the
		/// setters and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7RECVQUEUENUM = "hl7recvqueuenum";
			public const string HL7PROCESSNUM = "hl7processnum";
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string PROCESSTYPE = "processtype";
			public const string RECEIVEDDATE = "receiveddate";
			public const string HL7MESSAGETYPE = "hl7messagetype";
			public const string HL7SEQUENCE = "hl7sequence";
			public const string HL7CONTROLID = "hl7controlid";
			public const string FLAGS = "flags";
			public const string ACTIONTYPE = "actiontype";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Other Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Fields

		private long _hl7recvqueuenum;
		private long _hl7processnum;
		private long _hl7messagenum;
		private long _processtype;
		/// <summary>
		/// Starts at the library's default date value until a caller or the mapper sets it.
		/// </summary>
		private DateTime _receiveddate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// hl7messagetype and hl7controlid start with the library's default string; their columns
		/// cap them at 15 and 30 characters.
		/// </summary>
		private string _hl7messagetype = Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7sequence;
		private string _hl7controlid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _actiontype;

		#endregion

		#region Public Properties

		public long hl7recvqueuenum
		{
			get { return _hl7recvqueuenum; }
			set { base.setFieldIfDifferent<long>(ref _hl7recvqueuenum, value, "hl7recvqueuenum"); }
		}

		public long hl7processnum
		{
			get { return _hl7processnum; }
			set { base.setFieldIfDifferent<long>(ref _hl7processnum, value, "hl7processnum"); }
		}

		public long hl7messagenum
		{
			get { return _hl7messagenum; }
			set { base.setFieldIfDifferent<long>(ref _hl7messagenum, value, "hl7messagenum"); }
		}

		public long processtype
		{
			get { return _processtype; }
			set { base.setFieldIfDifferent<long>(ref _processtype, value, "processtype"); }
		}

		public DateTime receiveddate
		{
			get { return _receiveddate; }
			set { base.setFieldIfDifferent<DateTime>(ref _receiveddate, value, "receiveddate"); }
		}

		public string hl7messagetype
		{
			get { return _hl7messagetype; }
			set { base.setFieldIfDifferent<string>(ref _hl7messagetype, value, "hl7messagetype"); }
		}

		public long hl7sequence
		{
			get { return _hl7sequence; }
			set { base.setFieldIfDifferent<long>(ref _hl7sequence, value, "hl7sequence"); }
		}

		public string hl7controlid
		{
			get { return _hl7controlid; }
			set { base.setFieldIfDifferent<string>(ref _hl7controlid, value, "hl7controlid"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

		public long actiontype
		{
			get { return _actiontype; }
			set { base.setFieldIfDifferent<long>(ref _actiontype, value, "actiontype"); }
		}


		#endregion

		#region Public Static Properties

		private static string _tableName;

		/// <summary>
		/// Caches the type name, which equals the table name passed to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7recvqueuemsg).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Data Object Implementation

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by reference so the mapper reads and writes it in place; the
			// ten calls follow the column order in initTableDef and Columns.All.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _hl7recvqueuenum, Columns.HL7RECVQUEUENUM);
				objectMapper.MapColumn(ref _hl7processnum, Columns.HL7PROCESSNUM);
				objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref _receiveddate, Columns.RECEIVEDDATE);
				objectMapper.MapColumn(ref _hl7messagetype, Columns.HL7MESSAGETYPE);
				objectMapper.MapColumn(ref _hl7sequence, Columns.HL7SEQUENCE);
				objectMapper.MapColumn(ref _hl7controlid, Columns.HL7CONTROLID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
			});
		}

		/// <summary>
		/// Only an unset key is replaced. An entry with hl7recvqueuenum = 0 receives the
		/// generator's HL7RecvQueueNum value, while one already carrying 52 keeps 52, so repeated
		/// calls do not renumber an entry whose key is already nonzero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (hl7recvqueuenum == 0)
			{
				hl7recvqueuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7RecvQueueNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Only hl7recvqueuenum is primary and has a nonzero MaxNumKey, and receiveddate is the
			// sole DateTime column. Property must name the backing field exactly, so renaming a
			// field requires changing its string.
			ColumnDefinition[] columns = new ColumnDefinition[]{new ColumnDefinition("hl7recvqueuenum", DataType.Integer) {Property = "_hl7recvqueuenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 467}, new ColumnDefinition("hl7processnum", DataType.Integer) {Property = "_hl7processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7messagenum", DataType.Integer) {Property = "_hl7messagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("processtype", DataType.Integer) {Property = "_processtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("receiveddate", DataType.DateTime) {Property = "_receiveddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7messagetype", DataType.Char, 15L) {Property = "_hl7messagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7sequence", DataType.Integer) {Property = "_hl7sequence", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7controlid", DataType.Char, 30L) {Property = "_hl7controlid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("actiontype", DataType.Integer) {Property = "_actiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
			// hl7recvqueuemsg1 is unique on the key. hl7recvqueuemsg2 covers columns[9],
			// actiontype, without IsUnique, so many rows may share an action type. Both use the
			// default space, unlike the Data1 space of the other three tables.
			IndexDefinition[] indices = new IndexDefinition[]{new IndexDefinition("hl7recvqueuemsg1", new ColumnDefinition[]{columns[0]}, DbSpace.Default) { IsUnique = true }
				,			new IndexDefinition("hl7recvqueuemsg2", new ColumnDefinition[]{columns[9]}, DbSpace.Default)
			};
			// The table itself is also placed in the default space; the last argument gets the
			// same literal as the other three tables.
			return new TableDefinition("hl7recvqueuemsg", columns, indices, DbSpace.Default, typeof(hl7recvqueuemsg), "dranerel");
		}

		#endregion
	}
}
