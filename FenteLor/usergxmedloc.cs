/*
 * Maps a row of the usergxmedloc table, which pairs a usergroupnum with a medlocationnum, onto a
 * serializable object. InitializeColumns binds the two private fields by ref to the column
 * objects. Those objects are built from the shared static _tableDef. Setters pass the column name
 * to setFieldIfDifferent. Neither column is primary, so SetMaxnumKey generates nothing. The
 * definition declares a single index on usergroupnum.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class usergxmedloc : DataObject
	{
        #region Fields

		private long _usergroupnum = 0;
		private long _medlocationnum = 0;
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Creating these column objects reads _tableDef, which runs the static initializer first;
		/// initTableDef must not read Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn MEDLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("medlocationnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				USERGROUPNUM, MEDLOCATIONNUM
			});
		}
        
        /// <summary>
        /// These strings must stay identical to those in Columns, the setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string MEDLOCATIONNUM = "medlocationnum";
        }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion  // Table Defintion

		#region Accessors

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

		public long medlocationnum
		{
			get
			{
				return _medlocationnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._medlocationnum, value, "medlocationnum");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // Gives "usergxmedloc", matching the table name passed to TableDefinition.
                    _tableName = typeof(usergxmedloc).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds both fields by ref in Columns.All order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _medlocationnum, Columns.MEDLOCATIONNUM);
                }
            );
        }

        /// <summary>
        /// Empty because neither column is primary or has a MaxNumKey.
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
			var _tableDef_usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
			{
				Property = "_usergroupnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_medlocationnum = new ColumnDefinition("medlocationnum", DataType.Integer)
			{
				Property = "_medlocationnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			// Index usergxmedloc1 covers usergroupnum only, so lookups by medlocationnum get no
			// declared index.
			return new TableDefinition("usergxmedloc", new ColumnDefinition[]{
					_tableDef_usergroupnum,
_tableDef_medlocationnum
				}, new IndexDefinition[]{
					new IndexDefinition("usergxmedloc1", new ColumnDefinition[] {_tableDef_usergroupnum}, DbSpace.Default)
				}, DbSpace.Default, typeof(usergxmedloc), "dranerel");
		}
		#endregion  // Static Methods
		/// <summary>
		/// The constructor sets nothing, so both fields start at zero.
		/// </summary>
		public usergxmedloc() :	base()
		{

		}
	}
}
