/*
 * Maps one row of the entitydsvalue table onto an object with ten columns, one text and nine
 * integer, following the same pattern as entitydataset. initTableDef builds a static definition
 * once per type, and GetTableDefinition and the Columns handles all read it. InitializeColumns
 * binds each private field by reference to its column, and each setter routes its change through
 * setFieldIfDifferent under the column's name. SetMaxnumKey assigns etdatasetvaluenum from the key
 * generator only while it is zero, and etdatasetnum is an ordinary integer column here.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
	[Serializable]
	public sealed class entitydsvalue : DataObject
	{
		/// <summary>
		/// Only _etdatasetvaluenum is the key. It stays zero until something sets it, and
		/// SetMaxnumKey checks for that zero before generating a key.
		/// </summary>
		private long _etdatasetvaluenum;
		/// <summary>
		/// Has the same name and type as the primary key of entitydataset, but nothing in this file
		/// indexes it or checks it against that table.
		/// </summary>
		private long _etdatasetnum;
		private long _seqnum;
		private long _etnumericvalue;
		private long _flags;
		private long _etparentvalue;
		private long _etminschemaver;
		private long _etmaxschemaver;
		private long _etpatchverdelta;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long etdatasetvaluenum
		{
			get { return _etdatasetvaluenum; }
			// The third argument is the column name and must stay equal to the text in
			// initTableDef, Columns and ColumnNames. Every setter here follows that pattern.
			set { setFieldIfDifferent(ref this._etdatasetvaluenum, value, "etdatasetvaluenum"); }
		}
		public long etdatasetnum
		{
			get { return _etdatasetnum; }
			set { setFieldIfDifferent(ref this._etdatasetnum, value, "etdatasetnum"); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref this._seqnum, value, "seqnum"); }
		}
		public string etdatasetname
		{
			get { return _etdatasetname; }
			set { setFieldIfDifferent(ref this._etdatasetname, value, "etdatasetname"); }
		}
		public long etnumericvalue
		{
			get { return _etnumericvalue; }
			set { setFieldIfDifferent(ref this._etnumericvalue, value, "etnumericvalue"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}
		public long etparentvalue
		{
			get { return _etparentvalue; }
			set { setFieldIfDifferent(ref this._etparentvalue, value, "etparentvalue"); }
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
			// Lazily caches the class name, giving "entitydsvalue". This is separate from the name
			// passed to the TableDefinition and agrees with it only while neither is changed.
			get { return _tableName = (_tableName ?? typeof(entitydsvalue).Name); }
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by ref, so the mapper works on the fields without calling the
			// setters. The order follows initTableDef.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _etdatasetvaluenum, entitydsvalue.Columns.ETDATASETVALUENUM);
				objectMapper.MapColumn(ref _etdatasetnum, entitydsvalue.Columns.ETDATASETNUM);
				objectMapper.MapColumn(ref _seqnum, entitydsvalue.Columns.SEQNUM);
				objectMapper.MapColumn(ref _etdatasetname, entitydsvalue.Columns.ETDATASETNAME);
				objectMapper.MapColumn(ref _etnumericvalue, entitydsvalue.Columns.ETNUMERICVALUE);
				objectMapper.MapColumn(ref _flags, entitydsvalue.Columns.FLAGS);
				objectMapper.MapColumn(ref _etparentvalue, entitydsvalue.Columns.ETPARENTVALUE);
				objectMapper.MapColumn(ref _etminschemaver, entitydsvalue.Columns.ETMINSCHEMAVER);
				objectMapper.MapColumn(ref _etmaxschemaver, entitydsvalue.Columns.ETMAXSCHEMAVER);
				objectMapper.MapColumn(ref _etpatchverdelta, entitydsvalue.Columns.ETPATCHVERDELTA);
			});
		}
		
		/// <summary>
		/// A nonzero key, whether set by hand or loaded, is left alone, so repeated calls change
		/// nothing. The generated key is assigned through the property, so it goes through
		/// setFieldIfDifferent like any other change.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (etdatasetvaluenum == 0)
			{
			  etdatasetvaluenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EtDatasetValueNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		
		/// <summary>
		/// The Property strings must name the private fields exactly. Only the first column is
		/// primary and carries a nonzero MaxNumKey. etdatasetname is the only text column, limited
		/// to 100 characters, the same limit entitydataset gives its column of that name.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdefs = new ColumnDefinition[]{
				new ColumnDefinition("etdatasetvaluenum", DataType.Integer) { Property = "_etdatasetvaluenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 554 },
				new ColumnDefinition("etdatasetnum", DataType.Integer) { Property = "_etdatasetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etdatasetname", DataType.Char, 100L) { Property = "_etdatasetname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etnumericvalue", DataType.Integer) { Property = "_etnumericvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etparentvalue", DataType.Integer) { Property = "_etparentvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etminschemaver", DataType.Integer) { Property = "_etminschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etmaxschemaver", DataType.Integer) { Property = "_etmaxschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("etpatchverdelta", DataType.Integer) { Property = "_etpatchverdelta", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },};
				
			// The unique index takes cdefs[0] by position, so the key column must stay first in
			// the array.
			IndexDefinition[] idefs = new IndexDefinition[]{
				new IndexDefinition("entitydsvalue1", new ColumnDefinition[1]{cdefs[0]}, DbSpace.Data) { IsUnique = true },};		
			return new TableDefinition("entitydsvalue", cdefs, idefs, DbSpace.Data, typeof(FenteLor.entitydsvalue), "dranerel");
			
			
		}

         #region Column Declaration Properties
            /// <summary>
            /// Starts at the shared default string rather than null, while every long field starts
            /// at zero.
            /// </summary>
            private String _etdatasetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            public entitydsvalue()
         {   
         }
         #endregion

         #region Column Declaration
         /// <summary>
         /// Built once, on first use of the type. The Columns handles read it, and reaching it from
         /// there makes this initializer run first.
         /// </summary>
         [NonSerialized]
         static TableDefinition _tableDef = initTableDef();

         /// <summary>
         /// Each handle is looked up by name in _tableDef, so every name here must match a
         /// ColumnDefinition in initTableDef.
         /// </summary>
         public static class Columns
         {
            public static readonly IntegerColumn ETDATASETVALUENUM = DatabaseColumn.Create<IntegerColumn>("etdatasetvaluenum", _tableDef);
            public static readonly IntegerColumn ETDATASETNUM = DatabaseColumn.Create<IntegerColumn>("etdatasetnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly CharColumn ETDATASETNAME = DatabaseColumn.Create<CharColumn>("etdatasetname", _tableDef);
            public static readonly IntegerColumn ETNUMERICVALUE = DatabaseColumn.Create<IntegerColumn>("etnumericvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ETPARENTVALUE = DatabaseColumn.Create<IntegerColumn>("etparentvalue", _tableDef);
            public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);
            public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);
            public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);
			/// <summary>
			/// All ten columns, in table-definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
                ETDATASETVALUENUM
                    ,ETDATASETNUM
                    ,SEQNUM
                    ,ETDATASETNAME
                    ,ETNUMERICVALUE
                    ,FLAGS
                    ,ETPARENTVALUE
                    ,ETMINSCHEMAVER
                    ,ETMAXSCHEMAVER
                    ,ETPATCHVERDELTA
			);
         }
        #endregion

        /// <summary>
        /// Constant copies of the column names for places that need compile-time strings. They are
        /// not linked to _tableDef, so a rename must be made in both.
        /// </summary>
        public static class ColumnNames
		{
			public const string ETDATASETVALUENUM = "etdatasetvaluenum";
			public const string ETDATASETNUM = "etdatasetnum";
			public const string SEQNUM = "seqnum";
			public const string ETDATASETNAME = "etdatasetname";
			public const string ETNUMERICVALUE = "etnumericvalue";
			public const string FLAGS = "flags";
			public const string ETPARENTVALUE = "etparentvalue";
			public const string ETMINSCHEMAVER = "etminschemaver";
			public const string ETMAXSCHEMAVER = "etmaxschemaver";
			public const string ETPATCHVERDELTA = "etpatchverdelta";
		}
		
	}
}
