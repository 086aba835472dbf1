/*
 * Maps one row of the atstepxkeytype table to an object whose three columns are all marked
 * primary. A row is therefore identified by atstepnum, keytypenum and the text keyvaluechar
 * together. Properties route changes through setFieldIfDifferent, and InitializeColumns binds the
 * three fields by reference for loading and saving. initTableDef builds the single shared
 * TableDefinition used by GetTableDefinition and Columns. SetMaxnumKey does nothing, so every key
 * value comes from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>atstepxkeytype OnBase Table Object</summary>
	[Serializable]
	public sealed class atstepxkeytype: DataObject
	{
		/// <summary>Object constructor</summary>
		public atstepxkeytype()
		{
		}

		#region Fields
		private long _atstepnum;
		private long _keytypenum;
		/// <summary>
		/// Part of the primary key even though it is text, up to 250 characters; a new object
		/// starts with the shared default string constant rather than null.
		/// </summary>
		private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
 		#endregion
 
 		#region Table Definition

		/// <summary>
		/// Shared by every instance and read by the three column objects in Columns. All is
		/// declared last there, because static initializers run in order and an earlier All would
		/// capture nulls.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		#endregion

		#region Properties

		/// <summary>atstepnum Column Data</summary>
		public long atstepnum 
        {
			get {return _atstepnum;}
			set
			{   
				setFieldIfDifferent(ref _atstepnum, value, "atstepnum");
			}
		}

		/// <summary>keytypenum Column Data</summary>
		public long keytypenum 
        {
			get {return _keytypenum;}
			set
			{   
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}

		/// <summary>keyvaluechar Column Data</summary>
		public string keyvaluechar {
            get { return _keyvaluechar; }
			set
			{   
				setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
			}
		}
		#endregion
		
        #region Static Properties

        private static string? _tableName;
        public static string TableName
        {
            get
            {
                // Caches the class name; it matches the table name in initTableDef only as long as
                // both strings stay spelled alike.
                if (_tableName is null)
                {
                    _tableName = typeof(atstepxkeytype).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Column Exposure
        /// <summary>Static Exposure of Columns</summary>
		public static class Columns
		{
			/// <summary>atstepxkeytype.atstepnum</summary>
            public static readonly IntegerColumn ATSTEPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepnum", atstepxkeytype._tableDef);
			/// <summary>atstepxkeytype.keytypenum</summary>
            public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", atstepxkeytype._tableDef);
			/// <summary>atstepxkeytype.keyvaluechar</summary>
            public static readonly CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", atstepxkeytype._tableDef);
            /// <summary>atstepxkeytype.All - this is a static Columns object that 
            /// contains all columns of atstepxkeytype.</summary>
    		public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
            {
    				atstepxkeytype.Columns.ATSTEPNUM, 
    				atstepxkeytype.Columns.KEYTYPENUM,
    				atstepxkeytype.Columns.KEYVALUECHAR
            });
		}

		/// <summary>Static mapping to prevent hardcoding of column names</summary>
		public static class ColumnNames
		{
			/// <summary>atstepxkeytype.atstepnum</summary>
			public const string ATSTEPNUM = "atstepnum";
			/// <summary>atstepxkeytype.keytypenum</summary>
			public const string KEYTYPENUM = "keytypenum";
			/// <summary>atstepxkeytype.keyvaluechar</summary>
			public const string KEYVALUECHAR = "keyvaluechar";
		}
		#endregion

		#region Load/Save
        /// <summary>
        /// Binds the three key fields by reference to their columns, in the same order as colDefs;
        /// any column added later needs its own line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _atstepnum, Columns.ATSTEPNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
            });
        }

        /// <summary>
        /// Empty: no column carries a MaxNumKey, so all three key values must be set by the caller
        /// before the object is saved.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
		}
		#endregion

		#region Misceallaneous Properties
		/// <summary><c>true</c> if object key(s) come from a non MAXNUM table.</summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static TableDefinition initTableDef()
        {

			// All three definitions set IsPrimary, making the key composite. Because keyvaluechar
			// is part of it, two rows for the same step and key type may coexist as long as their
			// text values differ.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition("atstepnum", DataType.Integer)				{ Property="_atstepnum", IsPrimary=true},
				new ColumnDefinition("keytypenum", DataType.Integer)				{ Property="_keytypenum", IsPrimary=true},
				new ColumnDefinition("keyvaluechar", DataType.Char, 250L)				{ Property="_keyvaluechar", IsPrimary=true}		};

    		// The only index covers colDefs[0], atstepnum, alone and is not unique, so a lookup by
    		// atstepnum without the other key columns can use it. It depends on atstepnum staying
    		// first in colDefs.
    		IndexDefinition[] indexDefs = new IndexDefinition[]
            {
    			new IndexDefinition("atstepxkeytype1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data)
            };
    		
    		return new TableDefinition("atstepxkeytype", colDefs, indexDefs, DbSpace.Data, typeof(atstepxkeytype), "dranerel");
		}
		#endregion
	}
}
