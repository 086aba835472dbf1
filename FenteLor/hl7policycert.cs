/*
 * Maps rows of the hl7policycert table, each holding an hl7policynum, a certificate thumbprint, a
 * certificate type number and flags. No column is primary, no index is declared and SetMaxnumKey
 * is empty. So every value, hl7policynum included, comes from the caller, and nothing here stops
 * several rows sharing one number. Columns, ColumnNames, the mapping delegate and initTableDef all
 * list the four columns in one order.
 */
#pragma warning disable CS0184
#pragma warning disable CS0219
#pragma warning disable CS1591

using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7policycert : Meldanix.Data.DataObject
	{
		#region Constructor

		public hl7policycert() {}

		#endregion

		#region Columns Metadata

		/// <summary>
		/// Reading any descriptor first triggers the outer class's static initializer, so _tableDef
		/// is built by initTableDef before the first descriptor is created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn HL7POLICYNUM = DatabaseColumn.Create<IntegerColumn>("hl7policynum", _tableDef);
			public static readonly CharColumn HL7CERTTHUMBPRINT = DatabaseColumn.Create<CharColumn>("hl7certthumbprint", _tableDef);
			public static readonly IntegerColumn HL7CERTTYPE = DatabaseColumn.Create<IntegerColumn>("hl7certtype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{HL7POLICYNUM, HL7CERTTHUMBPRINT, HL7CERTTYPE, FLAGS});
		}

		public static class ColumnNames
		{
			public const string HL7POLICYNUM = "hl7policynum";
			public const string HL7CERTTHUMBPRINT = "hl7certthumbprint";
			public const string HL7CERTTYPE = "hl7certtype";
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
		/// <summary>
		/// New objects start with the library's default string value until a setter or the mapper
		/// replaces it.
		/// </summary>
		private string _hl7certthumbprint = Common.Default.ONBASE_DEFAULT_STRING;
		private long _hl7certtype;
		private long _flags;

		#endregion

		#region Public Properties

		public long hl7policynum
		{
			get { return _hl7policynum; }
			set { base.setFieldIfDifferent<long>(ref _hl7policynum, value, "hl7policynum"); }
		}

		public string hl7certthumbprint
		{
			get { return _hl7certthumbprint; }
			// This literal must match ColumnNames.HL7CERTTHUMBPRINT, as each setter's literal must
			// match its own constant.
			set { base.setFieldIfDifferent<string>(ref _hl7certthumbprint, value, "hl7certthumbprint"); }
		}

		public long hl7certtype
		{
			get { return _hl7certtype; }
			set { base.setFieldIfDifferent<long>(ref _hl7certtype, value, "hl7certtype"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}


		#endregion

		#region Public Static Properties

		private static string _tableName;

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7policycert).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Data Object Implementation

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each field by reference to its descriptor; the four calls follow the column
			// order of initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _hl7policynum, Columns.HL7POLICYNUM);
				objectMapper.MapColumn(ref _hl7certthumbprint, Columns.HL7CERTTHUMBPRINT);
				objectMapper.MapColumn(ref _hl7certtype, Columns.HL7CERTTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Generates no key: a row saved without an assigned hl7policynum keeps the value 0.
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
			// The thumbprint column holds up to 200 characters. Every column has IsPrimary false
			// and MaxNumKey 0, consistent with the empty SetMaxnumKey.
			ColumnDefinition[] columns = new ColumnDefinition[]{new ColumnDefinition("hl7policynum", DataType.Integer) {Property = "_hl7policynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7certthumbprint", DataType.Char, 200L) {Property = "_hl7certthumbprint", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("hl7certtype", DataType.Integer) {Property = "_hl7certtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
			// An empty index array, so no index is defined for this table.
			return new TableDefinition("hl7policycert", columns, new IndexDefinition[0], DbSpace.Data1, typeof(hl7policycert), "dranerel");
		}

		#endregion
	}
}
