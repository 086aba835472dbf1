/*
 * Maps each row of the hl7policy table onto a serializable data object with five columns, keyed by
 * hl7policynum. One static table definition from initTableDef backs both the Columns descriptors
 * and GetTableDefinition. InitializeColumns registers a delegate that binds the private fields to
 * those descriptors, so names and column order must agree everywhere. Before saving, SetMaxnumKey
 * fills the key from the legacy key generator only while it is still zero.
 */
#pragma warning disable CS0184
#pragma warning disable CS0219
#pragma warning disable CS1591

using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Each setter passes its column name to the base class's setFieldIfDifferent, so that string
	/// has to equal the matching entry in ColumnNames.
	/// </summary>
	[Serializable]
	public sealed class hl7policy : Meldanix.Data.DataObject
	{
		#region Constructor

		public hl7policy() {}

		#endregion

		#region Columns Metadata

		/// <summary>
		/// First access runs the outer class's static initializer and thus initTableDef;
		/// initTableDef never reads Columns, so no initialization cycle arises. All lists the five
		/// descriptors in the same order as initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn HL7POLICYNUM = DatabaseColumn.Create<IntegerColumn>("hl7policynum", _tableDef);
			public static readonly CharColumn HL7POLICYNAME = DatabaseColumn.Create<CharColumn>("hl7policyname", _tableDef);
			public static readonly CharColumn HL7POLICYSWITCH = DatabaseColumn.Create<CharColumn>("hl7policyswitch", _tableDef);
			public static readonly IntegerColumn HL7TLSVERSION = DatabaseColumn.Create<IntegerColumn>("hl7tlsversion", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7POLICYNUM, HL7POLICYNAME, HL7POLICYSWITCH, HL7TLSVERSION, FLAGS});
		}

		/// <summary>
		/// These literals repeat those in Columns, the setters and initTableDef, so renaming a
		/// column means changing every copy.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7POLICYNUM = "hl7policynum";
			public const string HL7POLICYNAME = "hl7policyname";
			public const string HL7POLICYSWITCH = "hl7policyswitch";
			public const string HL7TLSVERSION = "hl7tlsversion";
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

		private long _hl7policynum;
		private string _hl7policyname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7policyswitch = Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7tlsversion;
		private long _flags;

		#endregion

		#region Public Properties

		public long hl7policynum
		{
			get { return _hl7policynum; }
			set { base.setFieldIfDifferent<long>(ref _hl7policynum, value, "hl7policynum"); }
		}

		public string hl7policyname
		{
			get { return _hl7policyname; }
			set { base.setFieldIfDifferent<string>(ref _hl7policyname, value, "hl7policyname"); }
		}

		public string hl7policyswitch
		{
			get { return _hl7policyswitch; }
			set { base.setFieldIfDifferent<string>(ref _hl7policyswitch, value, "hl7policyswitch"); }
		}

		public long hl7tlsversion
		{
			get { return _hl7tlsversion; }
			set { base.setFieldIfDifferent<long>(ref _hl7tlsversion, value, "hl7tlsversion"); }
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
		/// Caches the type name, which equals the table name passed to TableDefinition in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7policy).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Data Object Implementation

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by reference so the mapper can read and write it in place,
			// following the order of the column definitions.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _hl7policynum, Columns.HL7POLICYNUM);
				objectMapper.MapColumn(ref _hl7policyname, Columns.HL7POLICYNAME);
				objectMapper.MapColumn(ref _hl7policyswitch, Columns.HL7POLICYSWITCH);
				objectMapper.MapColumn(ref _hl7tlsversion, Columns.HL7TLSVERSION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// A key the caller assigned is kept: hl7policynum = 7 stays 7, while 0 is replaced by the
		/// generator's value for the HL7PolicyNum legacy key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (hl7policynum == 0)
			{
				hl7policynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7PolicyNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Property must name the private backing field, so renaming a field means changing
			// this string too. hl7policyname is capped at 50 characters and hl7policyswitch at 20,
			// and only the key has a nonzero MaxNumKey.
			ColumnDefinition[] columns = new ColumnDefinition[]{new ColumnDefinition("hl7policynum", DataType.Integer) {Property = "_hl7policynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1412}, new ColumnDefinition("hl7policyname", DataType.Char, 50L) {Property = "_hl7policyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7policyswitch", DataType.Char, 20L) {Property = "_hl7policyswitch", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7tlsversion", DataType.Integer) {Property = "_hl7tlsversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
			// One unique index on the key column, stored in the Data1 space.
			IndexDefinition[] indices = new IndexDefinition[]{new IndexDefinition("hl7policy1", new ColumnDefinition[]{columns[0]}, DbSpace.Data1) { IsUnique = true }
			};
			return new TableDefinition("hl7policy", columns, indices, DbSpace.Data1, typeof(hl7policy), "dranerel");
		}

		#endregion
	}
}
