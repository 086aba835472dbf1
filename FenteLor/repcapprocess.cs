/*
 * Maps one row of the repcapprocess table: six columns held in private fields and exposed through
 * properties whose setters hand each change, with its ColumnNames constant, to
 * setFieldIfDifferent. initTableDef builds one static TableDefinition listing the column types and
 * a single index on getprocessid, and GetTableDefinition returns it to the DataObject base. The
 * nested Columns class builds its typed column objects from that same definition, and
 * InitializeColumns binds each backing field to its column for the mapper. No column is primary,
 * and SetMaxnumKey generates nothing.
 */
namespace FenteLor{
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;



[Serializable]
public sealed class repcapprocess : DataObject
{
    #region Fields

	/// <summary>
	/// Backing fields follow the same order as col_list, Columns.All and ColumnNames; a new column
	/// needs a field, a property, a ColumnNames constant, a Columns entry, a ColumnDefinition and a
	/// MapColumn call.
	/// </summary>
	private long _extsystemnum;
	private long _getprocessid;
	private long _setprocessid;
	private long _isexternal;
	private long _ispausable;
	/// <summary>
	/// The only string field starts from Default.ONBASE_DEFAULT_STRING instead of null and keeps
	/// that value until a setter or the mapper writes over it; its column is Char of length 200.
	/// </summary>
	private string _processdescription = Default.ONBASE_DEFAULT_STRING;

    #endregion

        #region DataObject overrides

		/// <summary>
		/// Returns the one static definition shared by every instance rather than building one per
		/// object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        #endregion

        #region GetSet Properties
		public long extsystemnum
		{
			get
			{
				return _extsystemnum; 
			}
			set
			{
				// Setters do not assign the field themselves but pass it by ref, with the value
				// and the matching ColumnNames constant, to setFieldIfDifferent, so the constant
				// must name this property's own column.
				setFieldIfDifferent<long>(ref _extsystemnum, value, ColumnNames.EXTSYSTEMNUM);
			}
		}
		public long getprocessid
		{
			get
			{
				return _getprocessid; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _getprocessid, value, ColumnNames.GETPROCESSID);
			}
		}
		public long setprocessid
		{
			get
			{
				return _setprocessid; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _setprocessid, value, ColumnNames.SETPROCESSID);
			}
		}
		public long isexternal
		{
			get
			{
				return _isexternal; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _isexternal, value, ColumnNames.ISEXTERNAL);
			}
		}
		public long ispausable
		{
			get
			{
				return _ispausable; 
			}
			set
			{
				setFieldIfDifferent<long>(ref _ispausable, value, ColumnNames.ISPAUSABLE);
			}
		}
		public string processdescription
		{
			get
			{
				return _processdescription; 
			}
			set
			{
				setFieldIfDifferent<string>(ref _processdescription, value, ColumnNames.PROCESSDESCRIPTION);
			}
		}

    #endregion

	#region Constructors

	public repcapprocess(){}

	#endregion

	#region Static Properties

	private static string _tableName;
	/// <summary>
	/// This is used to lookup the structure for the table.
	/// Typically, performing a name lookup on a DataObject, you must supply
	/// the table name in the form: [TableName].[ColumnName]. Given any column
	/// reference returned from one of the Columns statics, you can get the
	/// table name by accessing TableName.
	/// </summary>
	public static string TableName
	{
		get
		{
			// The first read caches the class name, which is the same text as the table name given
			// to TableDefinition; later reads reuse the cached string.
			if (_tableName == null)
			{
				_tableName = typeof(repcapprocess).Name;
			}
			return _tableName;
		}
	}




	#endregion


	#region DataObject Methods

			protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers a map action rather than copying values now; each field goes by ref, so
			// the mapper reads and writes it directly and bypasses the property setters.
			builder.SetMapAction(objectMapper =>
			{
				// (basic column mapping uses column name as field)
				objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
				objectMapper.MapColumn(ref _getprocessid, Columns.GETPROCESSID);
				objectMapper.MapColumn(ref _setprocessid, Columns.SETPROCESSID);
				objectMapper.MapColumn(ref _isexternal, Columns.ISEXTERNAL);
				objectMapper.MapColumn(ref _ispausable, Columns.ISPAUSABLE);
				objectMapper.MapColumn(ref _processdescription, Columns.PROCESSDESCRIPTION);
			});
		}
		/// <summary>
		/// Does nothing for this table, where no column is marked IsPrimary and every MaxNumKey is
		/// 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}


  #endregion
  
  #region Code to load the table defintion

	/// <summary>
	/// The static initialiser runs initTableDef once; initTableDef must not touch Columns, because
	/// Columns reads _tableDef while it initialises and would see null during this call.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	/// <summary>
	/// This should only be called once, when we initialize the class; should not be used anywhere else
	/// </summary>
	/// <returns></returns>
	internal static TableDefinition initTableDef()
	{
		#region ColumnDefinitions Array

		// Positions matter: the index below picks columns by position, so col_list[1] is
		// getprocessid, and inserting or reordering entries would point the index at another
		// column.
		ColumnDefinition[] col_list = {
			new ColumnDefinition
				("extsystemnum",
				 DataType.Integer)
				{
					// Property spells the backing field's name as text, so renaming a field means
					// changing this string too.
					Property = "_extsystemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("getprocessid",
				 DataType.Integer)
				{
					Property = "_getprocessid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("setprocessid",
				 DataType.Integer)
				{
					Property = "_setprocessid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("isexternal",
				 DataType.Integer)
				{
					Property = "_isexternal",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("ispausable",
				 DataType.Integer)
				{
					Property = "_ispausable",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			new ColumnDefinition
				("processdescription",
				 DataType.Char, 200)
				{
					Property = "_processdescription",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
		#endregion ColumnDefinitions Array
		#region IndexDefinitions List
		// The only index covers getprocessid alone and, unlike repcaprequest1, sets no IsUnique.
		IndexDefinition[] index_list = {
        new IndexDefinition("repcapprocess1",	new[] {
				col_list[1], // _getprocessid
			}, DbSpace.RegularData),
		};
		#endregion
		#region TableDefinition
		//                           Table Name,   Cols List,  IndexDefinitions List, TableDBSpace, Runtime Class Type, DatabaseConnectionIdentifier
        TableDefinition table_def = new TableDefinition("repcapprocess",         col_list,         index_list,           DbSpace.RegularData, typeof(repcapprocess), "dranerel");
        #endregion



		return table_def;
	}

#endregion

#region Typesafe Column Management.

        /// <summary>
        /// Holds all of the type-safe column objects used to query the table.
        /// </summary>
        public static class Columns
        {
			#region Columns
                /// <summary>
                /// Each typed column is made from _tableDef, so the first use of Columns forces the
                /// outer class's static initialiser to build the definition.
                /// </summary>
                public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("extsystemnum", _tableDef);
                public static readonly IntegerColumn GETPROCESSID = DatabaseColumn.Create<IntegerColumn>("getprocessid", _tableDef);
                public static readonly IntegerColumn SETPROCESSID = DatabaseColumn.Create<IntegerColumn>("setprocessid", _tableDef);
                public static readonly IntegerColumn ISEXTERNAL = DatabaseColumn.Create<IntegerColumn>("isexternal", _tableDef);
                public static readonly IntegerColumn ISPAUSABLE = DatabaseColumn.Create<IntegerColumn>("ispausable", _tableDef);
                public static readonly CharColumn PROCESSDESCRIPTION = DatabaseColumn.Create<CharColumn>("processdescription", _tableDef);
			#endregion
				/// <summary>
				/// 'Super' column which represents all columns within this table. Used to select all columns or all columns for insert/update.
				/// </summary>
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				        EXTSYSTEMNUM,
				        GETPROCESSID,
				        SETPROCESSID,
				        ISEXTERNAL,
				        ISPAUSABLE,
				        PROCESSDESCRIPTION});
        }

#endregion

#region Typesafe column names available as 'string' constants.

		/// <summary>
		/// Compile-time constants with the same text as the col_list names, used as the column
		/// argument in every property setter.
		/// </summary>
		public static class ColumnNames
        {
			#region ColumnNames
                public const string EXTSYSTEMNUM = "extsystemnum";
                public const string GETPROCESSID = "getprocessid";
                public const string SETPROCESSID = "setprocessid";
                public const string ISEXTERNAL = "isexternal";
                public const string ISPAUSABLE = "ispausable";
                public const string PROCESSDESCRIPTION = "processdescription";
			#endregion
        }

#endregion

}  //class repcapprocess
}  //namespace FenteLor
