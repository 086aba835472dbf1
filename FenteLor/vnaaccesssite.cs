/*
 * Maps one row of vnaaccesssite: a numeric site key, a site type and a text site id.
 * vnaaccesssitenum is the primary column, and SetMaxnumKey fills it from KeyGenerator when it is
 * still zero. The static _tableDef from initTableDef serves both GetTableDefinition and the
 * Columns handles. InitializeColumns registers the field-to-column map, and setters go through
 * setFieldIfDifferent with their column names.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Strongly Typed Data Object - vnaaccesssite
	/// </summary>
	[Serializable()]
	public sealed class vnaaccesssite : DataObject
	{
		#region Private Fields

		private long _vnaaccesssitenum;
		private long _vnaaccesssitetype;
		/// <summary>
		/// Starts from the shared Common.Default.ONBASE_DEFAULT_STRING value, which is kept if the
		/// id is never assigned.
		/// </summary>
		private string _vnaaccesssiteid = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Protected Methods

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion

		#region Public Properties

		public long vnaaccesssitenum
		{
			get
			{
				return _vnaaccesssitenum;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssitenum, value, "vnaaccesssitenum");
			}
		}
		public long vnaaccesssitetype
		{
			get
			{
				return _vnaaccesssitetype;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssitetype, value, "vnaaccesssitetype");
			}
		}
		public string vnaaccesssiteid
		{
			get
			{
				return _vnaaccesssiteid;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssiteid, value, "vnaaccesssiteid");
			}
		}

		#endregion

		#region Public Static Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null) {
					_tableName = typeof(vnaaccesssite).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Initialization Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccesssitenum, Columns.VNAACCESSSITENUM);
				objectMapper.MapColumn(ref _vnaaccesssitetype, Columns.VNAACCESSSITETYPE);
				objectMapper.MapColumn(ref _vnaaccesssiteid, Columns.VNAACCESSSITEID);
			});
		}

		/// <summary>
		/// Only a zero key is replaced: a new object with vnaaccesssitenum 0 receives a key from
		/// KeyGenerator.GenerateLegacyKey for the given data source and
		/// VendorNeutralArchiveAccessSiteNum, while one already holding 17 keeps 17.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (vnaaccesssitenum == 0)
			{
				// Assigns through the property, so the generated key also passes through
				// setFieldIfDifferent.
				vnaaccesssitenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.VendorNeutralArchiveAccessSiteNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			// The only column marked primary; its value comes from SetMaxnumKey, not from an
			// identity column.
			var vnaaccesssitenumColumn = new ColumnDefinition("vnaaccesssitenum", DataType.Integer)
			{
				Property = "_vnaaccesssitenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1259
			};
			var vnaaccesssitetypeColumn = new ColumnDefinition("vnaaccesssitetype", DataType.Integer)
			{
				Property = "_vnaaccesssitetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccesssiteidColumn = new ColumnDefinition("vnaaccesssiteid", DataType.Char, 255)
			{
				Property = "_vnaaccesssiteid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Unique index on the key, so no two sites share a vnaaccesssitenum.
			var idx_vnaaccesssite_vnaaccesssitenam = new IndexDefinition("vnaaccesssite1", new ColumnDefinition[] { vnaaccesssitenumColumn }, DbSpace.Dm) { IsUnique = true };
			// Composite index with type first and id second; it is not unique, so the same type
			// and id pair may appear on more than one row.
			var idx_vnaaccesssite_vnaaccesssitetyp = new IndexDefinition("vnaaccesssite2", new ColumnDefinition[]{vnaaccesssitetypeColumn, vnaaccesssiteidColumn}, DbSpace.Dm);
			return new TableDefinition("vnaaccesssite", new ColumnDefinition[]
			{ 
				vnaaccesssitenumColumn, 
				vnaaccesssitetypeColumn, 
				vnaaccesssiteidColumn
			}, new IndexDefinition[] { idx_vnaaccesssite_vnaaccesssitenam, idx_vnaaccesssite_vnaaccesssitetyp }, DbSpace.Dm, typeof(vnaaccesssite), "dranerel");
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		public static class ColumnNames
		{
			public const string VNAACCESSSITENUM = "vnaaccesssitenum";
			public const string VNAACCESSSITETYPE = "vnaaccesssitetype";
			public const string VNAACCESSSITEID = "vnaaccesssiteid";
		}

		public static class Columns
		{
			/// <summary>
			/// Reads _tableDef, so the outer static initializer has run before these handles are
			/// built; initTableDef must not reference Columns.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSSITENUM = DatabaseColumn.Create<IntegerColumn>("vnaaccesssitenum", _tableDef);
			public static readonly IntegerColumn VNAACCESSSITETYPE = DatabaseColumn.Create<IntegerColumn>("vnaaccesssitetype", _tableDef);
			public static readonly CharColumn VNAACCESSSITEID = DatabaseColumn.Create<CharColumn>("vnaaccesssiteid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(VNAACCESSSITENUM, VNAACCESSSITETYPE, VNAACCESSSITEID);
		}
		#region Private Fields

		private static string _tableName;

		#endregion
	}
}
