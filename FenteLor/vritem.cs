/*
 * Maps one row of the vritem table onto an object with six integer fields. initTableDef builds the
 * table's schema once, during static initialization. Columns builds typed column handles against
 * that same shared TableDefinition, so the schema, the handles and ColumnNames must keep the same
 * six names. InitializeColumns gives the builder a delegate that moves each column into its
 * backing field, while the public properties send changes through setFieldIfDifferent. Nothing in
 * vritem assigns verrepnum: SetMaxnumKey is empty and every MaxNumKey is 0.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
	public sealed class vritem : DataObject
	{
		#region Fields

		/// <summary>
		/// Backing fields start at 0. The map delegate in InitializeColumns reads and writes them
		/// directly by ref, so row loads do not go through the property setters.
		/// </summary>
		private long _verrepnum;
		private long _docsfound;
		private long _itemtypenum;
		private long _pagesfound;
		private long _parsefilenum;
		private long _seqnum;

		#endregion

        #region Properties
 		
 		/// <summary>
 		/// Every property follows one pattern: the getter returns the field, and the setter passes
 		/// the field by ref, the new value and the property's own name to setFieldIfDifferent. The
 		/// name string is written out by hand, so renaming a property means changing that string
 		/// too.
 		/// </summary>
 		public long verrepnum
        {
            get { return _verrepnum; }
            set { setFieldIfDifferent( ref _verrepnum, value, "verrepnum" ); }
        }
 		
 		public long docsfound
        {
            get { return _docsfound; }
            set { setFieldIfDifferent( ref _docsfound, value, "docsfound" ); }
        }
 		
 		public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
        }
 		
 		public long pagesfound
        {
            get { return _pagesfound; }
            set { setFieldIfDifferent( ref _pagesfound, value, "pagesfound" ); }
        }
 		
 		public long parsefilenum
        {
            get { return _parsefilenum; }
            set { setFieldIfDifferent( ref _parsefilenum, value, "parsefilenum" ); }
        }
 		
 		public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
        }
		
		#endregion

        #region TableDefinition Methods
        #nullable enable
        /// <summary>
        /// Set by the static initializer before it is first read. Every instance and every column
        /// handle in Columns shares this one TableDefinition.
        /// </summary>
        [NonSerialized] 
		private static TableDefinition? _tableDef = initTableDef();
        #nullable restore
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string? _tableName = null;
		
		/// <summary>
		/// Gets the <see cref="TableDefinition"/> of this instance.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> of this instance.</returns>
		protected internal override TableDefinition GetTableDefinition() 
		{
			// The ! only silences the nullable warning; initTableDef already filled the field
			// during static initialization.
			return _tableDef!;
		}
		
		/// <summary>
		/// Gets the table name for this object. 
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// The first call stores typeof(vritem).Name, which is "vritem", the same string
				// initTableDef passes as the table name, and later calls return the cached string.
				// Two threads racing on the first call would both store that same value.
				if(_tableName == null) 
				{
					_tableName = typeof(vritem).Name;
				}
				return _tableName;
			}
		}

		#endregion

        #region Data Columns
        
        /// <summary>
        /// Initializes the table columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this instance, so the mapper receives refs to this
            // object's own fields and writes loaded values straight into them.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
   				objectMapper.MapColumn(ref _verrepnum, Columns.VERREPNUM);
   				objectMapper.MapColumn(ref _docsfound, Columns.DOCSFOUND);
   				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
   				objectMapper.MapColumn(ref _pagesfound, Columns.PAGESFOUND);
   				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
   				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }
        #endregion

        /// <summary>
        /// Reading any member here reads vritem._tableDef, which makes vritem's static initializer
        /// run first, so every handle is built against a finished TableDefinition. This holds only
        /// as long as initTableDef itself never reads Columns.
        /// </summary>
        public static class Columns
		{
    		public static readonly IntegerColumn VERREPNUM = DatabaseColumn.Create<IntegerColumn>("verrepnum", _tableDef!);
    		public static readonly IntegerColumn DOCSFOUND = DatabaseColumn.Create<IntegerColumn>("docsfound", _tableDef!);
    		public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef!);
    		public static readonly IntegerColumn PAGESFOUND = DatabaseColumn.Create<IntegerColumn>("pagesfound", _tableDef!);
    		public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef!);
    		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef!);
			/// <summary>
			/// All lists the six handles in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(VERREPNUM, DOCSFOUND, ITEMTYPENUM, PAGESFOUND, PARSEFILENUM, SEQNUM);
		}
		
		/// <summary>
		/// Compile-time constant copies of the column names, usable where a constant is required,
		/// such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
    		public const string VERREPNUM = "verrepnum";
    		public const string DOCSFOUND = "docsfound";
    		public const string ITEMTYPENUM = "itemtypenum";
    		public const string PAGESFOUND = "pagesfound";
    		public const string PARSEFILENUM = "parsefilenum";
    		public const string SEQNUM = "seqnum";
		}
				
		/// <summary>
		/// Empty: vritem assigns no keys itself, which matches MaxNumKey 0 on every column below.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Initializes the <see cref="TableDefinition"/> for this instance
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            // Each definition takes the database column name and type, plus the backing field's
            // name in Property, spelled with its leading underscore.
            ColumnDefinition verrepnum = new ColumnDefinition( "verrepnum", DataType.INTEGER );
			verrepnum.Property = "_verrepnum";
			// verrepnum is the only column in this table marked primary.
			verrepnum.IsPrimary = true;
			verrepnum.IsIdentity = false;
			verrepnum.MaxNumKey = 0;

            ColumnDefinition docsfound = new ColumnDefinition( "docsfound", DataType.INTEGER );
			docsfound.Property = "_docsfound";
			docsfound.IsPrimary = false;
			docsfound.IsIdentity = false;
			docsfound.MaxNumKey = 0;

            ColumnDefinition itemtypenum = new ColumnDefinition( "itemtypenum", DataType.INTEGER );
			itemtypenum.Property = "_itemtypenum";
			itemtypenum.IsPrimary = false;
			itemtypenum.IsIdentity = false;
			itemtypenum.MaxNumKey = 0;

            ColumnDefinition pagesfound = new ColumnDefinition( "pagesfound", DataType.INTEGER );
			pagesfound.Property = "_pagesfound";
			pagesfound.IsPrimary = false;
			pagesfound.IsIdentity = false;
			pagesfound.MaxNumKey = 0;

            ColumnDefinition parsefilenum = new ColumnDefinition( "parsefilenum", DataType.INTEGER );
			parsefilenum.Property = "_parsefilenum";
			parsefilenum.IsPrimary = false;
			parsefilenum.IsIdentity = false;
			parsefilenum.MaxNumKey = 0;

            ColumnDefinition seqnum = new ColumnDefinition( "seqnum", DataType.INTEGER );
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;

			// A single index, vritem1, on itemtypenum alone, placed in the default space.
			IndexDefinition[] indexes =
			{
				new IndexDefinition( "vritem1", new ColumnDefinition[] { itemtypenum }, DbSpace.DefaultSpace )
			};

            // Combines the six column definitions, the index array, the default space and
            // typeof(vritem) into the one TableDefinition stored in _tableDef.
            return new TableDefinition("vritem",
                new ColumnDefinition[] { verrepnum, docsfound, itemtypenum, pagesfound, parsefilenum, seqnum },
                indexes, DbSpace.DefaultSpace, typeof(vritem), "dranerel" );
		}


    }
}
