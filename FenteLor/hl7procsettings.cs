/*
 * Maps rows of the hl7procsettings table, which hold a port, host name, certificate thumbprint and
 * flags for each schedtasknum. schedtasknum is the primary key with a unique index, yet
 * SetMaxnumKey is empty and its MaxNumKey is 0, so the caller must set it before saving. The
 * static definition from initTableDef feeds the Columns descriptors and GetTableDefinition. The
 * delegate from InitializeColumns binds the fields in that same column order.
 */
#pragma warning disable CS0184
#pragma warning disable CS0219
#pragma warning disable CS1591

using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7procsettings : Meldanix.Data.DataObject
	{
		#region Constructor

		public hl7procsettings() {}

		#endregion

		#region Columns Metadata

		/// <summary>
		/// Descriptors are built against _tableDef, whose static initializer runs first; All holds
		/// them in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn PORT = DatabaseColumn.Create<IntegerColumn>("port", _tableDef);
			public static readonly CharColumn HOSTNAME = DatabaseColumn.Create<CharColumn>("hostname", _tableDef);
			public static readonly CharColumn HL7CERTTHUMBPRINT = DatabaseColumn.Create<CharColumn>("hl7certthumbprint", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{SCHEDTASKNUM, PORT, HOSTNAME, HL7CERTTHUMBPRINT, FLAGS});
		}

		/// <summary>
		/// These repeat the literals in Columns, the setters and initTableDef; a rename must change
		/// every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string PORT = "port";
			public const string HOSTNAME = "hostname";
			public const string HL7CERTTHUMBPRINT = "hl7certthumbprint";
			public const string FLAGS = "flags";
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

		private long _schedtasknum;
		/// <summary>
		/// Held as a long, like every Integer column in these objects.
		/// </summary>
		private long _port;
		private string _hostname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7certthumbprint = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		#endregion

		#region Public Properties

		public long schedtasknum
		{
			get { return _schedtasknum; }
			set { base.setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum"); }
		}

		public long port
		{
			get { return _port; }
			set { base.setFieldIfDifferent<long>(ref _port, value, "port"); }
		}

		public string hostname
		{
			get { return _hostname; }
			set { base.setFieldIfDifferent<string>(ref _hostname, value, "hostname"); }
		}

		public string hl7certthumbprint
		{
			get { return _hl7certthumbprint; }
			set { base.setFieldIfDifferent<string>(ref _hl7certthumbprint, value, "hl7certthumbprint"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}


		#endregion

		#region Public Static Properties

		private static string _tableName;

		/// <summary>
		/// Caches typeof(hl7procsettings).Name, which matches the table name given in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7procsettings).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Data Object Implementation

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by reference so the mapper can fill and read them in place.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _port, Columns.PORT);
				objectMapper.MapColumn(ref _hostname, Columns.HOSTNAME);
				objectMapper.MapColumn(ref _hl7certthumbprint, Columns.HL7CERTTHUMBPRINT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// No key is generated. If two new rows are saved without setting schedtasknum, both carry
		/// 0, which the unique index hl7procsettings1 does not allow.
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
			// hostname allows 255 characters and hl7certthumbprint 200. Property holds the backing
			// field name, so it must change with any field rename.
			ColumnDefinition[] columns = new ColumnDefinition[]{new ColumnDefinition("schedtasknum", DataType.Integer) {Property = "_schedtasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("port", DataType.Integer) {Property = "_port", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hostname", DataType.Char, 255L) {Property = "_hostname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7certthumbprint", DataType.Char, 200L) {Property = "_hl7certthumbprint", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
			// Unique index on schedtasknum in the Data1 space.
			IndexDefinition[] indices = new IndexDefinition[]{new IndexDefinition("hl7procsettings1", new ColumnDefinition[]{columns[0]}, DbSpace.Data1) { IsUnique = true }
			};
			return new TableDefinition("hl7procsettings", columns, indices, DbSpace.Data1, typeof(hl7procsettings), "dranerel");
		}

		#endregion
	}
}
