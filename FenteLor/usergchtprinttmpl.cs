/*
 * Maps a row of the usergchtprinttmpl table onto a serializable object. Each row links a
 * chtprinttmplnum to a usergroupnum and carries a flags value. The private fields are bound by ref
 * to column objects in InitializeColumns. Those column objects are built against the static
 * _tableDef, which all instances share through GetTableDefinition. Setters pass each change to
 * setFieldIfDifferent along with the column name. No column is primary, so SetMaxnumKey assigns
 * nothing. The table definition declares two indexes over the two link columns.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class usergchtprinttmpl : DataObject
	{
        #region Fields

		private long _chtprinttmplnum = 0;
		private long _usergroupnum = 0;
		private long _flags = 0;
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Touching Columns first runs the outer class's static initializer, because these objects
		/// need _tableDef; initTableDef must not read Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTPRINTTMPLNUM = DatabaseColumn.Create<IntegerColumn>("chtprinttmplnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				CHTPRINTTMPLNUM, USERGROUPNUM, FLAGS
			});
		}
        
        /// <summary>
        /// These plain-text names must be kept equal to the strings in Columns, the setters and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHTPRINTTMPLNUM = "chtprinttmplnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }

		/// <summary>
		/// Built once per type and returned unchanged by GetTableDefinition to every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion  // Table Defintion

		#region Accessors

		public long chtprinttmplnum
		{
			get
			{
				return _chtprinttmplnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._chtprinttmplnum, value, "chtprinttmplnum");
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

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				this.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // Gives "usergchtprinttmpl", the same text passed to TableDefinition.
                    _tableName = typeof(usergchtprinttmpl).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds all three fields by ref in Columns.All order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _chtprinttmplnum, Columns.CHTPRINTTMPLNUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }

        /// <summary>
        /// Empty: none of the three columns is primary or has a MaxNumKey, so no key is generated.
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
			var _tableDef_chtprinttmplnum = new ColumnDefinition("chtprinttmplnum", DataType.Integer)
			{
				Property = "_chtprinttmplnum", 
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
			var _tableDef_flags = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			// Index usergchtprinttmpl1 leads with usergroupnum and then chtprinttmplnum, so it
			// serves lookups by group, or by group and template together. Index usergchtprinttmpl2
			// covers lookups by chtprinttmplnum alone, which the first index cannot serve from its
			// leading column.
			return new TableDefinition("usergchtprinttmpl", new ColumnDefinition[]{
					_tableDef_chtprinttmplnum,
_tableDef_usergroupnum,
_tableDef_flags
				}, new IndexDefinition[]{
					new IndexDefinition("usergchtprinttmpl1", new ColumnDefinition[] {_tableDef_usergroupnum,_tableDef_chtprinttmplnum}, DbSpace.Default), 
					new IndexDefinition("usergchtprinttmpl2", new ColumnDefinition[] {_tableDef_chtprinttmplnum}, DbSpace.Default)
				}, DbSpace.Default, typeof(usergchtprinttmpl), "dranerel");
		}
		#endregion  // Static Methods
		/// <summary>
		/// The constructor sets nothing, so all three fields start at zero.
		/// </summary>
		public usergchtprinttmpl() :	base()
		{

		}
	}
}
