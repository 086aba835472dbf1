/*
 * Maps one row of the atusergprogram table to an object with three fields. atprogramnum and
 * usergroupnum form a composite primary key, and flags is the only column outside it. Properties
 * pass changes to setFieldIfDifferent, InitializeColumns binds the fields by reference for loading
 * and saving, and initTableDef builds the one TableDefinition shared through GetTableDefinition
 * and Columns. SetMaxnumKey is empty, so both key values must come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>atusergprogram OnBase Table Object</summary>
	[Serializable]
	public sealed class atusergprogram: DataObject
	{
		/// <summary>Object constructor</summary>
		public atusergprogram()
		{
		}

		#region Fields
		/// <summary>
		/// Together with usergroupnum forms the primary key; both stay 0 until the caller sets
		/// them.
		/// </summary>
		private long _atprogramnum;
		private long _usergroupnum;
		private long _flags;
 		#endregion

 		#region Table Definition

		/// <summary>
		/// Read by the Columns objects on their first use. Columns.All is built from an inferred
		/// new[] array, which compiles only because all three columns are IntegerColumn. Adding a
		/// column of another kind, such as a CharColumn, would leave the array with no best common
		/// type unless DatabaseColumn[] is written out.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		#endregion

		#region Properties

		/// <summary>atprogramnum Column Data</summary>
		public long atprogramnum 
        {
			get {return _atprogramnum;}
			set
			{   
				setFieldIfDifferent(ref _atprogramnum, value, "atprogramnum");
			}
		}

		/// <summary>usergroupnum Column Data</summary>
		public long usergroupnum 
        {
			get {return _usergroupnum;}
			set
			{   
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		/// <summary>flags Column Data</summary>
		public long flags 
        {
			get {return _flags;}
			set
			{   
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion
		
		#region Static Properties

        private static string? _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(atusergprogram).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Column Exposure
        /// <summary>Static Exposure of Columns</summary>
		public static class Columns
		{
			/// <summary>atusergprogram.atprogramnum</summary>
            public static readonly IntegerColumn ATPROGRAMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atprogramnum", atusergprogram._tableDef);
			/// <summary>atusergprogram.usergroupnum</summary>
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", atusergprogram._tableDef);
			/// <summary>atusergprogram.flags</summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", atusergprogram._tableDef);
            /// <summary>atusergprogram.All - this is a static Columns object that 
            /// contains all columns of atusergprogram.</summary>
    		public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new[]
            {
    				atusergprogram.Columns.ATPROGRAMNUM, 
    				atusergprogram.Columns.USERGROUPNUM, 
    				atusergprogram.Columns.FLAGS
            });
		}

		/// <summary>Static mapping to prevent hardcoding of column names</summary>
		public static class ColumnNames
		{
			/// <summary>atusergprogram.atprogramnum</summary>
			public const string ATPROGRAMNUM = "atprogramnum";
			/// <summary>atusergprogram.usergroupnum</summary>
			public const string USERGROUPNUM = "usergroupnum";
			/// <summary>atusergprogram.flags</summary>
			public const string FLAGS = "flags";
		}
		#endregion

		#region Load/Save
        /// <summary>
        /// Pairs each of the three backing fields by reference with its column object, in colDefs
        /// order, so the mapper can read and write the fields without going through the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty, since neither key column has a MaxNumKey; calling it leaves both key values as
        /// the caller set them.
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

			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition("atprogramnum", DataType.Integer)				{ Property="_atprogramnum", IsPrimary=true},
				new ColumnDefinition("usergroupnum", DataType.Integer)				{ Property="_usergroupnum", IsPrimary=true},
				new ColumnDefinition("flags", DataType.Integer)				{ Property="_flags"}		};

    		// Two single-column indexes, neither unique, on colDefs[0] (atprogramnum) and
    		// colDefs[1] (usergroupnum), so a lookup on either key column alone can use an index.
    		// Both depend on the order of colDefs.
    		IndexDefinition[] indexDefs = new IndexDefinition[]
            {
    			new IndexDefinition("atusergprogram1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data),
    			new IndexDefinition("atusergprogram2", new ColumnDefinition[] { colDefs[1] }, DbSpace.Data)
            };
    		
    		return new TableDefinition("atusergprogram", colDefs, indexDefs, DbSpace.Data, typeof(atusergprogram), "dranerel");
		}
		#endregion
	}
}
