using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A class that represents a record in the vnaimage table.
	/// </summary>
	[Serializable()]
	public sealed class vnaimage : DataObject
	{
		#region Fields

		/// <summary>
		/// Zero means no image number has been assigned yet. SetMaxnumKey relies on this.
		/// </summary>
		private long _vnaimagenum;
		private long _vnaseriesnum;
		/// <summary>
		/// String fields start at the shared default string rather than null.
		/// </summary>
		private string _vnaimageuid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dicomsopclassuid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dicomtransfersyntax = Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemnum;
		private long _itempagenum;
		private string _hashvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _dicominstancenum;

		/// <summary>
		/// Built once per type. The Columns objects below read it, so it must come first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion //Fields

		#region Constructors

		public vnaimage()
		{
		}

		#endregion //Constructors

		#region DataObject Overrides

		/// <summary>
		/// Returns the the table definition
		/// </summary>
		/// <returns>The table definition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// All instances share this one definition.
			return _tableDef;
		}

		/// <summary>
		/// Indicates whether keys are generated in a non-standard way.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False leaves key assignment to SetMaxnumKey.
				return false;
			}
		}

		#endregion //DataObject Overrides

		#region Table Definition

		/// <summary>
		/// Builds the definition of the vnaimage table.
		/// </summary>
		/// <returns>The table definition</returns>
		internal static TableDefinition initTableDef()
		{
			// The indexes below refer to columns by array position: 0 is the image number, 1 the
			// series number and 2 the image UID. Reordering entries changes what they index.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.VNAIMAGENUM, DataType.Integer) { Property = nameof(_vnaimagenum), IsPrimary = true, IsIdentity = false, MaxNumKey = 946 },
				new ColumnDefinition(ColumnNames.VNASERIESNUM, DataType.Integer) { Property = nameof(_vnaseriesnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.VNAIMAGEUID, DataType.Char, 80) { Property = nameof(_vnaimageuid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DICOMSOPCLASSUID, DataType.Char, 64) { Property = nameof(_dicomsopclassuid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DICOMTRANSFERSYNTAX, DataType.Char, 64) { Property = nameof(_dicomtransfersyntax), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer) { Property = nameof(_itemnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ITEMPAGENUM, DataType.Integer) { Property = nameof(_itempagenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.HASHVALUE, DataType.Char, 36) { Property = nameof(_hashvalue), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.DICOMINSTANCENUM, DataType.Integer) { Property = nameof(_dicominstancenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Only the image number index is unique. Many images can share a series.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("vnaimage1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) { IsUnique = true },
				new IndexDefinition("vnaimage3", new ColumnDefinition[] { columns[1] }, DbSpace.Data),
				new IndexDefinition("vnaimage4", new ColumnDefinition[] { columns[2], columns[1] }, DbSpace.Data)
			};

			// The table is placed in the data space.
			return new TableDefinition("vnaimage", columns, indexes, DbSpace.Data, typeof(vnaimage), "dranerel");
		}

		#endregion //Table Definition

		#region Properties

		/// <summary>
		/// The value of the vnaimagenum column.
		/// </summary>
		/// <value>A long representing the vnaimagenum value.</value>
		public long vnaimagenum
		{
			get
			{
				return _vnaimagenum;
			}
			set
			{
				// Each setter ties its change to the named column.
				setFieldIfDifferent(ref _vnaimagenum, value, ColumnNames.VNAIMAGENUM);
			}
		}
		
		/// <summary>
		/// The value of the vnaseriesnum column.
		/// </summary>
		/// <value>A long representing the vnaseriesnum value.</value>
		public long vnaseriesnum
		{
			get
			{
				return _vnaseriesnum;
			}
			set
			{
				setFieldIfDifferent(ref _vnaseriesnum, value, ColumnNames.VNASERIESNUM);
			}
		}
		
		/// <summary>
		/// The value of the vnaimageuid column.
		/// </summary>
		/// <value>A string representing the vnaimageuid value.</value>
		public string vnaimageuid
		{
			get
			{
				return _vnaimageuid;
			}
			set
			{
				setFieldIfDifferent(ref _vnaimageuid, value, ColumnNames.VNAIMAGEUID);
			}
		}
		
		/// <summary>
		/// The value of the dicomsopclassuid column.
		/// </summary>
		/// <value>A string representing the dicomsopclassuid value.</value>
		public string dicomsopclassuid
		{
			get
			{
				return _dicomsopclassuid;
			}
			set
			{
				setFieldIfDifferent(ref _dicomsopclassuid, value, ColumnNames.DICOMSOPCLASSUID);
			}
		}
		
		/// <summary>
		/// The value of the dicomtransfersyntax column.
		/// </summary>
		/// <value>A string representing the dicomtransfersyntax value.</value>
		public string dicomtransfersyntax
		{
			get
			{
				return _dicomtransfersyntax;
			}
			set
			{
				setFieldIfDifferent(ref _dicomtransfersyntax, value, ColumnNames.DICOMTRANSFERSYNTAX);
			}
		}
		
		/// <summary>
		/// The value of the itemnum column.
		/// </summary>
		/// <value>A long representing the itemnum value.</value>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}
		
		/// <summary>
		/// The value of the itempagenum column.
		/// </summary>
		/// <value>A long representing the itempagenum value.</value>
		public long itempagenum
		{
			get
			{
				return _itempagenum;
			}
			set
			{
				setFieldIfDifferent(ref _itempagenum, value, ColumnNames.ITEMPAGENUM);
			}
		}
		
		/// <summary>
		/// The value of the hashvalue column.
		/// </summary>
		/// <value>A string representing the hashvalue value.</value>
		public string hashvalue
		{
			get
			{
				return _hashvalue;
			}
			set
			{
				setFieldIfDifferent(ref _hashvalue, value, ColumnNames.HASHVALUE);
			}
		}
		
		/// <summary>
		/// The value of the dicominstancenum column.
		/// </summary>
		/// <value>A long representing the dicominstancenum value.</value>
		public long dicominstancenum
		{
			get
			{
				return _dicominstancenum;
			}
			set
			{
				setFieldIfDifferent(ref _dicominstancenum, value, ColumnNames.DICOMINSTANCENUM);
			}
		}
		

		/// <summary>
		/// Filled on first read of TableName.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// The name of the table in the database to which this type is mapped.
		/// </summary>
		/// <value>A string containing the name of the table in the database.</value>
		public static string TableName
		{
			get
			{
				// The class name is used as the table name, matching the name given in
				// initTableDef.
				if( _tableName == null )
					_tableName = typeof(vnaimage).Name;
					
				return _tableName;

			}
		}
		

		#endregion // Properties

		#region Key Generation

		/// <summary>
		/// Initializes the properties that represent columns
		/// </summary>
		/// <param name="builder">The builder in use.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Create the map to map between database columns and object properties
			builder.SetMapAction(objectMapper =>
			{
				// Map each column in the table to the corresponding object property
				objectMapper.MapColumn(ref _vnaimagenum, Columns.VNAIMAGENUM);
				// Each field is mapped to its column. An omitted field would not be copied to or
				// from a row.
				objectMapper.MapColumn(ref _vnaseriesnum, Columns.VNASERIESNUM);
				objectMapper.MapColumn(ref _vnaimageuid, Columns.VNAIMAGEUID);
				objectMapper.MapColumn(ref _dicomsopclassuid, Columns.DICOMSOPCLASSUID);
				objectMapper.MapColumn(ref _dicomtransfersyntax, Columns.DICOMTRANSFERSYNTAX);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _hashvalue, Columns.HASHVALUE);
				objectMapper.MapColumn(ref _dicominstancenum, Columns.DICOMINSTANCENUM);
			});
		}

		/// <summary>
		/// Generates a legacy maxnum key.
		/// </summary>
		/// <param name="dataSourceName">The datasource name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A nonzero number, whether set by a caller or loaded from a row, is kept. Only zero
			// draws a new number from the legacy key generator.
			if( vnaimagenum == 0 )
				vnaimagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveImageNum);
		}

		#endregion // Key Generation

		#region Columns

		/// <summary>
		/// The columns of the vnaimage table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column names must match the entries in initTableDef.
			/// </summary>
			public static readonly IntegerColumn VNAIMAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VNAIMAGENUM, _tableDef);
			public static readonly IntegerColumn VNASERIESNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VNASERIESNUM, _tableDef);
			public static readonly CharColumn VNAIMAGEUID = DatabaseColumn.Create<CharColumn>(ColumnNames.VNAIMAGEUID, _tableDef);
			public static readonly CharColumn DICOMSOPCLASSUID = DatabaseColumn.Create<CharColumn>(ColumnNames.DICOMSOPCLASSUID, _tableDef);
			public static readonly CharColumn DICOMTRANSFERSYNTAX = DatabaseColumn.Create<CharColumn>(ColumnNames.DICOMTRANSFERSYNTAX, _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
			public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMPAGENUM, _tableDef);
			public static readonly CharColumn HASHVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.HASHVALUE, _tableDef);
			public static readonly IntegerColumn DICOMINSTANCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DICOMINSTANCENUM, _tableDef);
			/// <summary>
			/// All lists the nine columns in definition order. A new column must be added here too.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNAIMAGENUM, VNASERIESNUM, VNAIMAGEUID, DICOMSOPCLASSUID, DICOMTRANSFERSYNTAX, ITEMNUM, ITEMPAGENUM, HASHVALUE, DICOMINSTANCENUM });
		}

		/// <summary>
		/// The column names of the vnaimage table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These are the stored column names used by the definition, the setters and the column
			/// objects.
			/// </summary>
			public const string VNAIMAGENUM = "vnaimagenum";
			public const string VNASERIESNUM = "vnaseriesnum";
			public const string VNAIMAGEUID = "vnaimageuid";
			public const string DICOMSOPCLASSUID = "dicomsopclassuid";
			public const string DICOMTRANSFERSYNTAX = "dicomtransfersyntax";
			public const string ITEMNUM = "itemnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string HASHVALUE = "hashvalue";
			public const string DICOMINSTANCENUM = "dicominstancenum";
		}

		#endregion // Columns
	}
}
