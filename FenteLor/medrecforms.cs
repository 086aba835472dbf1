using System;
using Meldanix;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor.Common;
using Resources = FenteLor.medrecforms;
namespace FenteLor
{ 
	/// <summary>
	/// This type supports No Byte Array Data.
	/// </summary>		
	[Serializable()]
	public sealed class medrecforms : DataObject
	{
       #region Properties

		//Private fields
		private long _itemtypenum;
		/// <summary>
		/// All six columns are integers defaulting to 0. Nothing in this type assigns a key, so
		/// callers must set both key parts before saving.
		/// </summary>
		private long _seqnum;
		private long _flags;
		private long _pagenum;
		private long _xpos;
		private long _ypos;
		private static string? _tableName;

		/// <summary>
		/// The static definition is rebuilt per process and is not carried when an instance is
		/// serialized.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
  		
		/// <summary>
		/// Accessor for the database table definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Defines the Type of Item held in this Location; maxnum:0
		/// </summary>
		public long itemtypenum { 
			get { return _itemtypenum; }
			// Changes are tracked only when the new value differs from the stored one.
			set { setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: INTEGER: Relative Sequence Number of this Form to the MRNum; maxnum:0
		/// </summary>
		public long seqnum { 
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Notes & Flags Associated with the Medical Record Location; maxnum:0
		/// </summary>
		public long flags { 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Page number of the Form in the Document on which to start; maxnum:0
		/// </summary>
		public long pagenum { 
			get { return _pagenum; }
			set { setFieldIfDifferent(ref _pagenum, value, nameof(pagenum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Position on the frame to start; maxnum:0
		/// </summary>
		public long xpos { 
			get { return _xpos; }
			set { setFieldIfDifferent(ref _xpos, value, nameof(xpos)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Position on the frame to start; maxnum:0
		/// </summary>
		public long ypos { 
			get { return _ypos; }
			set { setFieldIfDifferent(ref _ypos, value, nameof(ypos)); }
		}
    /// <summary>
		/// Gets the table name on which this object is based.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// This follows the class name. It is separate from the "medrecforms" literal
					// passed in initTableDef.
					_tableName = typeof(medrecforms).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Script Generation
		/// <summary>
		/// The static definition of the columns belonging to this table
		/// </summary>
		public static class Columns
		{
			#pragma warning disable 1591

			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(nameof(itemtypenum), _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(nameof(seqnum), _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
			public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>(nameof(pagenum), _tableDef);
			public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>(nameof(xpos), _tableDef);
			public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>(nameof(ypos), _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				ITEMTYPENUM,
				SEQNUM,
				FLAGS,
				PAGENUM,
				XPOS,
				YPOS });
			#pragma warning restore 1591
		}

		/// <summary>
		/// The static definition of the column names for this table
		/// </summary>
		public static class ColumnNames
		{
			#pragma warning disable 1591
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string PAGENUM = "pagenum";
			public const string XPOS = "xpos";
			public const string YPOS = "ypos";
			#pragma warning restore 1591
		}

		/// <summary>
		/// Initializes the column objects
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Each field mapped here is loaded and saved; an unmapped field keeps its in-memory
			// value only.
			builder.SetMapAction(( objectMapper ) =>
			{
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _pagenum, Columns.PAGENUM );
				objectMapper.MapColumn( ref _xpos, Columns.XPOS );
				objectMapper.MapColumn( ref _ypos, Columns.YPOS );
			});
		}

		/// <summary>
		/// Sets the max num key, where applicable
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

		/// <summary>
		/// Indicates whether or not to use non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			// itemtypenum and seqnum are both marked primary, so a row is identified by the pair,
			// and two rows may share an itemtypenum if their seqnum differs.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(nameof(itemtypenum), DataType.Integer)
                {
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(seqnum), DataType.Integer)
                {
					Property = "_seqnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(flags), DataType.Integer)
                {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(pagenum), DataType.Integer)
                {
					Property = "_pagenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(xpos), DataType.Integer)
                {
					Property = "_xpos",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ypos), DataType.Integer)
                {
					Property = "_ypos",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// This index covers only itemtypenum, the leading primary column, and is not marked
			// unique, since many rows share one itemtypenum.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition("medrecforms1",
					new ColumnDefinition[]
						{ columns[0] },
					DbSpace.Hsite)
			};
			// This table and its index are placed in DbSpace.Hsite, unlike medrec, which uses Dranerel.
			// Both pass the same "dranerel" value as the final argument.
			return new TableDefinition("medrecforms", columns, indices, DbSpace.Hsite, typeof(medrecforms), "dranerel");
		}
		#endregion
    
	}
}
