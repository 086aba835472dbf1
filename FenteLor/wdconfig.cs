/*
 * Maps rows of the wdconfig table in the dranerel schema to objects with two 64-bit columns and
 * two text columns of up to 255 characters. The definition declares no primary key and no indexes,
 * and SetMaxnumKey is empty, so no key is generated here and no uniqueness is declared. As in the
 * other table classes, a static TableDefinition backs GetTableDefinition and Columns,
 * InitializeColumns binds the fields, and the setters go through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// wdconfig class wraps wdconfig table in the Meldanix Software database
	/// </summary>
	[Serializable()]
	public sealed class wdconfig : DataObject
	{
		/// <summary>
		/// Returns a static <see cref="TableDefinition"/> for this table.
		/// </summary>
		#region GetTableDefinition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region variables
		private Int64 _envitemtypenum;
		private Int64 _flditemtypenum;
		/// <summary>
		/// The two string fields start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than
		/// null. Field initializers run on every construction, including through the empty
		/// constructor below.
		/// </summary>
		private String _wdrootpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private String _wdbackuppath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		public Int64 envitemtypenum
		{
			get { return this._envitemtypenum; }
			set { this.setFieldIfDifferent(ref this._envitemtypenum, value, nameof(this.envitemtypenum)); }
		}
		public Int64 flditemtypenum
		{
			get { return this._flditemtypenum; }
			set { this.setFieldIfDifferent(ref this._flditemtypenum, value, nameof(this.flditemtypenum)); }
		}
		public String wdrootpath
		{
			get { return this._wdrootpath; }
			set { this.setFieldIfDifferent(ref this._wdrootpath, value, nameof(this.wdrootpath)); }
		}
		public String wdbackuppath
		{
			get { return this._wdbackuppath; }
			set { this.setFieldIfDifferent(ref this._wdbackuppath, value, nameof(this.wdbackuppath)); }
		}
		private static string _tableName;
		/// <summary>
		/// The name of the database table 
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Gives "wdconfig", which matches the tableName literal in initTableDef only
					// while the class and table names agree.
					_tableName = typeof(wdconfig).Name;
				}
				return _tableName;
				
			}
		}
		public static class Columns
		{
			public static readonly IntegerColumn ENVITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("envitemtypenum", _tableDef);
			public static readonly IntegerColumn FLDITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("flditemtypenum", _tableDef);
			/// <summary>
			/// The path columns are CharColumn and the number columns are IntegerColumn, in line
			/// with the CHAR and LONG types declared in initTableDef.
			/// </summary>
			public static readonly CharColumn WDROOTPATH = DatabaseColumn.Create<CharColumn>("wdrootpath", _tableDef);
			public static readonly CharColumn WDBACKUPPATH = DatabaseColumn.Create<CharColumn>("wdbackuppath", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				ENVITEMTYPENUM,
				FLDITEMTYPENUM,
				WDROOTPATH,
				WDBACKUPPATH);
		}
		public static class ColumnNames
		{				
				public const string ENVITEMTYPENUM = "envitemtypenum";
				public const string FLDITEMTYPENUM = "flditemtypenum";
				public const string WDROOTPATH = "wdrootpath";
				public const string WDBACKUPPATH = "wdbackuppath";
		}			
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._envitemtypenum, Columns.ENVITEMTYPENUM);
				objectMapper.MapColumn(ref this._flditemtypenum, Columns.FLDITEMTYPENUM);
				// The string fields are bound by ref like the numbers, so a value the mapper
				// writes can replace the default set by the field initializer.
				objectMapper.MapColumn(ref this._wdrootpath, Columns.WDROOTPATH);
				objectMapper.MapColumn(ref this._wdbackuppath, Columns.WDBACKUPPATH);
			});
		}
		/// <summary>
		/// Does nothing: no column here is a primary key or has a nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		        {
		        }
		        
		 /// <summary>
		 /// should return true if there are two much number keys per record
		 /// </summary>
		 public override bool UseNonStandardKeyGeneration { get { return false;}}	
			
		 internal static TableDefinition initTableDef()
        {
            // The CHAR columns take a third argument giving their length of 255; the LONG columns
            // take none.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("envitemtypenum", DataType.LONG)
                {
                    Property = "_envitemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("flditemtypenum", DataType.LONG)
                {
                    Property = "_flditemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("wdrootpath", DataType.CHAR, 255L)
                {
                    Property = "_wdrootpath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("wdbackuppath", DataType.CHAR, 255L)
                {
                    Property = "_wdbackuppath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
                            };
	        
	        // Empty array: the table gets no indexes, unique or otherwise.
	        IndexDefinition[] indices = new IndexDefinition[]
	        {
	        };

            return new TableDefinition(
                tableName: "wdconfig",
                columns: columns,
                indexes: indices,
                dbspace: DbSpace.TableDBSpace,
                dataObjectType: typeof(wdconfig),
                schemaName: "dranerel");
        }
        public wdconfig()
        {
        }
	}
}
