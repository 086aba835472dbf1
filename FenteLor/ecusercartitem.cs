/*
 * Maps one row of the ecusercartitem table onto an object with ten fields: the key eccartitemnum,
 * store and user numbers, sequence and item numbers, a page range, a decimal cost and two action
 * numbers. Each property setter passes value and column name to the inherited setFieldIfDifferent.
 * The static initTableDef builds the shared definition, the nested Columns class creates typed
 * columns on it, and InitializeColumns gives the base class a delegate binding each field by
 * reference. SetMaxnumKey draws a key from the key generator only while eccartitemnum is zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
     /// <summary>
     /// This class is for Meldanix use only.  It supports table ecusercartitem.
     /// </summary>
     [Serializable]
    public sealed class ecusercartitem : DataObject
    {
		#region 

		/// <summary>
		/// Returns the one static definition that all instances share.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        /// <summary>
        ///  MaxNum = 481
        ///  
        /// Row Identifier (sysname 'num')
        /// </summary>
		private Int64 _eccartitemnum;

        /// <summary>
        /// primary key property:
        ///  MaxNum = 481
        ///  
        /// Row Identifier (sysname 'num')
        /// </summary>
		public Int64 eccartitemnum
		{
			get 
			{
				return _eccartitemnum;
			}
			set
			{
			    // Setters here follow one pattern: the value and a column name go to
			    // setFieldIfDifferent, and the name text equals the matching ColumnNames constant.
			    setFieldIfDifferent(ref this._eccartitemnum, value, "eccartitemnum");
			}
		}
		private Int64 _ecstorenum;

		public Int64 ecstorenum
		{
			get 
			{
				return _ecstorenum;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecstorenum, value, "ecstorenum");
			}
		}
		/// <summary>
		/// Here ecusernum is an ordinary Integer column, not the key; with ecstorenum it makes up
		/// the table's only index.
		/// </summary>
		private Int64 _ecusernum;

		public Int64 ecusernum
		{
			get 
			{
				return _ecusernum;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecusernum, value, "ecusernum");
			}
		}
		private Int64 _seqnum;

		public Int64 seqnum
		{
			get 
			{
				return _seqnum;
			}
			set
			{
			    setFieldIfDifferent(ref this._seqnum, value, "seqnum");
			}
		}
		private Int64 _itemnum;

		public Int64 itemnum
		{
			get 
			{
				return _itemnum;
			}
			set
			{
			    setFieldIfDifferent(ref this._itemnum, value, "itemnum");
			}
		}
		/// <summary>
		/// pagestart and pageend are separate Int64 values; the setters apply no range test between
		/// them.
		/// </summary>
		private Int64 _pagestart;

		public Int64 pagestart
		{
			get 
			{
				return _pagestart;
			}
			set
			{
			    setFieldIfDifferent(ref this._pagestart, value, "pagestart");
			}
		}
		private Int64 _pageend;

		public Int64 pageend
		{
			get 
			{
				return _pageend;
			}
			set
			{
			    setFieldIfDifferent(ref this._pageend, value, "pageend");
			}
		}
		/// <summary>
		/// The only non-integer field: a decimal starting at 0, defined as a Currency column.
		/// </summary>
		private decimal _ecitemcost = 0;

		public decimal ecitemcost
		{
			get 
			{
				return _ecitemcost;
			}
			set
			{
			    setFieldIfDifferent(ref this._ecitemcost, value, "ecitemcost");
			}
		}
		private Int64 _action1num;

		public Int64 action1num
		{
			get 
			{
				return _action1num;
			}
			set
			{
			    setFieldIfDifferent(ref this._action1num, value, "action1num");
			}
		}
		private Int64 _action2num;

		public Int64 action2num
		{
			get 
			{
				return _action2num;
			}
			set
			{
			    setFieldIfDifferent(ref this._action2num, value, "action2num");
			}
		}

		#endregion // properties
		#region

		private static string _tableName;
		/// <summary>
		/// Table name in string format
		/// </summary>
		public static string TableName
		{
			get 
			{
				if (_tableName == null)
				{
					// Filled on first read from the CLR type name, giving "ecusercartitem", the
					// same text initTableDef uses as the table name.
					_tableName = typeof(ecusercartitem).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region 
        
        /// <summary> 
        /// All Database Columns 
        /// </summary> 
		public static class Columns 
		{ 
			/// <summary>
			/// Reading _tableDef here runs ecusercartitem's static initializer first, so the
			/// definition exists before each column object is created.
			/// </summary>
			public static readonly IntegerColumn ECCARTITEMNUM = DatabaseColumn.Create<IntegerColumn>("eccartitemnum", _tableDef);

			public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", _tableDef);

			public static readonly IntegerColumn ECUSERNUM = DatabaseColumn.Create<IntegerColumn>("ecusernum", _tableDef);

			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

			public static readonly IntegerColumn PAGESTART = DatabaseColumn.Create<IntegerColumn>("pagestart", _tableDef);

			public static readonly IntegerColumn PAGEEND = DatabaseColumn.Create<IntegerColumn>("pageend", _tableDef);

			/// <summary>
			/// ECITEMCOST is a CurrencyColumn to match the decimal field; all nine other columns
			/// are IntegerColumn.
			/// </summary>
			public static readonly CurrencyColumn ECITEMCOST = DatabaseColumn.Create<CurrencyColumn>("ecitemcost", _tableDef);

			public static readonly IntegerColumn ACTION1NUM = DatabaseColumn.Create<IntegerColumn>("action1num", _tableDef);

			public static readonly IntegerColumn ACTION2NUM = DatabaseColumn.Create<IntegerColumn>("action2num", _tableDef);

			/// <summary> 
			/// All Columns
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ECCARTITEMNUM,ECSTORENUM,ECUSERNUM,SEQNUM,ITEMNUM,PAGESTART,PAGEEND,ECITEMCOST,ACTION1NUM,ACTION2NUM});
		} 

		/// <summary> 
		/// String names for each column.
		/// </summary> 
		public static class ColumnNames 
		{ 

			public const string ECCARTITEMNUM = "eccartitemnum";

			public const string ECSTORENUM = "ecstorenum";

			public const string ECUSERNUM = "ecusernum";

			public const string SEQNUM = "seqnum";

			public const string ITEMNUM = "itemnum";

			public const string PAGESTART = "pagestart";

			public const string PAGEEND = "pageend";

			public const string ECITEMCOST = "ecitemcost";

			public const string ACTION1NUM = "action1num";

			public const string ACTION2NUM = "action2num";
		} 
 
		/// <summary> 
		/// Method to initialize columns
		/// </summary> 
		/// <param name="builder"> 
		/// DatabaseColumnBuilder 
		/// </param> 
		protected override void InitializeColumns(DatabaseColumnBuilder builder) 
		{ 
			// The delegate captures this so each ref targets this instance's field; it is stored
			// with the builder rather than run here, and maps columns in the same order as
			// initTableDef.
			Action<IDataObjectMapper> action = delegate (IDataObjectMapper objectMapper) 
			{        
				objectMapper.MapColumn(ref this._eccartitemnum, Columns.ECCARTITEMNUM);
				objectMapper.MapColumn(ref this._ecstorenum, Columns.ECSTORENUM);
				objectMapper.MapColumn(ref this._ecusernum, Columns.ECUSERNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._pagestart, Columns.PAGESTART);
				objectMapper.MapColumn(ref this._pageend, Columns.PAGEEND);
				objectMapper.MapColumn(ref this._ecitemcost, Columns.ECITEMCOST);
				objectMapper.MapColumn(ref this._action1num, Columns.ACTION1NUM);
				objectMapper.MapColumn(ref this._action2num, Columns.ACTION2NUM);
			}; 
			 
			builder.SetMapAction(action);
		} 

		#endregion
		#region Key Handling

		/// <summary>  
		/// Sets the data objects next key value 
		/// </summary> 
		public override void SetMaxnumKey(string dataSourceName) 
		{         

			// A zero key, as on a new object, is replaced by a generated one; a nonzero value such
			// as 7 is kept and the generator is not called.
			if (eccartitemnum == 0) 
			{ 
				// Goes through the property, so the new key passes through setFieldIfDifferent;
				// the legacy key passed is ECCartItemNum.
				eccartitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECCartItemNum);
			} 
		} 

		/// <summary> 
		/// Uses Non-Standard Key Generation.
		/// </summary> 
		public override bool UseNonStandardKeyGeneration 
		{ 
			// Returns false for every cart item instance.
			get { return false; } 
		} 
		#endregion
		#region constructor

        /// <summary>
        /// Built once at type initialization and shared by all instances, GetTableDefinition and
        /// the Columns fields.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary> 
		/// Table Definition for ecusercartitem
		/// </summary> 
		internal static TableDefinition initTableDef() 
		{ 
			// Size 10 matches the ten columns filled at indexes 0 to 9 and the ten entries of
			// Columns.All.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[10];
			ColumnDefinition eccartitemnum = new ColumnDefinition("eccartitemnum", DataType.Integer);
			columnDefinitions[0] = eccartitemnum;
			eccartitemnum.Property = "_eccartitemnum";
			eccartitemnum.IsPrimary = true;
			eccartitemnum.IsIdentity=false;
			// eccartitemnum is the only primary column and not an identity column; 481 is the
			// MaxNumKey shown in its summary, and every other column uses 0.
			eccartitemnum.MaxNumKey = 481;
			ColumnDefinition ecstorenum = new ColumnDefinition("ecstorenum", DataType.Integer);
			columnDefinitions[1] = ecstorenum;
			ecstorenum.Property = "_ecstorenum";
			ecstorenum.IsPrimary = false;
			ecstorenum.IsIdentity=false;
			ecstorenum.MaxNumKey = 0;
			ColumnDefinition ecusernum = new ColumnDefinition("ecusernum", DataType.Integer);
			columnDefinitions[2] = ecusernum;
			ecusernum.Property = "_ecusernum";
			ecusernum.IsPrimary = false;
			ecusernum.IsIdentity=false;
			ecusernum.MaxNumKey = 0;
			ColumnDefinition seqnum = new ColumnDefinition("seqnum", DataType.Integer);
			columnDefinitions[3] = seqnum;
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity=false;
			seqnum.MaxNumKey = 0;
			ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer);
			columnDefinitions[4] = itemnum;
			itemnum.Property = "_itemnum";
			itemnum.IsPrimary = false;
			itemnum.IsIdentity=false;
			itemnum.MaxNumKey = 0;
			ColumnDefinition pagestart = new ColumnDefinition("pagestart", DataType.Integer);
			columnDefinitions[5] = pagestart;
			pagestart.Property = "_pagestart";
			pagestart.IsPrimary = false;
			pagestart.IsIdentity=false;
			pagestart.MaxNumKey = 0;
			ColumnDefinition pageend = new ColumnDefinition("pageend", DataType.Integer);
			columnDefinitions[6] = pageend;
			pageend.Property = "_pageend";
			pageend.IsPrimary = false;
			pageend.IsIdentity=false;
			pageend.MaxNumKey = 0;
			ColumnDefinition ecitemcost = new ColumnDefinition("ecitemcost", DataType.Currency);
			columnDefinitions[7] = ecitemcost;
			ecitemcost.Property = "_ecitemcost";
			ecitemcost.IsPrimary = false;
			ecitemcost.IsIdentity=false;
			ecitemcost.MaxNumKey = 0;
			ColumnDefinition action1num = new ColumnDefinition("action1num", DataType.Integer);
			columnDefinitions[8] = action1num;
			action1num.Property = "_action1num";
			action1num.IsPrimary = false;
			action1num.IsIdentity=false;
			action1num.MaxNumKey = 0;
			ColumnDefinition action2num = new ColumnDefinition("action2num", DataType.Integer);
			columnDefinitions[9] = action2num;
			action2num.Property = "_action2num";
			action2num.IsPrimary = false;
			action2num.IsIdentity=false;
			action2num.MaxNumKey = 0;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1]; 
			 
			// The single index spans ecstorenum then ecusernum and, unlike ecuser1 in the user
			// table, does not set IsUnique; both it and the table live in DbSpace.TableData.
			IndexDefinition ecusercartitem1 = new IndexDefinition("ecusercartitem1", new ColumnDefinition[] {ecstorenum, ecusernum}, DbSpace.TableData);
			indexDefinitions[0] = ecusercartitem1;
            return new TableDefinition("ecusercartitem",columnDefinitions ,indexDefinitions, DbSpace.TableData, typeof(ecusercartitem), "dranerel");
		}

		
		/// <summary>  
		///  Default Constructor of class
		/// </summary>  
		public ecusercartitem()
		{} 

		#endregion		
	}
}
