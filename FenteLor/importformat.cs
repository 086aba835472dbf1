/*
 * Maps rows of the importformat table, where each row is identified by importformatnum and carries
 * a format name, a company name and a flags value. The static definition from initTableDef backs
 * both Columns and GetTableDefinition. InitializeColumns binds the four private fields by
 * reference to their column handles. SetMaxnumKey draws importformatnum from the key generator
 * under LegacyKeys.ImportFormatNum while it is still zero.
 */
using System;

using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class importformat : DataObject
	{
		/// <summary>
		/// The column handles read _tableDef, so touching them first runs this type's static
		/// initialization. All keeps the same order as the definitions.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn IMPORTFORMATNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("importformatnum", _tableDef);
			public static readonly CharColumn FORMATNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("formatname", _tableDef);
			public static readonly CharColumn COMPANYNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("companyname", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {IMPORTFORMATNUM, FORMATNAME, COMPANYNAME, FLAGS});
		}

		public static class ColumnNames
		{
			public const string IMPORTFORMATNUM = "importformatnum";
			public const string FORMATNAME = "formatname";
			public const string COMPANYNAME = "companyname";
			public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region "constructors"
		public importformat()
		{
		}
		#endregion
		/// <summary>
		/// A value of 0 marks a format whose key has not been generated yet.
		/// </summary>
		private long _importformatnum;
		public long importformatnum
		{
			get
			{
				return _importformatnum;
			}
			set
			{
				setFieldIfDifferent(ref this._importformatnum, value, "importformatnum");
			}
		}

		/// <summary>
		/// Both text columns start from Common.Default's shared string. initTableDef limits
		/// formatname to 60 characters and companyname to 200.
		/// </summary>
		private string _formatname = Common.Default.ONBASE_DEFAULT_STRING;
		public string formatname
		{
			get
			{
				return _formatname;
			}
			set
			{
				setFieldIfDifferent(ref this._formatname, value, "formatname");
			}
		}

		private string _companyname = Common.Default.ONBASE_DEFAULT_STRING;
		public string companyname
		{
			get
			{
				return _companyname;
			}
			set
			{
				setFieldIfDifferent(ref this._companyname, value, "companyname");
			}
		}

		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Computed from the class name on first read, giving "importformat", and cached
		/// afterwards.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (((_tableName == null)))
				{
					_tableName = typeof(importformat).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _importformatnum, Columns.IMPORTFORMATNUM);
				objectMapper.MapColumn(ref _formatname, Columns.FORMATNAME);
				objectMapper.MapColumn(ref _companyname, Columns.COMPANYNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// A zero key is replaced by a generated one. A nonzero key, whether set by the caller or
		/// by an earlier call, is left alone.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (((this.importformatnum == 0)))
			{
				this.importformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImportFormatNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// importformatnum is the only primary column and the only one with a nonzero
			// MaxNumKey.
			ColumnDefinition[] columndefs = new ColumnDefinition[4]{
				new ColumnDefinition("importformatnum", Meldanix.Data.DataType.Integer) { Property = "_importformatnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 298 },
				new ColumnDefinition("formatname", Meldanix.Data.DataType.Char, 60) { Property = "_formatname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("companyname", Meldanix.Data.DataType.Char, 200) { Property = "_companyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// importformat1 covers only importformatnum and sets no IsUnique flag.
			IndexDefinition[] indexdefs = new IndexDefinition[1]{new IndexDefinition("importformat1", new ColumnDefinition[]{columndefs[0]}, Meldanix.Data.DbSpace.Default)};
			return new TableDefinition("importformat", columndefs, indexdefs, Meldanix.Data.DbSpace.Default, typeof(importformat), "dranerel");
		}
	}
}
