/*
 * Maps rows of the amcompile table: four 64-bit values made up of a primary key, amcompilenum,
 * plus level, item and value numbers. initTableDef builds one TableDefinition during type
 * initialisation; GetTableDefinition returns it and the Columns descriptors are created from it.
 * SetMaxnumKey fills amcompilenum from KeyGenerator only while it is zero. InitializeColumns binds
 * each field by reference so the mapper can read and write rows.
 */
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
// Table Description : AM Compile
// 
// Column : amcompilenum bigint PRIMARY KEY
// Column : amcompilelevel bigint FOREIGN KEY
// Column : amcompileitem bigint FOREIGN KEY
// Column : amcompilevalue bigint FOREIGN KEY
// 	</summary>
	[System.SerializableAttribute()]
	public sealed class amcompile : Meldanix.Data.DataObject
	{

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Primary key; it stays 0 on a new object until SetMaxnumKey or the caller sets it.
		/// </summary>
		private long _amcompilenum;
		
		private long _amcompilelevel;
		
		private long _amcompileitem;
		
		private long _amcompilevalue;
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long amcompilenum
		{
			get
			{
				return _amcompilenum;
			}
			set
			{
				setFieldIfDifferent(ref _amcompilenum, value, ColumnNames.AMCOMPILENUM);
			}
		}
		
		public long amcompilelevel
		{
			get
			{
				return _amcompilelevel;
			}
			set
			{
				setFieldIfDifferent(ref _amcompilelevel, value, ColumnNames.AMCOMPILELEVEL);
			}
		}
		
		public long amcompileitem
		{
			get
			{
				return _amcompileitem;
			}
			set
			{
				setFieldIfDifferent(ref _amcompileitem, value, ColumnNames.AMCOMPILEITEM);
			}
		}
		
		public long amcompilevalue
		{
			get
			{
				return _amcompilevalue;
			}
			set
			{
				setFieldIfDifferent(ref _amcompilevalue, value, ColumnNames.AMCOMPILEVALUE);
			}
		}
		
		private static string _tableName;
		
		public static string TableName
		{
            get
            {
                // Cached after the first read; gives "amcompile", the same name passed as
                // tableName in initTableDef.
                return _tableName ?? (_tableName = typeof(amcompile).Name);
            }
		}
		
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _amcompilenum, Columns.AMCOMPILENUM);
				objectMapper.MapColumn(ref _amcompilelevel, Columns.AMCOMPILELEVEL);
				objectMapper.MapColumn(ref _amcompileitem, Columns.AMCOMPILEITEM);
				objectMapper.MapColumn(ref _amcompilevalue, Columns.AMCOMPILEVALUE);
#region SchemaEditor

#endregion
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
#region SchemaEditor - do not modify 
    // The zero test keeps an existing key: only an object whose key is still the default 0 gets
    // one, so a second call leaves the first key in place.
    if (this.amcompilenum == 0) {
        // Asks KeyGenerator for a key under the AMCompileNum entry of LegacyKeys for the named
        // data source, assigning through the property so the change goes through
        // setFieldIfDifferent.
        this.amcompilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMCompileNum);
    }

#endregion
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		internal static TableDefinition initTableDef()
		{
			var columns = new List<Meldanix.Data.ColumnDefinition>
			{
				new ColumnDefinition("amcompilenum", DataType.INT64)
				{
					// The one primary column, and the only one with a nonzero MaxNumKey, which
					// ties it to SetMaxnumKey.
					Property = "_amcompilenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 842,
				},
				new ColumnDefinition("amcompilelevel", DataType.INT64)
				{
					Property = "_amcompilelevel",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("amcompileitem", DataType.INT64)
				{
					Property = "_amcompileitem",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("amcompilevalue", DataType.INT64)
				{
					Property = "_amcompilevalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};

			// Unique index on columns[0], amcompilenum, picked by list position, so moving that
			// column in the list changes what is indexed.
			var indexes = new List<Meldanix.Data.IndexDefinition>
			{
				new IndexDefinition("amcompile1", new List<Meldanix.Data.ColumnDefinition> { columns[0] }, DbSpace.SYSTEMAPP) 
				{
					IsUnique = true
				}
			};

			return new TableDefinition(
				tableName: "amcompile",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.SYSTEMAPP,
				dataObjectType: typeof(amcompile),
				schemaName: "dranerel");
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn AMCOMPILENUM = DatabaseColumn.Create<IntegerColumn>("amcompilenum", _tableDef);
		
			public static readonly IntegerColumn AMCOMPILELEVEL = DatabaseColumn.Create<IntegerColumn>("amcompilelevel", _tableDef);
		
			public static readonly IntegerColumn AMCOMPILEITEM = DatabaseColumn.Create<IntegerColumn>("amcompileitem", _tableDef);
		
			public static readonly IntegerColumn AMCOMPILEVALUE = DatabaseColumn.Create<IntegerColumn>("amcompilevalue", _tableDef);
		
			/// <summary>
			/// All lists the descriptors in the same order as the column list in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(AMCOMPILENUM, AMCOMPILELEVEL, AMCOMPILEITEM, AMCOMPILEVALUE);
			
		}

		/// <summary>
		/// Strings the setters pass to setFieldIfDifferent; they must match the names in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string AMCOMPILENUM = "amcompilenum";
			
			public const string AMCOMPILELEVEL = "amcompilelevel";
			
			public const string AMCOMPILEITEM = "amcompileitem";
			
			public const string AMCOMPILEVALUE = "amcompilevalue";
			
		}
	}
}
