/*
 * Maps one row of the entitydataset table onto an object with eleven columns, four text and seven
 * integer, each backed by a private field. The static table definition built by initTableDef is
 * created once per type. GetTableDefinition and every column handle in Columns read it, so those
 * handles exist only after it is set. InitializeColumns binds each field to its column by
 * reference, and each public setter routes its change through setFieldIfDifferent with the column
 * name. SetMaxnumKey fills the primary key from the key generator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
	[Serializable]
	public sealed class entitydataset : DataObject
	{
		/// <summary>
		/// The long fields start at zero, and the string fields are declared further down with a
		/// shared default initializer. SetMaxnumKey treats a zero _etdatasetnum as a row that has
		/// no key yet.
		/// </summary>
		private long _etdatasetnum;
		private long _flags;
		private long _etsecurevalues;
		private long _etvisibility;
		private long _etminschemaver;
		private long _etmaxschemaver;
		private long _etpatchverdelta;
		/// <summary>
		/// Returns the single static definition shared by all instances rather than building one
		/// per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long etdatasetnum
		{
			get { return _etdatasetnum; }
			// The string passed here is the column name, the same text used in initTableDef,
			// Columns and ColumnNames. Every setter in this class follows that pattern, so a
			// renamed column has to be changed in each place.
			set { setFieldIfDifferent(ref this._etdatasetnum, value, "etdatasetnum"); }
		}
		public string etdatasetname
		{
			get { return _etdatasetname; }
			set { setFieldIfDifferent(ref this._etdatasetname, value, "etdatasetname"); }
		}
		public string etdescription
		{
			get { return _etdescription; }
			set { setFieldIfDifferent(ref this._etdescription, value, "etdescription"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}
		public string etparentname
		{
			get { return _etparentname; }
			set { setFieldIfDifferent(ref this._etparentname, value, "etparentname"); }
		}
		public long etsecurevalues
		{
			get { return _etsecurevalues; }
			set { setFieldIfDifferent(ref this._etsecurevalues, value, "etsecurevalues"); }
		}
		public string etschemaname
		{
			get { return _etschemaname; }
			set { setFieldIfDifferent(ref this._etschemaname, value, "etschemaname"); }
		}
		public long etvisibility
		{
			get { return _etvisibility; }
			set { setFieldIfDifferent(ref this._etvisibility, value, "etvisibility"); }
		}
		public long etminschemaver
		{
			get { return _etminschemaver; }
			set { setFieldIfDifferent(ref this._etminschemaver, value, "etminschemaver"); }
		}
		public long etmaxschemaver
		{
			get { return _etmaxschemaver; }
			set { setFieldIfDifferent(ref this._etmaxschemaver, value, "etmaxschemaver"); }
		}
		public long etpatchverdelta
		{
			get { return _etpatchverdelta; }
			set { setFieldIfDifferent(ref this._etpatchverdelta, value, "etpatchverdelta"); }
		}
		static string _tableName;
		public static string TableName
		{
			// Caches the type name on first read, so the result is "entitydataset". It comes from
			// the class name, not from the name given to the TableDefinition, so the two drift
			// apart if only one is renamed.
			get { return _tableName = (_tableName ?? typeof(entitydataset).Name); }
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call takes the backing field by ref, so the mapper works on the field
			// itself rather than through the property setters. There is one call per column, in
			// the same order as initTableDef.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _etdatasetnum, entitydataset.Columns.ETDATASETNUM);
				objectMapper.MapColumn(ref _etdatasetname, entitydataset.Columns.ETDATASETNAME);
				objectMapper.MapColumn(ref _etdescription, entitydataset.Columns.ETDESCRIPTION);
				objectMapper.MapColumn(ref _flags, entitydataset.Columns.FLAGS);
				objectMapper.MapColumn(ref _etparentname, entitydataset.Columns.ETPARENTNAME);
				objectMapper.MapColumn(ref _etsecurevalues, entitydataset.Columns.ETSECUREVALUES);
				objectMapper.MapColumn(ref _etschemaname, entitydataset.Columns.ETSCHEMANAME);
				objectMapper.MapColumn(ref _etvisibility, entitydataset.Columns.ETVISIBILITY);
				objectMapper.MapColumn(ref _etminschemaver, entitydataset.Columns.ETMINSCHEMAVER);
				objectMapper.MapColumn(ref _etmaxschemaver, entitydataset.Columns.ETMAXSCHEMAVER);
				objectMapper.MapColumn(ref _etpatchverdelta, entitydataset.Columns.ETPATCHVERDELTA);
			});
		}
		
		/// <summary>
		/// A key is generated only for a row whose key is still zero, so a key set by hand or
		/// loaded from storage is kept and a second call does nothing. The assignment uses the
		/// property, not the field, so the new key passes through setFieldIfDifferent like any
		/// other edit.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (etdatasetnum == 0)
			{
			  etdatasetnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EtDatasetNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		
		/// <summary>
		/// The Property strings name the private fields above, so renaming a field without updating
		/// its string here breaks that link. Only the first column is primary and only it has a
		/// nonzero MaxNumKey. The text columns carry length limits of 100, 255, 100 and 60
		/// characters.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdefs = new ColumnDefinition[]{
				new ColumnDefinition("etdatasetnum", DataType.Integer) { Property = "_etdatasetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 553 },
				new ColumnDefinition("etdatasetname", DataType.Char, 100L) { Property = "_etdatasetname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etdescription", DataType.Char, 255L) { Property = "_etdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etparentname", DataType.Char, 100L) { Property = "_etparentname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etsecurevalues", DataType.Integer) { Property = "_etsecurevalues", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etschemaname", DataType.Char, 60L) { Property = "_etschemaname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etvisibility", DataType.Integer) { Property = "_etvisibility", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etminschemaver", DataType.Integer) { Property = "_etminschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etmaxschemaver", DataType.Integer) { Property = "_etmaxschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etpatchverdelta", DataType.Integer) { Property = "_etpatchverdelta", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },};
				
			// The unique index is built from cdefs[0] by position, so reordering the column array
			// would move the index onto a different column.
			IndexDefinition[] idefs = new IndexDefinition[]{
				new IndexDefinition("entitydataset1", new ColumnDefinition[1]{cdefs[0]}, DbSpace.Data) { IsUnique = true },};		
			return new TableDefinition("entitydataset", cdefs, idefs, DbSpace.Data, typeof(FenteLor.entitydataset), "dranerel");
			
			
		}

         #region Column Declaration Properties
            /// <summary>
            /// String fields start at the shared default string instead of null. They sit here,
            /// after the methods that use them, which C# allows for fields.
            /// </summary>
            private String _etdatasetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            private String _etdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            private String _etparentname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            private String _etschemaname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            public entitydataset()
         {   
         }
         #endregion

         #region Column Declaration
         /// <summary>
         /// Because it is static, it is built once, when the type is first used. The Columns
         /// handles read it, and reaching it from Columns makes this initializer run first.
         /// </summary>
         [NonSerialized]
         static TableDefinition _tableDef = initTableDef();

         /// <summary>
         /// Typed column handles looked up by name in _tableDef. Each name must match a
         /// ColumnDefinition in initTableDef.
         /// </summary>
         public static class Columns
         {
            public static readonly IntegerColumn ETDATASETNUM = DatabaseColumn.Create<IntegerColumn>("etdatasetnum", _tableDef);
            public static readonly CharColumn ETDATASETNAME = DatabaseColumn.Create<CharColumn>("etdatasetname", _tableDef);
            public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn ETPARENTNAME = DatabaseColumn.Create<CharColumn>("etparentname", _tableDef);
            public static readonly IntegerColumn ETSECUREVALUES = DatabaseColumn.Create<IntegerColumn>("etsecurevalues", _tableDef);
            public static readonly CharColumn ETSCHEMANAME = DatabaseColumn.Create<CharColumn>("etschemaname", _tableDef);
            public static readonly IntegerColumn ETVISIBILITY = DatabaseColumn.Create<IntegerColumn>("etvisibility", _tableDef);
            public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);
            public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);
            public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);
			/// <summary>
			/// Groups all eleven columns in the same order as the table definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
                ETDATASETNUM
                    ,ETDATASETNAME
                    ,ETDESCRIPTION
                    ,FLAGS
                    ,ETPARENTNAME
                    ,ETSECUREVALUES
                    ,ETSCHEMANAME
                    ,ETVISIBILITY
                    ,ETMINSCHEMAVER
                    ,ETMAXSCHEMAVER
                    ,ETPATCHVERDELTA
			);
         }
        #endregion

        /// <summary>
        /// Compile-time constants with the same text as the column names, for places that need a
        /// constant, such as attribute arguments or switch cases. They are not linked to _tableDef,
        /// so a rename has to be made in both.
        /// </summary>
        public static class ColumnNames
		{
			public const string ETDATASETNUM = "etdatasetnum";
			public const string ETDATASETNAME = "etdatasetname";
			public const string ETDESCRIPTION = "etdescription";
			public const string FLAGS = "flags";
			public const string ETPARENTNAME = "etparentname";
			public const string ETSECUREVALUES = "etsecurevalues";
			public const string ETSCHEMANAME = "etschemaname";
			public const string ETVISIBILITY = "etvisibility";
			public const string ETMINSCHEMAVER = "etminschemaver";
			public const string ETMAXSCHEMAVER = "etmaxschemaver";
			public const string ETPATCHVERDELTA = "etpatchverdelta";
		}
		
	}
}
