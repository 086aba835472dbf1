/*
 * Maps a row of the usergxchartgrp table onto a serializable object. Each row links a usergroupnum
 * to a chtgroupnum and holds an accessrights value. InitializeColumns binds the private fields by
 * ref to the column objects. Those objects are created from the static _tableDef that initTableDef
 * builds once per type. Setters send each change through setFieldIfDifferent with the column name.
 * No column is primary and no index is declared, so SetMaxnumKey has nothing to assign.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class usergxchartgrp : DataObject
	{
        #region Fields

		private long _usergroupnum = 0;
		private long _chtgroupnum = 0;
		private long _accessrights = 0;
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Because these objects read _tableDef, the first use of Columns runs the static
		/// initializer; initTableDef must not read Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn CHTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("chtgroupnum", _tableDef);
			public static readonly IntegerColumn ACCESSRIGHTS = DatabaseColumn.Create<IntegerColumn>("accessrights", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				USERGROUPNUM, CHTGROUPNUM, ACCESSRIGHTS
			});
		}
        
        /// <summary>
        /// These names must match the strings in Columns, the setters and initTableDef, since
        /// nothing links them.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string CHTGROUPNUM = "chtgroupnum";
            public const string ACCESSRIGHTS = "accessrights";
        }

		/// <summary>
		/// Built once when the type is initialized; GetTableDefinition hands out this same object.
		/// </summary>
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

		public long chtgroupnum
		{
			get
			{
				return _chtgroupnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._chtgroupnum, value, "chtgroupnum");
			}
		}

		public long accessrights
		{
			get
			{
				return _accessrights;
			}
			set
			{
				this.setFieldIfDifferent(ref this._accessrights, value, "accessrights");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // Gives "usergxchartgrp", the same text passed to TableDefinition.
                    _tableName = typeof(usergxchartgrp).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds the three fields by ref in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _chtgroupnum, Columns.CHTGROUPNUM);
                    objectMapper.MapColumn(ref _accessrights, Columns.ACCESSRIGHTS);
                }
            );
        }

        /// <summary>
        /// Empty: no column is primary or carries a MaxNumKey, so every value, zero included, stays
        /// as the caller set it.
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
			var _tableDef_chtgroupnum = new ColumnDefinition("chtgroupnum", DataType.Integer)
			{
				Property = "_chtgroupnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_accessrights = new ColumnDefinition("accessrights", DataType.Integer)
			{
				Property = "_accessrights", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			// The index list is empty, so this definition declares no index on either link column.
			return new TableDefinition("usergxchartgrp", new ColumnDefinition[]{
					_tableDef_usergroupnum,
_tableDef_chtgroupnum,
_tableDef_accessrights
				}, new IndexDefinition[]{}, DbSpace.Default, typeof(usergxchartgrp), "dranerel");
		}
		#endregion  // Static Methods
		public usergxchartgrp() :	base()
		{

		}
	}
}
