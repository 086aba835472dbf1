/*
 * Maps one row of the atstepgroup table to an object. Seven private fields hold the column values,
 * and each property passes changes to setFieldIfDifferent. InitializeColumns binds every field by
 * reference to its column so rows can be loaded and saved. One TableDefinition, built by
 * initTableDef when the type is first used, is shared by all instances through GetTableDefinition
 * and by the static Columns set. SetMaxnumKey takes the primary key from the key generator only
 * while atstepgroupnum is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>atstepgroup OnBase Table Object</summary>
	[Serializable]
	public sealed class atstepgroup: DataObject
	{
		/// <summary>Object constructor</summary>
		public atstepgroup()
		{
		}

		#region Fields
		/// <summary>
		/// Primary key; its default of 0 is the value SetMaxnumKey treats as not yet assigned.
		/// </summary>
		private long _atstepgroupnum;
		private string _atgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _atprogramnum;
		private long _institution;
		private long _priority;
		private long _status;
		private long _flags;
 		#endregion

 		#region Table Definition

		/// <summary>
		/// Shared by every instance and by the nested Columns class, whose column objects all read
		/// it; C# runs this initializer before that first read. Inside Columns, static initializers
		/// run in textual order, so All must stay below the seven columns it lists or it would
		/// collect null entries.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		#endregion

		#region Properties

		/// <summary>atstepgroupnum Column Data</summary>
		public long atstepgroupnum 
        {
			get {return _atstepgroupnum;}
			set
			{   
				// The name string here must match ColumnNames, Columns and initTableDef by hand.
				// Nothing checks these copies against each other at compile time, so renaming a
				// column means editing every copy.
				setFieldIfDifferent(ref _atstepgroupnum, value, "atstepgroupnum");
			}
		}

		/// <summary>atgroupname Column Data</summary>
		public string atgroupname {
            get { return _atgroupname; }
			set
			{   
				setFieldIfDifferent(ref _atgroupname, value, "atgroupname");
			}
		}

		/// <summary>atprogramnum Column Data</summary>
		public long atprogramnum 
        {
			get {return _atprogramnum;}
			set
			{   
				setFieldIfDifferent(ref _atprogramnum, value, "atprogramnum");
			}
		}

		/// <summary>institution Column Data</summary>
		public long institution 
        {
			get {return _institution;}
			set
			{   
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}

		/// <summary>priority Column Data</summary>
		public long priority 
        {
			get {return _priority;}
			set
			{   
				setFieldIfDifferent(ref _priority, value, "priority");
			}
		}

		/// <summary>status Column Data</summary>
		public long status 
        {
			get {return _status;}
			set
			{   
				setFieldIfDifferent(ref _status, value, "status");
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

        /// <summary>
        /// Filled on first read from the class name, which matches the table name passed to
        /// TableDefinition only because both strings are spelled the same. Two threads racing on
        /// the first read each store the same string, so callers see one value.
        /// </summary>
        private static string? _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(atstepgroup).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region Column Exposure
        /// <summary>Static Exposure of Columns</summary>
		public static class Columns
		{
			/// <summary>atstepgroup.atstepgroupnum</summary>
            public static readonly IntegerColumn ATSTEPGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atstepgroupnum", atstepgroup._tableDef);
			/// <summary>atstepgroup.atgroupname</summary>
            public static readonly CharColumn ATGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("atgroupname", atstepgroup._tableDef);
			/// <summary>atstepgroup.atprogramnum</summary>
            public static readonly IntegerColumn ATPROGRAMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("atprogramnum", atstepgroup._tableDef);
			/// <summary>atstepgroup.institution</summary>
            public static readonly IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", atstepgroup._tableDef);
			/// <summary>atstepgroup.priority</summary>
            public static readonly IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priority", atstepgroup._tableDef);
			/// <summary>atstepgroup.status</summary>
            public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", atstepgroup._tableDef);
			/// <summary>atstepgroup.flags</summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", atstepgroup._tableDef);
            /// <summary>atstepgroup.All - this is a static Columns object that 
            /// contains all columns of atstepgroup.</summary>
    		public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
            {
                    atstepgroup.Columns.ATSTEPGROUPNUM,
                    atstepgroup.Columns.ATGROUPNAME, 
                    atstepgroup.Columns.ATPROGRAMNUM, 
                    atstepgroup.Columns.INSTITUTION, 
                    atstepgroup.Columns.PRIORITY, 
                    atstepgroup.Columns.STATUS, 
                    atstepgroup.Columns.FLAGS
            });
		}

		/// <summary>Static mapping to prevent hardcoding of column names</summary>
		public static class ColumnNames
		{
			/// <summary>atstepgroup.atstepgroupnum</summary>
			public const string ATSTEPGROUPNUM = "atstepgroupnum";
			/// <summary>atstepgroup.atgroupname</summary>
			public const string ATGROUPNAME = "atgroupname";
			/// <summary>atstepgroup.atprogramnum</summary>
			public const string ATPROGRAMNUM = "atprogramnum";
			/// <summary>atstepgroup.institution</summary>
			public const string INSTITUTION = "institution";
			/// <summary>atstepgroup.priority</summary>
			public const string PRIORITY = "priority";
			/// <summary>atstepgroup.status</summary>
			public const string STATUS = "status";
			/// <summary>atstepgroup.flags</summary>
			public const string FLAGS = "flags";
		}
		#endregion

		#region Load/Save
        /// <summary>
        /// Registers a callback that gives the mapper each backing field by reference together with
        /// its column object. Loading and saving can then work on the fields directly rather than
        /// through the property setters; each new column needs its own MapColumn line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _atstepgroupnum, Columns.ATSTEPGROUPNUM);
                objectMapper.MapColumn(ref _atgroupname, Columns.ATGROUPNAME);
                objectMapper.MapColumn(ref _atprogramnum, Columns.ATPROGRAMNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Replaces only a key of 0, so a key the caller already set survives and a second call
        /// does not draw another number. Example: a new object with atstepgroupnum 0 gets whatever
        /// GenerateLegacyKey returns for LegacyKeys.ATStepGroupNum, while one already holding 17
        /// keeps 17. The assignment goes through the property setter like any other.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
			if (atstepgroupnum == 0L) {
				atstepgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ATStepGroupNum);
			}
		}
		#endregion

		#region Misceallaneous Properties
		/// <summary><c>true</c> if object key(s) come from a non MAXNUM table.</summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		/// <summary>
		/// Each ColumnDefinition ties a column name and data type to the backing field named in
		/// Property. atgroupname is capped at 75 characters, and only atstepgroupnum is primary and
		/// carries a MaxNumKey value.
		/// </summary>
		internal static TableDefinition initTableDef()
        {

			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition("atstepgroupnum", DataType.Integer)				{ Property="_atstepgroupnum", IsPrimary=true, MaxNumKey=344},
				new ColumnDefinition("atgroupname", DataType.Char, 75L)				{ Property="_atgroupname"},
				new ColumnDefinition("atprogramnum", DataType.Integer)				{ Property="_atprogramnum"},
				new ColumnDefinition("institution", DataType.Integer)				{ Property="_institution"},
				new ColumnDefinition("priority", DataType.Integer)				{ Property="_priority"},
				new ColumnDefinition("status", DataType.Integer)				{ Property="_status"},
				new ColumnDefinition("flags", DataType.Integer)				{ Property="_flags"}		};

    		// Indexes point at columns by array position: colDefs[0] is atstepgroupnum (unique)
    		// and colDefs[2] is atprogramnum (not unique). Reordering colDefs would quietly move
    		// these indexes onto other columns.
    		IndexDefinition[] indexDefs = new IndexDefinition[]
            {
    			new IndexDefinition("atstepgroup1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data) { IsUnique = true},
    			new IndexDefinition("atstepgroup2", new ColumnDefinition[] { colDefs[2] }, DbSpace.Data)
            };
    		
    		// The table and both of its indexes go in DbSpace.Data.
    		return new TableDefinition("atstepgroup", colDefs, indexDefs, DbSpace.Data, typeof(atstepgroup), "dranerel");
		}
		
		#endregion
	}
}
