/*
 * Maps one row of vnaaccesssource: a numeric source key, a source type and a text source id.
 * vnaaccesssrcnum is the primary column, and SetMaxnumKey fills it from KeyGenerator only while it
 * is zero. initTableDef builds the definition once into _tableDef, which GetTableDefinition
 * returns and the Columns handles bind to. InitializeColumns registers a delegate mapping each
 * field to its handle, and setters pass value and column name to setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Strongly Typed Data Object - vnaaccesssource
	/// </summary>
	[Serializable()]
	public sealed class vnaaccesssource : DataObject
	{
		#region Private Fields

		/// <summary>
		/// The key is spelled srcnum while the other columns use source, so lookups must name
		/// vnaaccesssrcnum exactly.
		/// </summary>
		private long _vnaaccesssrcnum;
		private long _vnaaccesssourcetype;
		/// <summary>
		/// Starts from the shared Common.Default.ONBASE_DEFAULT_STRING value until an id is
		/// assigned.
		/// </summary>
		private string _vnaaccesssourceid = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Protected Methods

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion

		#region Public Properties

		public long vnaaccesssrcnum
		{
			get
			{
				return _vnaaccesssrcnum;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssrcnum, value, "vnaaccesssrcnum");
			}
		}
		public long vnaaccesssourcetype
		{
			get
			{
				return _vnaaccesssourcetype;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssourcetype, value, "vnaaccesssourcetype");
			}
		}
		public string vnaaccesssourceid
		{
			get
			{
				return _vnaaccesssourceid;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccesssourceid, value, "vnaaccesssourceid");
			}
		}

		#endregion

		#region Public Static Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null) {
					_tableName = typeof(vnaaccesssource).Name;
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
				objectMapper.MapColumn(ref _vnaaccesssrcnum, Columns.VNAACCESSSRCNUM);
				objectMapper.MapColumn(ref _vnaaccesssourcetype, Columns.VNAACCESSSOURCETYPE);
				objectMapper.MapColumn(ref _vnaaccesssourceid, Columns.VNAACCESSSOURCEID);
			});
		}

		/// <summary>
		/// Worked case: a new source with vnaaccesssrcnum 0 gets a key from
		/// KeyGenerator.GenerateLegacyKey using the data source name and
		/// VendorNeutralArchiveAccessSourceNum; a source already holding 5 is left at 5, so calling
		/// this again after a key is set does not replace it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (vnaaccesssrcnum == 0)
			{
				// Assigning through the property routes the new key through setFieldIfDifferent.
				vnaaccesssrcnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.VendorNeutralArchiveAccessSourceNum);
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
			// Primary but not identity, so the key value comes from SetMaxnumKey rather than the
			// database.
			var vnaaccesssrcnumColumn = new ColumnDefinition("vnaaccesssrcnum", DataType.Integer)
			{
				Property = "_vnaaccesssrcnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1260
			};
			var vnaaccesssourcetypeColumn = new ColumnDefinition("vnaaccesssourcetype", DataType.Integer)
			{
				Property = "_vnaaccesssourcetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccesssourceidColumn = new ColumnDefinition("vnaaccesssourceid", DataType.Char, 255)
			{
				Property = "_vnaaccesssourceid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Unique index, so two sources can never share a vnaaccesssrcnum.
			var idx_vnaaccesssource_vnaaccesssrcnum = new IndexDefinition("vnaaccesssource1", new ColumnDefinition[] { vnaaccesssrcnumColumn }, DbSpace.Dm) { IsUnique = true };
			// Type then id, not unique: several rows may hold the same type and id pair.
			var idx_vnaaccesssource_vnaaccesssrctyp = new IndexDefinition("vnaaccesssource2", new ColumnDefinition[]{vnaaccesssourcetypeColumn, vnaaccesssourceidColumn}, DbSpace.Dm);
			return new TableDefinition("vnaaccesssource", new ColumnDefinition[]
			{ 
				vnaaccesssrcnumColumn, 
				vnaaccesssourcetypeColumn, 
				vnaaccesssourceidColumn
			}, new IndexDefinition[] { idx_vnaaccesssource_vnaaccesssrcnum, idx_vnaaccesssource_vnaaccesssrctyp }, DbSpace.Dm, typeof(vnaaccesssource), "dranerel");
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		public static class ColumnNames
		{
			public const string VNAACCESSSRCNUM = "vnaaccesssrcnum";
			public const string VNAACCESSSOURCETYPE = "vnaaccesssourcetype";
			public const string VNAACCESSSOURCEID = "vnaaccesssourceid";
		}

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef triggers the outer static initializer, so these handles bind to
			/// the built definition rather than null.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSSRCNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccesssrcnum", _tableDef);
			public static readonly IntegerColumn VNAACCESSSOURCETYPE = DatabaseColumn.Create<IntegerColumn>("vnaaccesssourcetype", _tableDef);
			public static readonly CharColumn VNAACCESSSOURCEID = DatabaseColumn.Create<CharColumn>("vnaaccesssourceid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(VNAACCESSSRCNUM, VNAACCESSSOURCETYPE, VNAACCESSSOURCEID);
		}
		#region Private Fields

		private static string _tableName;

		#endregion
	}
}
