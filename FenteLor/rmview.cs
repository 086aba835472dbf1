/*
 * Describes one row of the rmview table in the dranerel database space as a DataObject with eleven
 * columns: seven longs, one VARCHAR of 1024, two CHAR of 255 and one DATETIME. initTableDef builds
 * the schema once when the type is first used, and the typed Columns helpers are created from that
 * schema, so any query that names a column triggers the build. InitializeColumns hands the builder
 * a map action that binds each private field by ref to its column in schema order. Property
 * setters send every change through setFieldIfDifferent with the column name. SetMaxnumKey assigns
 * no key, and the one index on viewid is marked unique.
 */
#pragma warning disable

namespace FenteLor
{
	[System.Serializable]
	public sealed class rmview : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Each helper is created with rmview._tableDef. The first access to any of them runs the
		/// outer static initializer, so the schema always exists before a column object does.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn VIEWID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("viewid", rmview._tableDef);
			/// <summary>
			/// rmdescription gets a VarcharColumn, while stylesheetpath and rmtitle get CharColumn.
			/// This follows their VARCHAR and CHAR types in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmdescription", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn EDITORVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("editorversion", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCREENID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("screenid", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sequenceid", rmview._tableDef);
			public static readonly Meldanix.Data.CharColumn STYLESHEETPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("stylesheetpath", rmview._tableDef);
			public static readonly Meldanix.Data.CharColumn RMTITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rmtitle", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn PARENTVIEWID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentviewid", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn LCID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcid", rmview._tableDef);
			public static readonly Meldanix.Data.IntegerColumn STYLESHEETRESOURCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stylesheetresourceid", rmview._tableDef);
			/// <summary>
			/// The only DateTimeColumn, matching the DATETIME column and the System.DateTime field.
			/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn LASTMODIFIED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastmodified", rmview._tableDef);
			/// <summary>
			/// All holds the eleven columns in the same order as cols[0] through cols[10], with
			/// viewid first.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(VIEWID, RMDESCRIPTION, EDITORVERSION, SCREENID, SEQUENCEID, STYLESHEETPATH, RMTITLE, PARENTVIEWID, LCID, STYLESHEETRESOURCEID, LASTMODIFIED);
		}
		/// <summary>
		/// Constant copies of the column names for switch labels, attribute arguments or other
		/// const contexts. They repeat the strings in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string VIEWID = "viewid";
			public const string RMDESCRIPTION = "rmdescription";
			public const string EDITORVERSION = "editorversion";
			public const string SCREENID = "screenid";
			public const string SEQUENCEID = "sequenceid";
			public const string STYLESHEETPATH = "stylesheetpath";
			public const string RMTITLE = "rmtitle";
			public const string PARENTVIEWID = "parentviewid";
			public const string LCID = "lcid";
			public const string STYLESHEETRESOURCEID = "stylesheetresourceid";
			public const string LASTMODIFIED = "lastmodified";
		}
		/// <summary>
		/// Static and built once by initTableDef, then shared by every rmview instance through
		/// GetTableDefinition.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		private long _viewid;
		public long viewid { get  { return _viewid; } set { this.setFieldIfDifferent(ref this._viewid, value, "viewid"); } }
		/// <summary>
		/// All three string fields start at the shared default string constant rather than null. A
		/// new object therefore already holds that value in each text column before anything is
		/// set.
		/// </summary>
		private string _rmdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string rmdescription { get  { return _rmdescription; } set { this.setFieldIfDifferent(ref this._rmdescription, value, "rmdescription"); } }
		private long _editorversion;
		public long editorversion { get  { return _editorversion; } set { this.setFieldIfDifferent(ref this._editorversion, value, "editorversion"); } }
		private long _screenid;
		public long screenid { get  { return _screenid; } set { this.setFieldIfDifferent(ref this._screenid, value, "screenid"); } }
		private long _sequenceid;
		public long sequenceid { get  { return _sequenceid; } set { this.setFieldIfDifferent(ref this._sequenceid, value, "sequenceid"); } }
		private string _stylesheetpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string stylesheetpath { get  { return _stylesheetpath; } set { this.setFieldIfDifferent(ref this._stylesheetpath, value, "stylesheetpath"); } }
		private string _rmtitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string rmtitle { get  { return _rmtitle; } set { this.setFieldIfDifferent(ref this._rmtitle, value, "rmtitle"); } }
		/// <summary>
		/// parentviewid is a plain long. The schema declares no index or foreign link on it.
		/// </summary>
		private long _parentviewid;
		public long parentviewid { get  { return _parentviewid; } set { this.setFieldIfDifferent(ref this._parentviewid, value, "parentviewid"); } }
		private long _lcid;
		public long lcid { get  { return _lcid; } set { this.setFieldIfDifferent(ref this._lcid, value, "lcid"); } }
		private long _stylesheetresourceid;
		public long stylesheetresourceid { get  { return _stylesheetresourceid; } set { this.setFieldIfDifferent(ref this._stylesheetresourceid, value, "stylesheetresourceid"); } }
		/// <summary>
		/// lastmodified starts at the shared default date-time constant rather than
		/// default(DateTime). It is not updated by any setter shown here.
		/// </summary>
		private System.DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime lastmodified { get  { return _lastmodified; } set { this.setFieldIfDifferent(ref this._lastmodified, value, "lastmodified"); } }
		private static string _tableName;
		/// <summary>
		/// Computed on first read from typeof(rmview).Name, giving "rmview", the same name passed
		/// to TableDefinition.
		/// </summary>
		public static string TableName { get { if (_tableName == null) _tableName = typeof(FenteLor.rmview).Name; return _tableName; } }
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The lambda captures this and passes each of the eleven fields by ref, so the mapper
			// reads or assigns the field itself. The calls follow schema order.
			builder.SetMapAction( (Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._viewid, rmview.Columns.VIEWID);
				objectMapper.MapColumn(ref this._rmdescription, rmview.Columns.RMDESCRIPTION);
				objectMapper.MapColumn(ref this._editorversion, rmview.Columns.EDITORVERSION);
				objectMapper.MapColumn(ref this._screenid, rmview.Columns.SCREENID);
				objectMapper.MapColumn(ref this._sequenceid, rmview.Columns.SEQUENCEID);
				objectMapper.MapColumn(ref this._stylesheetpath, rmview.Columns.STYLESHEETPATH);
				objectMapper.MapColumn(ref this._rmtitle, rmview.Columns.RMTITLE);
				objectMapper.MapColumn(ref this._parentviewid, rmview.Columns.PARENTVIEWID);
				objectMapper.MapColumn(ref this._lcid, rmview.Columns.LCID);
				objectMapper.MapColumn(ref this._stylesheetresourceid, rmview.Columns.STYLESHEETRESOURCEID);
				objectMapper.MapColumn(ref this._lastmodified, rmview.Columns.LASTMODIFIED);
			});
		}
		/// <summary>
		/// This override assigns no viewid. The key is whatever the caller sets through the
		/// property or the mapper loads.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return true; } }
		internal static Meldanix.Data.TableDefinition initTableDef() 
		{
			// The array size must match the eleven column definitions below and the eleven fields
			// mapped in InitializeColumns.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[11];
			cols[0] = new Meldanix.Data.ColumnDefinition("viewid", Meldanix.Data.DataType.LONG);
			// rmdescription is the only VARCHAR column, with a maximum of 1024 characters.
			cols[1] = new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.VARCHAR, 1024);
			cols[2] = new Meldanix.Data.ColumnDefinition("editorversion", Meldanix.Data.DataType.LONG);
			cols[3] = new Meldanix.Data.ColumnDefinition("screenid", Meldanix.Data.DataType.LONG);
			cols[4] = new Meldanix.Data.ColumnDefinition("sequenceid", Meldanix.Data.DataType.LONG);
			// stylesheetpath and rmtitle are fixed CHAR columns of 255 each.
			cols[5] = new Meldanix.Data.ColumnDefinition("stylesheetpath", Meldanix.Data.DataType.CHAR, 255);
			cols[6] = new Meldanix.Data.ColumnDefinition("rmtitle", Meldanix.Data.DataType.CHAR, 255);
			cols[7] = new Meldanix.Data.ColumnDefinition("parentviewid", Meldanix.Data.DataType.LONG);
			cols[8] = new Meldanix.Data.ColumnDefinition("lcid", Meldanix.Data.DataType.LONG);
			cols[9] = new Meldanix.Data.ColumnDefinition("stylesheetresourceid", Meldanix.Data.DataType.LONG);
			// lastmodified is the only DATETIME column.
			cols[10] = new Meldanix.Data.ColumnDefinition("lastmodified", Meldanix.Data.DataType.DATETIME);
			// viewid is the only primary column. No column is an identity, and every MaxNumKey is
			// 0. Each Property string spells a backing field name exactly as declared above.
			cols[0].Property = "_viewid"; cols[0].IsPrimary = true; cols[0].IsIdentity = false; cols[0].MaxNumKey = 0;
			cols[1].Property = "_rmdescription"; cols[1].IsPrimary = false; cols[1].IsIdentity = false; cols[1].MaxNumKey = 0;
			cols[2].Property = "_editorversion"; cols[2].IsPrimary = false; cols[2].IsIdentity = false; cols[2].MaxNumKey = 0;
			cols[3].Property = "_screenid"; cols[3].IsPrimary = false; cols[3].IsIdentity = false; cols[3].MaxNumKey = 0;
			cols[4].Property = "_sequenceid"; cols[4].IsPrimary = false; cols[4].IsIdentity = false; cols[4].MaxNumKey = 0;
			cols[5].Property = "_stylesheetpath"; cols[5].IsPrimary = false; cols[5].IsIdentity = false; cols[5].MaxNumKey = 0;
			cols[6].Property = "_rmtitle"; cols[6].IsPrimary = false; cols[6].IsIdentity = false; cols[6].MaxNumKey = 0;
			cols[7].Property = "_parentviewid"; cols[7].IsPrimary = false; cols[7].IsIdentity = false; cols[7].MaxNumKey = 0;
			cols[8].Property = "_lcid"; cols[8].IsPrimary = false; cols[8].IsIdentity = false; cols[8].MaxNumKey = 0;
			cols[9].Property = "_stylesheetresourceid"; cols[9].IsPrimary = false; cols[9].IsIdentity = false; cols[9].MaxNumKey = 0;
			cols[10].Property = "_lastmodified"; cols[10].IsPrimary = false; cols[10].IsIdentity = false; cols[10].MaxNumKey = 0;
			Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[1];
			// The single index, rmview1, covers viewid alone in the same DRANEREL_DB space as the
			// table.
			idxs[0] = new Meldanix.Data.IndexDefinition("rmview1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.DRANEREL_DB);
			// Only this table's index is flagged unique. The indexes for rmuseruidefaultfilters
			// and rmuseruisettings leave IsUnique unset.
			idxs[0].IsUnique = true;
			// typeof pairs the schema with this class, and "dranerel" together with DRANEREL_DB
			// place the table in the same space as the other two tables.
			return new Meldanix.Data.TableDefinition("rmview", cols, idxs, Meldanix.Data.DbSpace.DRANEREL_DB, typeof(FenteLor.rmview), "dranerel");
		}
	}
}
