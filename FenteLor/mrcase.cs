/*
 * Maps rows of the mrcase table onto a serializable DataObject: a primary casenum, plus usernum,
 * mpinum, a fixed-length casename, casecolor, ispublic and mrcasetype. initTableDef builds the
 * seven-column layout and three indexes once, at type initialization. GetTableDefinition and the
 * Columns constants both use that layout. Property setters pass changes to setFieldIfDifferent;
 * InitializeColumns binds every field to its column for the mapper. Unlike the link tables, mrcase
 * assigns its own key: SetMaxnumKey draws a casenum from KeyGenerator when none has been set, and
 * the definition marks that column primary with a unique index.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor.Common;

	[System.Serializable()]
	public sealed class mrcase : DataObject
	{

		#region Fields
		private long _casenum;
		private long _usernum;
		private long _mpinum;
		/// <summary>
		/// Starts at a shared default constant from FenteLor.Common rather than the field's
		/// implicit default, so a new case carries that value until a name is assigned. The other
		/// fields start at 0.
		/// </summary>
		private string _casename = Default.ONBASE_DEFAULT_STRING;
		private long _casecolor;
		private long _ispublic;
		private long _mrcasetype;
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long casenum
		{
			get
			{
				return this._casenum;
			}
			set
			{
				setFieldIfDifferent(ref this._casenum, value, "casenum");
			}
		}
		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				setFieldIfDifferent(ref this._usernum, value, "usernum");
			}
		}
		public long mpinum
		{
			get
			{
				return this._mpinum;
			}
			set
			{
				setFieldIfDifferent(ref this._mpinum, value, "mpinum");
			}
		}
		public string casename
		{
			get
			{
				return this._casename;
			}
			set
			{
				// Goes through setFieldIfDifferent like the numeric fields; the column is fixed at
				// 75 characters in initTableDef.
				setFieldIfDifferent(ref this._casename, value, "casename");
			}
		}
		public long casecolor
		{
			get
			{
				return this._casecolor;
			}
			set
			{
				setFieldIfDifferent(ref this._casecolor, value, "casecolor");
			}
		}
		public long ispublic
		{
			get
			{
				return this._ispublic;
			}
			set
			{
				setFieldIfDifferent(ref this._ispublic, value, "ispublic");
			}
		}
		public long mrcasetype
		{
			get
			{
				return this._mrcasetype;
			}
			set
			{
				setFieldIfDifferent(ref this._mrcasetype, value, "mrcasetype");
			}
		}

		#region Statics
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Cached after the first read; the type name equals the "mrcase" table name
					// given to TableDefinition.
					_tableName = typeof(mrcase).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn CASENUM = DatabaseColumn.Create<IntegerColumn>("casenum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			/// <summary>
			/// The only non-integer column, matching the StringFixedLength definition of casename.
			/// </summary>
			public static readonly CharColumn CASENAME = DatabaseColumn.Create<CharColumn>("casename", _tableDef);
			public static readonly IntegerColumn CASECOLOR = DatabaseColumn.Create<IntegerColumn>("casecolor", _tableDef);
			public static readonly IntegerColumn ISPUBLIC = DatabaseColumn.Create<IntegerColumn>("ispublic", _tableDef);
			public static readonly IntegerColumn MRCASETYPE = DatabaseColumn.Create<IntegerColumn>("mrcasetype", _tableDef);
			/// <summary>
			/// Lists all seven columns in the order of the columns array; it must stay after them,
			/// because static initializers run top to bottom.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(CASENUM, USERNUM, MPINUM, CASENAME, CASECOLOR, ISPUBLIC, MRCASETYPE));
		}
		public static class ColumnNames
		{
			public const string CASENUM = "casenum";
			public const string USERNUM = "usernum";
			public const string MPINUM = "mpinum";
			public const string CASENAME = "casename";
			public const string CASECOLOR = "casecolor";
			public const string ISPUBLIC = "ispublic";
			public const string MRCASETYPE = "mrcasetype";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Each field goes to the mapper by reference, so mapped values skip
				// setFieldIfDifferent.
				objectMapper.MapColumn(ref _casenum, Columns.CASENUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
				objectMapper.MapColumn(ref _casename, Columns.CASENAME);
				objectMapper.MapColumn(ref _casecolor, Columns.CASECOLOR);
				objectMapper.MapColumn(ref _ispublic, Columns.ISPUBLIC);
				objectMapper.MapColumn(ref _mrcasetype, Columns.MRCASETYPE);
			});
		}


		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A new case with casenum 0 gets a generated key, while one set
			// to 42 beforehand keeps 42, and a second call does nothing once a nonzero key is in
			// place.
			if (this.casenum == 0)
			{
				// Assigns through the property, so the generated key goes through
				// setFieldIfDifferent like any other write. The dataSourceName passed in selects
				// the data source for KeyGenerator.
				this.casenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CaseNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		static internal TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[7];
			columns[0] = new ColumnDefinition("casenum", DataType.Number);
			columns[0].Property = "_casenum";
			// The sole primary column across these tables, and the only one that SetMaxnumKey
			// fills in.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The only nonzero MaxNumKey in these definitions; it sits on the column that
			// SetMaxnumKey fills through LegacyKeys.CaseNum.
			columns[0].MaxNumKey = 886;
			columns[1] = new ColumnDefinition("usernum", DataType.Number);
			columns[1].Property = "_usernum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("mpinum", DataType.Number);
			columns[2].Property = "_mpinum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Fixed length of 75 characters; this is the only column here given a size.
			columns[3] = new ColumnDefinition("casename", DataType.StringFixedLength, 75);
			columns[3].Property = "_casename";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("casecolor", DataType.Number);
			columns[4].Property = "_casecolor";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("ispublic", DataType.Number);
			columns[5].Property = "_ispublic";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("mrcasetype", DataType.Number);
			columns[6].Property = "_mrcasetype";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[3];
			indexes[0] = new IndexDefinition("mrcase1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			// The only index in these files marked unique, enforcing one row per casenum alongside
			// IsPrimary.
			indexes[0].IsUnique = true;
			// A composite index with usernum first, then mpinum, for lookups by user, or by user
			// and mpinum together.
			indexes[1] = new IndexDefinition("mrcase2", new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.Data);
			// A composite index with mpinum first, then ispublic, for lookups by mpinum, alone or
			// filtered by ispublic; columns[2] appears in both composite indexes.
			indexes[2] = new IndexDefinition("mrcase3", new ColumnDefinition[] { columns[2], columns[5] }, DbSpace.Data);

			return new TableDefinition("mrcase", columns, indexes, DbSpace.Data, typeof(mrcase), "dranerel");
		}
	}
}
