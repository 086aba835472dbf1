/*
 * Maps one row of the chartfcytype table in the Forms database space. A row holds an integer key,
 * three bounded text columns and four further integers. The static definition from initTableDef is
 * shared by the Columns handles and GetTableDefinition, and InitializeColumns binds the handles to
 * the backing fields for loading and saving. SetMaxnumKey draws a dfcytypenum from the legacy key
 * generator only while it is zero. The definition backs that key with a unique index.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class chartfcytype : DataObject
	{
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class ColumnNames
		{
			public const string DFCYTYPENUM = "dfcytypenum";
			public const string DFCYTYPENAME = "dfcytypename";
			public const string DFCYTYPE = "dfcytype";
			public const string DFCYSHORTMESSAGE = "dfcyshortmessage";
			public const string DFCYDISPLAYNAME = "dfcydisplayname";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string EXTDOCTYPENUM = "extdoctypenum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// There are three CharColumn handles and five IntegerColumn handles. Each handle type must
		/// agree with the DataType of the matching ColumnDefinition in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DFCYTYPENUM = DatabaseColumn.Create<IntegerColumn>("dfcytypenum", _tableDef);
			public static readonly CharColumn DFCYTYPENAME = DatabaseColumn.Create<CharColumn>("dfcytypename", _tableDef);
			public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
			public static readonly CharColumn DFCYSHORTMESSAGE = DatabaseColumn.Create<CharColumn>("dfcyshortmessage", _tableDef);
			public static readonly CharColumn DFCYDISPLAYNAME = DatabaseColumn.Create<CharColumn>("dfcydisplayname", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn EXTDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("extdoctypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DFCYTYPENUM, DFCYTYPENAME, DFCYTYPE, DFCYSHORTMESSAGE, DFCYDISPLAYNAME, ITEMTYPENUM, EXTDOCTYPENUM, FLAGS });
		}

		#region Data Members

		/// <summary>
		/// This is the primary key. Zero marks an object that SetMaxnumKey has not yet given a key.
		/// </summary>
		private long _dfcytypenum;
		public long dfcytypenum
		{
			get { return _dfcytypenum; }
			set { this.setFieldIfDifferent(ref this._dfcytypenum, value, "dfcytypenum"); }
		}

		/// <summary>
		/// All three text fields start at the shared default string from Common.Default. Their
		/// declared column lengths are 75, 255 and 100 characters.
		/// </summary>
		private string _dfcytypename = Common.Default.ONBASE_DEFAULT_STRING;
		public string dfcytypename
		{
			get { return _dfcytypename; }
			set { this.setFieldIfDifferent(ref this._dfcytypename, value, "dfcytypename"); }
		}

		/// <summary>
		/// dfcytype is a separate plain integer column. It is not the key and is not part of any
		/// index.
		/// </summary>
		private long _dfcytype;
		public long dfcytype
		{
			get { return _dfcytype; }
			set { this.setFieldIfDifferent(ref this._dfcytype, value, "dfcytype"); }
		}

		private string _dfcyshortmessage = Common.Default.ONBASE_DEFAULT_STRING;
		public string dfcyshortmessage
		{
			get { return _dfcyshortmessage; }
			set { this.setFieldIfDifferent(ref this._dfcyshortmessage, value, "dfcyshortmessage"); }
		}

		private string _dfcydisplayname = Common.Default.ONBASE_DEFAULT_STRING;
		public string dfcydisplayname
		{
			get { return _dfcydisplayname; }
			set { this.setFieldIfDifferent(ref this._dfcydisplayname, value, "dfcydisplayname"); }
		}

		private long _itemtypenum;
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
		}

		private long _extdoctypenum;
		public long extdoctypenum
		{
			get { return _extdoctypenum; }
			set { this.setFieldIfDifferent(ref this._extdoctypenum, value, "extdoctypenum"); }
		}

		/// <summary>
		/// The whole value is stored and mapped as a single long, and this class reads no
		/// individual bits from it.
		/// </summary>
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		#endregion
		private static string _tableName;
		/// <summary>
		/// Gets the dynamic data service table
		/// </summary>
		/// <value>The name of the dataservice</value>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(chartfcytype).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Gets the table definition this object maps to.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return chartfcytype._tableDef;
		}

		/// <summary>
		/// Initializes the objects column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref in table order, so loading writes them directly without
			// going through setFieldIfDifferent. Strings pair with CharColumn handles and longs
			// with IntegerColumn handles.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _dfcytypenum, Columns.DFCYTYPENUM);
				objectMapper.MapColumn(ref _dfcytypename, Columns.DFCYTYPENAME);
				objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
				objectMapper.MapColumn(ref _dfcyshortmessage, Columns.DFCYSHORTMESSAGE);
				objectMapper.MapColumn(ref _dfcydisplayname, Columns.DFCYDISPLAYNAME);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _extdoctypenum, Columns.EXTDOCTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

        #region MaxNum Key Handling

        /// <summary>
        /// Sets the MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A key is drawn only while dfcytypenum is zero, so a preassigned or loaded key is
			// kept. The assignment runs through the property setter.
			if (this.dfcytypenum == 0)
			{
				this.dfcytypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DfcyTypeNum);
			}

        }

        /// <summary>
        /// Gets a value indicating whether to use non standard key generation
        /// </summary>
        /// <value>True to use the non-standard path</value>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
				return false;
            }
        }

        #endregion


		#region Constructors

		public chartfcytype()
		{
		}

		#endregion

		/// <summary>
		/// Only dfcytypenum is marked primary and carries a nonzero MaxNumKey. Each Property string
		/// must equal its private field name.
		/// </summary>
		internal static new TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("dfcytypenum", DataType.Integer) { Property = "_dfcytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 438 },
				new ColumnDefinition("dfcytypename", DataType.Char, 75) { Property = "_dfcytypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dfcytype", DataType.Integer) { Property = "_dfcytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dfcyshortmessage", DataType.Char, 255) { Property = "_dfcyshortmessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dfcydisplayname", DataType.Char, 100) { Property = "_dfcydisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extdoctypenum", DataType.Integer) { Property = "_extdoctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The one index is unique and covers columns[0], the key. Reordering the array above
			// would move the uniqueness onto another column.
			IndexDefinition[] indeces = new IndexDefinition[]
			{
				new IndexDefinition("chartfcytype1", new ColumnDefinition[] { columns[0] }, DbSpace.Forms) { IsUnique = true },
			};

			// The table and its index are both placed in DbSpace.Forms.
			return new TableDefinition("chartfcytype", columns, indeces, DbSpace.Forms, typeof(chartfcytype), "dranerel");
		}
	}
}
