/*
 * Holds one row of the scanqueuexit table as a DataObject: twelve long fields back twelve integer
 * columns, and one static TableDefinition describes the table's columns, key and index.
 * initTableDef builds that definition once, when the type's statics initialize. The nested Columns
 * class creates its column handles against the same definition; reading _tableDef forces the outer
 * type's static initialization first, so the definition already exists when Columns needs it.
 * InitializeColumns binds each backing field to its column for the object mapper, and every
 * property setter routes changes through the base class.
 */
using System.IO;
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;

namespace FenteLor
{
	/// <summary>
	/// Sealed and serializable. Instances carry only the twelve long fields; the schema lives in
	/// statics shared by every instance.
	/// </summary>
	[Serializable()]
	public sealed class scanqueuexit : DataObject
	{
		#region Table Schema Information
		#region Table Definition Variables
		/// <summary>
		/// Backing fields for the columns; each is 0 until it is set or filled by the mapper. Their
		/// names are repeated as strings in the Property entries of initTableDef, so renaming a
		/// field means changing that string too.
		/// </summary>
		private long _queuenum;
		private long _itemtypenum;
		private long _itemnum;
		private long _itrevnum;
		private long _keysetnum;
		private long _sqitflags;
		private long _topxcrop;
		private long _bottomxcrop;
		private long _topycrop;
		private long _bottomycrop;
		private long _seqnum;
		private long _emrflags;
		#endregion

		/// <summary>
		/// Returns the table definition to use with this data object instance
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition; there is no per-instance schema.
			return _tableDef;
		}
		
		#region Table Schema
		/// <summary>
		/// Built once during this type's static initialization by calling initTableDef, then shared
		/// by GetTableDefinition and by every handle in Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Typed column handles, each created from a column name and _tableDef; each name string
		/// here matches a ColumnDefinition name in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			public static readonly IntegerColumn SQITFLAGS = DatabaseColumn.Create<IntegerColumn>("sqitflags", _tableDef);
			public static readonly IntegerColumn TOPXCROP = DatabaseColumn.Create<IntegerColumn>("topxcrop", _tableDef);
			public static readonly IntegerColumn BOTTOMXCROP = DatabaseColumn.Create<IntegerColumn>("bottomxcrop", _tableDef);
			public static readonly IntegerColumn TOPYCROP = DatabaseColumn.Create<IntegerColumn>("topycrop", _tableDef);
			public static readonly IntegerColumn BOTTOMYCROP = DatabaseColumn.Create<IntegerColumn>("bottomycrop", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn EMRFLAGS = DatabaseColumn.Create<IntegerColumn>("emrflags", _tableDef);
			/// <summary>
			/// All lists the twelve columns in the same order as the column definitions and the
			/// field mappings in InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ QUEUENUM,ITEMTYPENUM,ITEMNUM,ITREVNUM,KEYSETNUM,SQITFLAGS,TOPXCROP,BOTTOMXCROP,TOPYCROP,BOTTOMYCROP,SEQNUM,EMRFLAGS });
		}
		
		/// <summary>
		/// String constants with the same names as the Columns handles, usable where C# requires a
		/// compile-time constant, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string QUEUENUM = "queuenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMNUM = "itemnum";
			public const string ITREVNUM = "itrevnum";
			public const string KEYSETNUM = "keysetnum";
			public const string SQITFLAGS = "sqitflags";
			public const string TOPXCROP = "topxcrop";
			public const string BOTTOMXCROP = "bottomxcrop";
			public const string TOPYCROP = "topycrop";
			public const string BOTTOMYCROP = "bottomycrop";
			public const string SEQNUM = "seqnum";
			public const string EMRFLAGS = "emrflags";
		}
		#endregion
		
		#region Actual Table Data
		/// <summary>
		/// Every property follows one pattern: the getter returns the backing field, and the setter
		/// passes the field by reference, the new value and the property name (via nameof, so it
		/// follows renames) to the base setFieldIfDifferent.
		/// </summary>
		public long queuenum
		{
			get { return _queuenum; }
			set { setFieldIfDifferent<long>(ref _queuenum, value, nameof(queuenum)); }
		}
		
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent<long>(ref _itemtypenum, value, nameof(itemtypenum)); }
		}
		
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent<long>(ref _itemnum, value, nameof(itemnum)); }
		}
		
		public long itrevnum
		{
			get { return _itrevnum; }
			set { setFieldIfDifferent<long>(ref _itrevnum, value, nameof(itrevnum)); }
		}
		
		public long keysetnum
		{
			get { return _keysetnum; }
			set { setFieldIfDifferent<long>(ref _keysetnum, value, nameof(keysetnum)); }
		}
		
		public long sqitflags
		{
			get { return _sqitflags; }
			set { setFieldIfDifferent<long>(ref _sqitflags, value, nameof(sqitflags)); }
		}
		
		public long topxcrop
		{
			get { return _topxcrop; }
			set { setFieldIfDifferent<long>(ref _topxcrop, value, nameof(topxcrop)); }
		}
		
		public long bottomxcrop
		{
			get { return _bottomxcrop; }
			set { setFieldIfDifferent<long>(ref _bottomxcrop, value, nameof(bottomxcrop)); }
		}
		
		public long topycrop
		{
			get { return _topycrop; }
			set { setFieldIfDifferent<long>(ref _topycrop, value, nameof(topycrop)); }
		}
		
		public long bottomycrop
		{
			get { return _bottomycrop; }
			set { setFieldIfDifferent<long>(ref _bottomycrop, value, nameof(bottomycrop)); }
		}
		
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum)); }
		}
		
		public long emrflags
		{
			get { return _emrflags; }
			set { setFieldIfDifferent<long>(ref _emrflags, value, nameof(emrflags)); }
		}
		#endregion
		#endregion

		#region Table Attributes
		private static string _tableName = null;
		/// <summary>
		/// Lazily cached class name, which for this type is "scanqueuexit". That matches the table
		/// name literal given to TableDefinition in initTableDef, but the two come from different
		/// places and would diverge if the class were renamed.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(scanqueuexit).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Registers a map action that binds each backing field by reference to its column handle,
		/// so the mapper works on the fields themselves rather than on the public properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
				objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
				objectMapper.MapColumn(ref _sqitflags, Columns.SQITFLAGS);
				objectMapper.MapColumn(ref _topxcrop, Columns.TOPXCROP);
				objectMapper.MapColumn(ref _bottomxcrop, Columns.BOTTOMXCROP);
				objectMapper.MapColumn(ref _topycrop, Columns.TOPYCROP);
				objectMapper.MapColumn(ref _bottomycrop, Columns.BOTTOMYCROP);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _emrflags, Columns.EMRFLAGS);
			});
		}

		/// <summary>
		/// Left empty; every column in initTableDef has MaxNumKey 0, and
		/// UseNonStandardKeyGeneration returns false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{ }

		#region Table Data Management
		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		///	Initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Column order in this array matters: the index below refers to columns by position,
			// and the order matches Columns.All and InitializeColumns. Only queuenum and
			// itemtypenum are marked IsPrimary, giving a two-column key; every column is an
			// integer, none is an identity column and each MaxNumKey is 0.
			var _cols = new ColumnDefinition[]
			{
					new ColumnDefinition("queuenum", DataType.Integer )
					{
						// Property names the private backing field as a string, not the public
						// property.
						Property = "_queuenum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("itemtypenum", DataType.Integer )
					{
						Property = "_itemtypenum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("itemnum", DataType.Integer )
					{
						Property = "_itemnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("itrevnum", DataType.Integer )
					{
						Property = "_itrevnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("keysetnum", DataType.Integer )
					{
						Property = "_keysetnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("sqitflags", DataType.Integer )
					{
						Property = "_sqitflags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("topxcrop", DataType.Integer )
					{
						Property = "_topxcrop",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("bottomxcrop", DataType.Integer )
					{
						Property = "_bottomxcrop",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("topycrop", DataType.Integer )
					{
						Property = "_topycrop",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("bottomycrop", DataType.Integer )
					{
						Property = "_bottomycrop",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("seqnum", DataType.Integer )
					{
						Property = "_seqnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("emrflags", DataType.Integer )
					{
						Property = "_emrflags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// The single index, scanqueuexit1, covers _cols[0] alone, which is queuenum.
			// Reordering the array above would move it to a different column without any compile
			// error. Like the table, it is placed in DbSpace.Data.
			var _idx = new IndexDefinition [] 
			{
				new IndexDefinition("scanqueuexit1", new ColumnDefinition[] {_cols[0]}, DbSpace.Data)
				{
				}
			};

			// Builds the definition from the columns and index above, with the table name, data
			// space, mapped CLR type and a final string argument shared by every table definition
			// in these files.
			return new TableDefinition("scanqueuexit", _cols, _idx, DbSpace.Data, typeof(scanqueuexit), "dranerel");
		}
		
		#endregion

	}
}
