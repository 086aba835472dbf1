/*
 * Describes one provider record for the data layer. Seven private fields hold the values, and the
 * public properties read them and pass every write to setFieldIfDifferent with the property's
 * name. The map action registered in InitializeColumns binds each field by reference to its typed
 * column. The static table definition built by initTableDef is read by both the nested Columns
 * class and GetTableDefinition, so it must exist before any column is created. No column is
 * primary and SetMaxnumKey does nothing, so the caller supplies providerhsinum.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Maps one row of the iaprovider table in the dranerel schema; the property names, column
	/// definitions and map action must list the same seven columns.
	/// </summary>
	[Serializable]
	public sealed class iaprovider : DataObject
	{
		/// <summary>
		/// Returns the one shared static definition instead of building one per instance, so every
		/// iaprovider object describes the table the same way.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() => iaprovider._tableDef;

		/// <summary>
		/// The long fields start at 0, while the string fields start at the shared default string
		/// rather than null.
		/// </summary>
		private long _providerhsinum;
		private string _providername = Default.ONBASE_DEFAULT_STRING;
		private string _providerurl = Default.ONBASE_DEFAULT_STRING;
		private string _phonenum = Default.ONBASE_DEFAULT_STRING;
		private long _consentitemnum;
		private long _consentexpiry;
		private long _flags;

		public long providerhsinum
		{
			get => _providerhsinum;
			set => setFieldIfDifferent(ref _providerhsinum, value, nameof(providerhsinum));
		}
		public string providername
		{
			get => _providername;
			set => setFieldIfDifferent(ref _providername, value, nameof(providername));
		}
		public string providerurl
		{
			get => _providerurl;
			set => setFieldIfDifferent(ref _providerurl, value, nameof(providerurl));
		}
		public string phonenum
		{
			get => _phonenum;
			set => setFieldIfDifferent(ref _phonenum, value, nameof(phonenum));
		}
		public long consentitemnum
		{
			get => _consentitemnum;
			set => setFieldIfDifferent(ref _consentitemnum, value, nameof(consentitemnum));
		}
		public long consentexpiry
		{
			get => _consentexpiry;
			set => setFieldIfDifferent(ref _consentexpiry, value, nameof(consentexpiry));
		}
		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof(flags));
		}

		/// <summary>
		/// Each column is created against iaprovider._tableDef, so reading any of these first runs
		/// the outer class's static initializer. initTableDef must never read Columns, or these
		/// columns would be built while _tableDef is still null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn PROVIDERHSINUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("providerhsinum", iaprovider._tableDef);
			public static readonly CharColumn PROVIDERNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("providername", iaprovider._tableDef);
			public static readonly CharColumn PROVIDERURL = Meldanix.Data.DatabaseColumn.Create<CharColumn>("providerurl", iaprovider._tableDef);
			public static readonly CharColumn PHONENUM = Meldanix.Data.DatabaseColumn.Create<CharColumn>("phonenum", iaprovider._tableDef);
			public static readonly IntegerColumn CONSENTITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("consentitemnum", iaprovider._tableDef);
			public static readonly IntegerColumn CONSENTEXPIRY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("consentexpiry", iaprovider._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", iaprovider._tableDef);

			/// <summary>
			/// Groups the seven columns in definition order for code that works with the whole row.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
				PROVIDERHSINUM,
				PROVIDERNAME,
				PROVIDERURL,
				PHONENUM,
				CONSENTITEMNUM,
				CONSENTEXPIRY,
				FLAGS });
		}

		/// <summary>
		/// These are compile-time constants for places that need a constant expression, and they
		/// must stay equal to the names passed to Create and ColumnDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string PROVIDERHSINUM = "providerhsinum";
			public const string PROVIDERNAME = "providername";
			public const string PROVIDERURL = "providerurl";
			public const string PHONENUM = "phonenum";
			public const string CONSENTITEMNUM = "consentitemnum";
			public const string CONSENTEXPIRY = "consentexpiry";
			public const string FLAGS = "flags";
		}

		private static string _tableName;
		/// <summary>
		/// The name is built on first read and cached. Racing first readers each store the same
		/// "iaprovider", which matches the name passed to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = nameof(iaprovider);
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets each field by reference, so any value it writes goes straight to the
			// field without passing through setFieldIfDifferent.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _providerhsinum, Columns.PROVIDERHSINUM);
				objectMapper.MapColumn(ref _providername, Columns.PROVIDERNAME);
				objectMapper.MapColumn(ref _providerurl, Columns.PROVIDERURL);
				objectMapper.MapColumn(ref _phonenum, Columns.PHONENUM);
				objectMapper.MapColumn(ref _consentitemnum, Columns.CONSENTITEMNUM);
				objectMapper.MapColumn(ref _consentexpiry, Columns.CONSENTEXPIRY);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty because no column here has a nonzero MaxNumKey, so providerhsinum keeps whatever
		/// value the caller set. Compare iareleaserule, which fills in its number when it is 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef()
		{
			// The widths cap the char fields at 255, 255 and 32 characters. Property names the
			// backing field each column binds to, so renaming a field means updating these strings
			// too.
			ColumnDefinition[] columnDefs =
			{
				new ColumnDefinition("providerhsinum", DataType.Integer) { Property = "_providerhsinum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("providername", DataType.Char, 255) { Property = "_providername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("providerurl", DataType.Char, 255) { Property = "_providerurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("phonenum", DataType.Char, 32) { Property = "_phonenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("consentitemnum", DataType.Integer) { Property = "_consentitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("consentexpiry", DataType.Integer) { Property = "_consentexpiry", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
			};

			// The unique index on providerhsinum alone stops two provider rows from sharing that
			// number, even though no column is marked primary.
			IndexDefinition[] indDefs =
			{
				new IndexDefinition("iaprovider2", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Data) { IsUnique = true, },
			};

			// Places the table in the dranerel schema and the data space, and ties it to this
			// type.
			return new TableDefinition("iaprovider", columnDefs, indDefs, DbSpace.Data, typeof(iaprovider), "dranerel");
		}

		/// <summary>
		/// Runs once during static initialization; every instance and the Columns class share this
		/// object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public iaprovider()
			: base()
		{
		}
	}
}
