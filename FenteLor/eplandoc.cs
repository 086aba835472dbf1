/*
 * Maps one row of the eplandoc table onto a serializable DataObject with thirteen columns, keyed
 * by eplandocnum. Each property setter passes its backing field by reference, with the matching
 * ColumnNames constant, to setFieldIfDifferent. InitializeColumns registers a delegate that pairs
 * the same fields with the Columns helpers for a mapper. The static table definition built by
 * initTableDef is shared by every instance and by the Columns helpers, and SetMaxnumKey fills the
 * primary key from the legacy key generator while it is still zero.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
	/// <summary>
	/// DataObject representing the eplandoc table.
	/// </summary>
	[Serializable]
	public sealed class eplandoc : DataObject
	{
		/// <summary>
		/// Primary key; zero means no key has been assigned yet, which is the condition
		/// SetMaxnumKey tests before generating one.
		/// </summary>
		private long _eplandocnum;
		private long _epprojectnum;
		private long _itemnum;
		private long _docrevnum;
		private long _flags;
		private long _epdisciplinenum;
		private long _epsubtypenum;
		/// <summary>
		/// String fields start at the shared default string rather than null, and initTableDef
		/// gives this column a fixed length of 100.
		/// </summary>
		private string _epexternalidentifier = Common.Default.ONBASE_DEFAULT_STRING;
		private long _epreviewcyclenum;
		private long _eptypeplandoc;
		private long _ispublished;
		private long _deleteditem;
		private string _epdescription = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cached result of TableName; it stays null until the getter first runs and, being static,
		/// serves all instances.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Method to retrieve the TableDefinition to use for table creation.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single static definition built once by initTableDef, so every instance
			// reports the same object.
			return _tableDef;
		}

        #region Database Fields

		public long eplandocnum
		{
			get
			{
				return _eplandocnum;
			}

			set
			{
				// Setters all pass the backing field by ref, together with its column name and the
				// new value, to setFieldIfDifferent; a new property needs both a ColumnNames entry
				// and a matching call like this one.
				this.setFieldIfDifferent(ref _eplandocnum, value, ColumnNames.EPLANDOCNUM);
			}
		}

		public long epprojectnum
		{
			get
			{
				return _epprojectnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epprojectnum, value, ColumnNames.EPPROJECTNUM);
			}
		}

		public long itemnum
		{
			get
			{
				return _itemnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}

		public long docrevnum
		{
			get
			{
				return _docrevnum;
			}

			set
			{
				this.setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM);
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
				this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		public long epdisciplinenum
		{
			get
			{
				return _epdisciplinenum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epdisciplinenum, value, ColumnNames.EPDISCIPLINENUM);
			}
		}

		public long epsubtypenum
		{
			get
			{
				return _epsubtypenum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epsubtypenum, value, ColumnNames.EPSUBTYPENUM);
			}
		}

		public string epexternalidentifier
		{
			get
			{
				return _epexternalidentifier;
			}

			set
			{
				this.setFieldIfDifferent(ref _epexternalidentifier, value, ColumnNames.EPEXTERNALIDENTIFIER);
			}
		}

		public long epreviewcyclenum
		{
			get
			{
				return _epreviewcyclenum;
			}

			set
			{
				this.setFieldIfDifferent(ref _epreviewcyclenum, value, ColumnNames.EPREVIEWCYCLENUM);
			}
		}

		public long eptypeplandoc
		{
			get
			{
				return _eptypeplandoc;
			}

			set
			{
				this.setFieldIfDifferent(ref _eptypeplandoc, value, ColumnNames.EPTYPEPLANDOC);
			}
		}

		public long ispublished
		{
			get
			{
				return _ispublished;
			}

			set
			{
				this.setFieldIfDifferent(ref _ispublished, value, ColumnNames.ISPUBLISHED);
			}
		}

		public long deleteditem
		{
			get
			{
				return _deleteditem;
			}

			set
			{
				this.setFieldIfDifferent(ref _deleteditem, value, ColumnNames.DELETEDITEM);
			}
		}

		public string epdescription
		{
			get
			{
				return _epdescription;
			}

			set
			{
				this.setFieldIfDifferent(ref _epdescription, value, ColumnNames.EPDESCRIPTION);
			}
		}
        #endregion

        #region Query Helpers
		/// <summary>
		/// Class that represents the columns of the eplandoc DataObject.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column helper is bound to the owning table's static definition; reading
			/// eplandoc._tableDef here forces eplandoc's static fields, including the result of
			/// initTableDef, to be initialized first.
			/// </summary>
			public static readonly IntegerColumn EPLANDOCNUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPLANDOCNUM, eplandoc._tableDef);
			public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPPROJECTNUM, eplandoc._tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.ITEMNUM, eplandoc._tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.DOCREVNUM, eplandoc._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.FLAGS, eplandoc._tableDef);
			public static readonly IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPDISCIPLINENUM, eplandoc._tableDef);
			public static readonly IntegerColumn EPSUBTYPENUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPSUBTYPENUM, eplandoc._tableDef);
			public static readonly CharColumn EPEXTERNALIDENTIFIER = DatabaseColumn.Create<CharColumn>(eplandoc.ColumnNames.EPEXTERNALIDENTIFIER, eplandoc._tableDef);
			public static readonly IntegerColumn EPREVIEWCYCLENUM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPREVIEWCYCLENUM, eplandoc._tableDef);
			public static readonly IntegerColumn EPTYPEPLANDOC = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.EPTYPEPLANDOC, eplandoc._tableDef);
			public static readonly IntegerColumn ISPUBLISHED = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.ISPUBLISHED, eplandoc._tableDef);
			public static readonly IntegerColumn DELETEDITEM = DatabaseColumn.Create<IntegerColumn>(eplandoc.ColumnNames.DELETEDITEM, eplandoc._tableDef);
			public static readonly CharColumn EPDESCRIPTION = DatabaseColumn.Create<CharColumn>(eplandoc.ColumnNames.EPDESCRIPTION, eplandoc._tableDef);
			/// <summary>
			/// All lists the thirteen columns in the same order as the fields, the map delegate and
			/// the columns array in initTableDef; a column added elsewhere must also be added here
			/// to be part of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
				(
					(IEnumerable<DatabaseColumn>)new DatabaseColumn[]
					{
						EPLANDOCNUM,
						EPPROJECTNUM,
						ITEMNUM,
						DOCREVNUM,
						FLAGS,
						EPDISCIPLINENUM,
						EPSUBTYPENUM,
						EPEXTERNALIDENTIFIER,
						EPREVIEWCYCLENUM,
						EPTYPEPLANDOC,
						ISPUBLISHED,
						DELETEDITEM,
						EPDESCRIPTION
					}
				);
		}

		/// <summary>
		/// Class that represents the column names of the eplandoc DataObject.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Lowercase names identical to the names given to ColumnDefinition in initTableDef;
			/// the setters and the Columns helpers both pass these strings.
			/// </summary>
			public const string EPLANDOCNUM = "eplandocnum";
			public const string EPPROJECTNUM = "epprojectnum";
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string FLAGS = "flags";
			public const string EPDISCIPLINENUM = "epdisciplinenum";
			public const string EPSUBTYPENUM = "epsubtypenum";
			public const string EPEXTERNALIDENTIFIER = "epexternalidentifier";
			public const string EPREVIEWCYCLENUM = "epreviewcyclenum";
			public const string EPTYPEPLANDOC = "eptypeplandoc";
			public const string ISPUBLISHED = "ispublished";
			public const string DELETEDITEM = "deleteditem";
			public const string EPDESCRIPTION = "epdescription";
		}
		#endregion

		#region Table Properties

		public static string TableName
		{
			get
			{
				// Filled on first read from the type's own name, which for this class is the same
				// text as the table name passed to TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(eplandoc).Name;
				}
				return _tableName;
			}
		}
		#endregion

        #region Database Column Map
		/// <summary>
		/// Initializes columns for a DataObject.
		/// </summary>
		/// <remarks>Not intended for direct use by Developer Toolkit Users</remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call pairs a backing field, passed by reference so the mapper can
			// read or assign it, with its Columns helper; the calls follow the same order as
			// Columns.All and the columns array.
			builder.SetMapAction(
				delegate (IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _eplandocnum, Columns.EPLANDOCNUM);
					objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
					objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
					objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
					objectMapper.MapColumn(ref _epsubtypenum, Columns.EPSUBTYPENUM);
					objectMapper.MapColumn(ref _epexternalidentifier, Columns.EPEXTERNALIDENTIFIER);
					objectMapper.MapColumn(ref _epreviewcyclenum, Columns.EPREVIEWCYCLENUM);
					objectMapper.MapColumn(ref _eptypeplandoc, Columns.EPTYPEPLANDOC);
					objectMapper.MapColumn(ref _ispublished, Columns.ISPUBLISHED);
					objectMapper.MapColumn(ref _deleteditem, Columns.DELETEDITEM);
					objectMapper.MapColumn(ref _epdescription, Columns.EPDESCRIPTION);
				}
			);
		}

		/// <summary>
		/// Sets key values provided by MAXNUM.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Generates a key only while eplandocnum is still zero, so a key set by the caller or
			// loaded earlier is kept, and a second call after a non-zero key leaves it unchanged.
			// The generated value goes through the property setter like any other assignment.
			if (this.eplandocnum == 0)
			{
				this.eplandocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPlanDocNum);
			}
		}
		#endregion

		#region Non-Standard Key Information
		/// <summary>
		/// Gets whether this data object uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false for this table; its key comes from SetMaxnumKey and the legacy key
				// generator.
				return false;
			}
		}
		#endregion

		#region TableDefinition
		/// <summary>
		/// Defines the table to use for generation.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Configures the table to use for generation.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Builds the definition column by column: each gets its database name, data type, the
			// private field name it maps to, and primary, identity and MaxNumKey settings. Only
			// column 0 is primary, and every column has IsIdentity false.
			ColumnDefinition[] columns = new ColumnDefinition[13];
			columns[0] = new ColumnDefinition("eplandocnum", Meldanix.Data.DataType.INTEGER);
			// Property holds the backing field's name as a string, so renaming a private field
			// needs this string changed to match.
			columns[0].Property = "_eplandocnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The only non-zero MaxNumKey in this table, set on the primary key column that
			// SetMaxnumKey fills.
			columns[0].MaxNumKey = 613;
			columns[1] = new ColumnDefinition("epprojectnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_epprojectnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
			columns[2].Property = "_itemnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("docrevnum", Meldanix.Data.DataType.INTEGER);
			columns[3].Property = "_docrevnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("epdisciplinenum", Meldanix.Data.DataType.INTEGER);
			columns[5].Property = "_epdisciplinenum";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("epsubtypenum", Meldanix.Data.DataType.INTEGER);
			columns[6].Property = "_epsubtypenum";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// Fixed-length string column of length 100; epdescription at index 12 uses the same
			// type and length.
			columns[7] = new ColumnDefinition("epexternalidentifier", Meldanix.Data.DataType.StringFixedLength, 100);
			columns[7].Property = "_epexternalidentifier";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("epreviewcyclenum", Meldanix.Data.DataType.INTEGER);
			columns[8].Property = "_epreviewcyclenum";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("eptypeplandoc", Meldanix.Data.DataType.INTEGER);
			columns[9].Property = "_eptypeplandoc";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("ispublished", Meldanix.Data.DataType.INTEGER);
			columns[10].Property = "_ispublished";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("deleteditem", Meldanix.Data.DataType.INTEGER);
			columns[11].Property = "_deleteditem";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("epdescription", Meldanix.Data.DataType.StringFixedLength, 100);
			columns[12].Property = "_epdescription";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			// Indexes refer to columns by array position, so reordering the columns array would
			// silently change which columns each index covers. eplandoc1 is the only unique index,
			// on the key. eplandoc2 to eplandoc4 all lead with epprojectnum (index 1), paired with
			// epdisciplinenum, epreviewcyclenum and deleteditem respectively, and eplandoc5 covers
			// itemnum alone.
			IndexDefinition[] indices = new IndexDefinition[5];
			indices[0] = new IndexDefinition("eplandoc1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			indices[0].IsUnique = true;
			indices[1] = new IndexDefinition("eplandoc2", new ColumnDefinition[] { columns[1], columns[5] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			indices[2] = new IndexDefinition("eplandoc3", new ColumnDefinition[] { columns[1], columns[8] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			indices[3] = new IndexDefinition("eplandoc4", new ColumnDefinition[] { columns[1], columns[11] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			indices[4] = new IndexDefinition("eplandoc5", new ColumnDefinition[] { columns[2] }, Meldanix.Data.DbSpace.DefaultIndTableSpace);
			// Table name, columns, indexes, the default index table space and the mapped type go
			// into one TableDefinition, which becomes the static _tableDef.
			return new TableDefinition("eplandoc", columns, indices, Meldanix.Data.DbSpace.DefaultIndTableSpace, typeof(eplandoc), "dranerel");
		}
		#endregion
	}
}
