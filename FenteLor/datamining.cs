/*
 * Maps rows of the datamining table onto a serializable DataObject with eight fields: six longs
 * and two strings. It follows the same structure as the other table classes. initTableDef builds
 * the static schema, which Columns reads when its handles are created, and InitializeColumns binds
 * the backing fields by ref. Rows are identified by a composite primary key of itemtypenum and
 * itrevnum. SetMaxnumKey generates nothing, so callers must assign both key values themselves.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class datamining : DataObject
	{
		/// <summary>
		/// Typed handles for the eight columns, created against _tableDef by name. All lists them
		/// in the same order as the colDef array in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn INDEXMODELFILE = DatabaseColumn.Create<IntegerColumn>("indexmodelfile", _tableDef);
			public static readonly IntegerColumn REPORTMODELFILE = DatabaseColumn.Create<IntegerColumn>("reportmodelfile", _tableDef);
			public static readonly CharColumn LAUNCHFILE = DatabaseColumn.Create<CharColumn>("launchfile", _tableDef);
			public static readonly CharColumn MONARCHEXPFILE = DatabaseColumn.Create<CharColumn>("monarchexpfile", _tableDef);
			public static readonly IntegerColumn MONARCHEXPTYPE = DatabaseColumn.Create<IntegerColumn>("monarchexptype", _tableDef);
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
			public static readonly IntegerColumn MAXITREVNUM = DatabaseColumn.Create<IntegerColumn>("maxitrevnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, INDEXMODELFILE, REPORTMODELFILE, LAUNCHFILE, MONARCHEXPFILE, MONARCHEXPTYPE, ITREVNUM, MAXITREVNUM });
		}
 
		/// <summary>
		/// Compile-time copies of the same eight names. They are independent literals, so edit them
		/// together with Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string INDEXMODELFILE = "indexmodelfile";
			public const string REPORTMODELFILE = "reportmodelfile";
			public const string LAUNCHFILE = "launchfile";
			public const string MONARCHEXPFILE = "monarchexpfile";
			public const string MONARCHEXPTYPE = "monarchexptype";
			public const string ITREVNUM = "itrevnum";
			public const string MAXITREVNUM = "maxitrevnum";
		}
 
		/// <summary>
		/// Shared schema, built once by initTableDef during static initialization and returned by
		/// GetTableDefinition for every instance.
		/// </summary>
		[NonSerialized]
		
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		// Public properties 
		
		private long _itemtypenum = 0;
		/// <summary>
		/// Part of the composite primary key. It starts at 0 and is never filled automatically,
		/// because SetMaxnumKey is empty.
		/// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set 
			{ 
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		} 
		
		private long _indexmodelfile = 0;
		public long indexmodelfile
		{
			get { return _indexmodelfile; }
			set 
			{ 
				setFieldIfDifferent(ref _indexmodelfile, value, "indexmodelfile");
			}
		} 
		
		private long _reportmodelfile = 0;
		public long reportmodelfile
		{
			get { return _reportmodelfile; }
			set 
			{ 
				setFieldIfDifferent(ref _reportmodelfile, value, "reportmodelfile");
			}
		} 
		
		/// <summary>
		/// Both string fields start from the shared Common.Default string. initTableDef declares
		/// them as Char columns of length 255.
		/// </summary>
		private string _launchfile = Common.Default.ONBASE_DEFAULT_STRING;
		public string launchfile
		{
			get { return _launchfile; }
			set 
			{ 
				setFieldIfDifferent(ref _launchfile, value, "launchfile");
			}
		} 
		
		private string _monarchexpfile = Common.Default.ONBASE_DEFAULT_STRING;
		public string monarchexpfile
		{
			get { return _monarchexpfile; }
			set 
			{ 
				setFieldIfDifferent(ref _monarchexpfile, value, "monarchexpfile");
			}
		} 
		
		private long _monarchexptype = 0;
		public long monarchexptype
		{
			get { return _monarchexptype; }
			set 
			{ 
				setFieldIfDifferent(ref _monarchexptype, value, "monarchexptype");
			}
		} 
		
		/// <summary>
		/// Second half of the composite key. A row is identified by the pair, for example
		/// itemtypenum 5 with itrevnum 2, not by either value alone.
		/// </summary>
		private long _itrevnum = 0;
		public long itrevnum
		{
			get { return _itrevnum; }
			set 
			{ 
				setFieldIfDifferent(ref _itrevnum, value, "itrevnum");
			}
		} 
		
		private long _maxitrevnum = 0;
		public long maxitrevnum
		{
			get { return _maxitrevnum; }
			set 
			{ 
				setFieldIfDifferent(ref _maxitrevnum, value, "maxitrevnum");
			}
		}

		/// <summary>
		/// Caches the class name, which matches the "datamining" table name given in initTableDef.
		/// </summary>
		public static string TableName
        {
            get { return _tableName ?? (_tableName = typeof(datamining).Name); }
        }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
            // Binds each backing field by ref, so the mapper bypasses the property setters.
            builder.SetMapAction((objectMapper) =>
			    {
					objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref this._indexmodelfile, Columns.INDEXMODELFILE);
					objectMapper.MapColumn(ref this._reportmodelfile, Columns.REPORTMODELFILE);
					objectMapper.MapColumn(ref this._launchfile, Columns.LAUNCHFILE);
					objectMapper.MapColumn(ref this._monarchexpfile, Columns.MONARCHEXPFILE);
					objectMapper.MapColumn(ref this._monarchexptype, Columns.MONARCHEXPTYPE);
					objectMapper.MapColumn(ref this._itrevnum, Columns.ITREVNUM);
					objectMapper.MapColumn(ref this._maxitrevnum, Columns.MAXITREVNUM);
				});
		}

		/// <summary>
		/// Builds eight column definitions. Positions 0 and 6 are both marked primary, which forms
		/// the composite key; no index definitions are added.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var colDef = new ColumnDefinition[8];
			colDef[0] = new ColumnDefinition("itemtypenum", DataType.Integer);
			colDef[0].Property = "_itemtypenum";
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 0L;
			colDef[1] = new ColumnDefinition("indexmodelfile", DataType.Integer);
			colDef[1].Property = "_indexmodelfile";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0L;
			colDef[2] = new ColumnDefinition("reportmodelfile", DataType.Integer);
			colDef[2].Property = "_reportmodelfile";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0L;
			colDef[3] = new ColumnDefinition("launchfile", DataType.Char, 255L);
			colDef[3].Property = "_launchfile";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0L;
			colDef[4] = new ColumnDefinition("monarchexpfile", DataType.Char, 255L);
			colDef[4].Property = "_monarchexpfile";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0L;
			colDef[5] = new ColumnDefinition("monarchexptype", DataType.Integer);
			colDef[5].Property = "_monarchexptype";
			colDef[5].IsPrimary = false;
			colDef[5].IsIdentity = false;
			colDef[5].MaxNumKey = 0L;
			colDef[6] = new ColumnDefinition("itrevnum", DataType.Integer);
			colDef[6].Property = "_itrevnum";
			colDef[6].IsPrimary = true;
			colDef[6].IsIdentity = false;
			colDef[6].MaxNumKey = 0L;
			colDef[7] = new ColumnDefinition("maxitrevnum", DataType.Integer);
			colDef[7].Property = "_maxitrevnum";
			colDef[7].IsPrimary = false;
			colDef[7].IsIdentity = false;
			colDef[7].MaxNumKey = 0L;
			// The empty IndexDefinition array means the schema declares no secondary indexes for
			// this table.
			return new TableDefinition("datamining", colDef, new IndexDefinition[0], DbSpace.Dat08, typeof(datamining), "dranerel");
		}

		/// <summary>
		/// Intentionally does nothing here, unlike tables with a single generated key. Leaving
		/// itemtypenum or itrevnum unset keeps them at 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary>
		/// Always false, so this table uses the standard key path, whose SetMaxnumKey step here
		/// does nothing.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
}
