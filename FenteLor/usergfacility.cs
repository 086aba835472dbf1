/*
 * Maps a row of the usergfacility table onto a serializable object. Each row pairs a facilitynum
 * with a usergroupnum and holds a userprivilege0 value. Fields are bound by ref to column objects
 * in InitializeColumns. The column objects are built from the static _tableDef that initTableDef
 * creates once for the type. Setters pass the column name along to setFieldIfDifferent. No column
 * is primary, so SetMaxnumKey does nothing. The definition declares one composite index over the
 * two link columns.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class usergfacility : DataObject
	{
        #region Fields

		private long _facilitynum = 0;
		private long _usergroupnum = 0;
		private long _userprivilege0 = 0;
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Creating these column objects reads _tableDef and runs the static initializer first, so
		/// initTableDef must not touch Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				FACILITYNUM, USERGROUPNUM, USERPRIVILEGE0
			});
		}
        
        /// <summary>
        /// These strings must stay identical to the names used in Columns, the setters and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string FACILITYNUM = "facilitynum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERPRIVILEGE0 = "userprivilege0";
        }

		/// <summary>
		/// Created once per type and shared by every instance through GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion  // Table Defintion

		#region Accessors

		public long facilitynum
		{
			get
			{
				return _facilitynum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum");
			}
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
			}
		}

		public long userprivilege0
		{
			get
			{
				return _userprivilege0;
			}
			set
			{
				this.setFieldIfDifferent(ref this._userprivilege0, value, "userprivilege0");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // Gives "usergfacility", which matches the table name given to
                    // TableDefinition.
                    _tableName = typeof(usergfacility).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds the three fields in Columns.All order. A column added later needs a line here and
        /// a definition below.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
                }
            );
        }

        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey; all values come from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
		}		
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion // Object Methods
		
		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			var _tableDef_facilitynum = new ColumnDefinition("facilitynum", DataType.Integer)
			{
				Property = "_facilitynum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
			{
				Property = "_usergroupnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_userprivilege0 = new ColumnDefinition("userprivilege0", DataType.Integer)
			{
				Property = "_userprivilege0", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			// Index usergfacility1 leads with facilitynum and then usergroupnum. It serves lookups
			// by facility, or by facility and group together, but not by group alone.
			return new TableDefinition("usergfacility", new ColumnDefinition[]{
					_tableDef_facilitynum,
_tableDef_usergroupnum,
_tableDef_userprivilege0
				}, new IndexDefinition[]{
					new IndexDefinition("usergfacility1", new ColumnDefinition[] {_tableDef_facilitynum,_tableDef_usergroupnum}, DbSpace.Default)
				}, DbSpace.Default, typeof(usergfacility), "dranerel");
		}
		#endregion  // Static Methods
		/// <summary>
		/// The constructor sets nothing, so every field starts at zero.
		/// </summary>
		public usergfacility() :	base()
		{

		}
	}
}
