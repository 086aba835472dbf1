/*
 * Maps rows of the imageform table to objects keyed by imageformnum, with a unique index on that
 * key and a second index on formname. One static definition, built per type, supplies the typed
 * Columns objects and the field map set in InitializeColumns. Each property writes its private
 * field through the base class helper, passing its column name. Before an insert, SetMaxnumKey
 * fills a key left at zero from the legacy key generator.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Object relational model for table imageform</summary>
	[Serializable()]
	public sealed class imageform : DataObject
	{
		#region Constructor
		
		#region Default Constructor
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public imageform() : base() {}
		
		#endregion
		
		#endregion
		
		#region Abstract Method Implementations
		
		/// <summary>
		/// Returns the shared static definition; no instance holds its own copy.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return imageform._tableDef; }
		
		#endregion
		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[5];
			// Primary key and the only column with a nonzero MaxNumKey, stored as given.
			cols[0] = new ColumnDefinition("imageformnum", DataType.Long);
			cols[0].Property = "_imageformnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 817;
			// Char column of fixed length 80. formname is the only text column and has its own
			// index below.
			cols[1] = new ColumnDefinition("formname", DataType.Char, 80);
			cols[1].Property = "_formname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("formflags", DataType.Long);
			cols[2].Property = "_formflags";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("maxformrev", DataType.Long);
			cols[3].Property = "_maxformrev";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("itemtypenum", DataType.Long);
			cols[4].Property = "_itemtypenum";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			// Two indexes: imageform1 is unique on the key, and imageform2 is on formname without
			// IsUnique set.
			IndexDefinition[] inds = new IndexDefinition[2];
			inds[0] = new IndexDefinition("imageform1", new ColumnDefinition[]{cols[0]}, DbSpace.Dranerel2Index);
			inds[0].IsUnique = true;
			inds[1] = new IndexDefinition("imageform2", new ColumnDefinition[]{cols[1]}, DbSpace.Dranerel2Index);
			return new TableDefinition("imageform", cols, inds, DbSpace.Dranerel2Data, typeof(FenteLor.imageform), "dranerel");
		}
		
		#region Columns
		
		private long _imageformnum;
		public long imageformnum { 
			get { return _imageformnum; }
			set { setFieldIfDifferent(ref _imageformnum, value, "imageformnum"); }
		}
		
		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		private string _formname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string formname { 
			get { return _formname; }
			set { setFieldIfDifferent(ref _formname, value, "formname"); }
		}
		
		private long _formflags;
		public long formflags { 
			get { return _formflags; }
			set { setFieldIfDifferent(ref _formflags, value, "formflags"); }
		}
		
		private long _maxformrev;
		public long maxformrev { 
			get { return _maxformrev; }
			set { setFieldIfDifferent(ref _maxformrev, value, "maxformrev"); }
		}
		
		private long _itemtypenum;
		public long itemtypenum { 
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		
		#endregion
		
		#region DatabaseColumn
		
		public static class Columns
		{
			public static readonly IntegerColumn IMAGEFORMNUM = DatabaseColumn.Create<IntegerColumn>("imageformnum", imageform._tableDef);
			public static readonly CharColumn FORMNAME = DatabaseColumn.Create<CharColumn>("formname", imageform._tableDef);
			public static readonly IntegerColumn FORMFLAGS = DatabaseColumn.Create<IntegerColumn>("formflags", imageform._tableDef);
			public static readonly IntegerColumn MAXFORMREV = DatabaseColumn.Create<IntegerColumn>("maxformrev", imageform._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", imageform._tableDef);
			
			/// <summary>
			/// All keeps definition order, with the key first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { IMAGEFORMNUM, FORMNAME, FORMFLAGS, MAXFORMREV, ITEMTYPENUM });
		}
		
		public static class ColumnNames
		{
			public const string IMAGEFORMNUM = "imageformnum";
			public const string FORMNAME = "formname";
			public const string FORMFLAGS = "formflags";
			public const string MAXFORMREV = "maxformrev";
			public const string ITEMTYPENUM = "itemtypenum";
		}
		
		#endregion
		
		#region TableName
		
		private static string _tableName;
		public static string TableName
		{ 
			get
			{
				// Cached after the first read; typeof(imageform).Name gives "imageform", matching
				// the table name in the definition.
				if (_tableName == null)
				{
					_tableName = typeof(imageform).Name;
				}
				return _tableName;
			}
		}
		
		#endregion
		
		#region Abstract and Virtual Method Implementations
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// A column added to the definition needs a field, a property, a Columns entry and a
			// MapColumn line here, all using the same name.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _imageformnum, Columns.IMAGEFORMNUM);
				objectMapper.MapColumn(ref _formname, Columns.FORMNAME);
				objectMapper.MapColumn(ref _formflags, Columns.FORMFLAGS);
				objectMapper.MapColumn(ref _maxformrev, Columns.MAXFORMREV);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For inserting, if a key is not set, generate it.
			if (this.imageformnum == 0 && true)
			{
				// The new key comes from the data source named by the caller and the ImageFormNum
				// legacy key, and is stored through the setter.
				this.imageformnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageFormNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		
		#endregion
	}
}
