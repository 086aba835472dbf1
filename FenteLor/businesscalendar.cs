/*
 * Maps one row of the businesscalendar table onto a serializable data object with five columns,
 * built the same way as the other row classes. Its backing fields sit behind setFieldIfDifferent
 * setters, and one static TableDefinition is shared by GetTableDefinition and the typed Columns. A
 * map action pairs each field with its column. Here wcalnum is the primary key, and SetMaxnumKey
 * fills it from KeyGenerator.GenerateLegacyKey while it is still zero.
 */
namespace FenteLor {
		
	 /// <summary>
	 /// A Data Object which represents a row from the businesscalendar table.
	 /// </summary>
	[System.SerializableAttribute]
	public sealed class businesscalendar : global::Meldanix.Data.DataObject {
		/// <summary>
		/// Starts at zero, which is the value SetMaxnumKey treats as not yet assigned.
		/// </summary>
		private long _wcalnum;
		/// <summary>
		/// Starts from the shared default string; initTableDef defines it as Char with length 60.
		/// </summary>
		private string _wcalname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _institution;
		private long _workweekstartday;
		private long _flags;

		/// <summary>
		/// Gets the Table Definition
		/// </summary>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
			// Returns the one shared definition, so every instance reports the same table and
			// index.
			return _tableDef;
		}
		
		/// <summary>wcalnum</summary>
		public long wcalnum
		{
			get { return _wcalnum; }
			set 
			{ 
				// Same setter pattern as every other column; a key assigned here by the caller
				// stops SetMaxnumKey from generating one.
				setFieldIfDifferent(ref _wcalnum, value, nameof(wcalnum));
			}
		}

		/// <summary>wcalname</summary>
		public string wcalname
		{
			get { return _wcalname; }
			set 
			{ 
				setFieldIfDifferent(ref _wcalname, value, nameof(wcalname));
			}
		}

		/// <summary>institution</summary>
		public long institution
		{
			get { return _institution; }
			set 
			{ 
				setFieldIfDifferent(ref _institution, value, nameof(institution));
			}
		}

		/// <summary>workweekstartday</summary>
		public long workweekstartday
		{
			get { return _workweekstartday; }
			set 
			{ 
				setFieldIfDifferent(ref _workweekstartday, value, nameof(workweekstartday));
			}
		}

		/// <summary>flags</summary>
		public long flags
		{
			get { return _flags; }
			set 
			{ 
				setFieldIfDifferent(ref _flags, value, nameof(flags));
			}
		}

		private static string _tableName;
		/// <summary>
		/// Gets the TableName of "businesscalendar" associated with this DataObject
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// On the first read this stores "businesscalendar", the class name, which must
					// stay equal to the table name in initTableDef if the class is renamed.
					_tableName = typeof(businesscalendar).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the Column objects for use in building queries
		/// </summary>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
			// Pairs each of the five backing fields with its typed column; wcalnum is mapped like
			// any other field.
			builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
                objectMapper.MapColumn(ref _wcalname, Columns.WCALNAME);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _workweekstartday, Columns.WORKWEEKSTARTDAY);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);

			});
		}

		/// <summary>
		/// Sets any non-identity Maxnum primary key columns
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced. A new object with wcalnum 0 gets a key from
			// GenerateLegacyKey for the given data source and LegacyKeys.WCalNum. An object
			// already holding, for example, 17 keeps 17, so a second call does not draw another
			// key.
			if (this.wcalnum == 0) {
				// Assigns through the property rather than the field, so the change goes through
				// setFieldIfDifferent like any other set.
				this.wcalnum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WCalNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		/// Each column is created against businesscalendar._tableDef, so reading one triggers the
		/// outer class's static initialization first.
		/// </summary>
		public static class Columns {
			/// <summary>wcalnum</summary>
			public static readonly global::Meldanix.Data.IntegerColumn WCALNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("wcalnum", global::FenteLor.businesscalendar._tableDef);
			/// <summary>wcalname</summary>
			public static readonly global::Meldanix.Data.CharColumn WCALNAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("wcalname", global::FenteLor.businesscalendar._tableDef);
			/// <summary>institution</summary>
			public static readonly global::Meldanix.Data.IntegerColumn INSTITUTION = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("institution", global::FenteLor.businesscalendar._tableDef);
			/// <summary>workweekstartday</summary>
			public static readonly global::Meldanix.Data.IntegerColumn WORKWEEKSTARTDAY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("workweekstartday", global::FenteLor.businesscalendar._tableDef);
			/// <summary>flags</summary>
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", global::FenteLor.businesscalendar._tableDef);
			/// <summary>Represents all columns of the DataObject</summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]{
				WCALNUM,
				WCALNAME,
				INSTITUTION,
				WORKWEEKSTARTDAY,
				FLAGS
			});
		}

		/// <summary>
		/// String constants with the same column names. They are not used by Columns or
		/// initTableDef, so a rename must be made in each place.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>wcalnum</summary>
			public const string WCALNUM = "wcalnum";
			/// <summary>wcalname</summary>
			public const string WCALNAME = "wcalname";
			/// <summary>institution</summary>
			public const string INSTITUTION = "institution";
			/// <summary>workweekstartday</summary>
			public const string WORKWEEKSTARTDAY = "workweekstartday";
			/// <summary>flags</summary>
			public const string FLAGS = "flags";
		}

		internal static global::Meldanix.Data.TableDefinition initTableDef() {
			// wcalnum is the only column marked primary and the only one with a nonzero MaxNumKey.
			// No column is an identity column, which is why the key is generated in SetMaxnumKey.
			var columns = new global::Meldanix.Data.ColumnDefinition[]{
				new global::Meldanix.Data.ColumnDefinition("wcalnum", Meldanix.Data.DataType.Integer){Property="_wcalnum", IsPrimary=true, IsIdentity=false, MaxNumKey=242},
				new global::Meldanix.Data.ColumnDefinition("wcalname", Meldanix.Data.DataType.Char, 60){Property="_wcalname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer){Property="_institution", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("workweekstartday", Meldanix.Data.DataType.Integer){Property="_workweekstartday", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			};
			// The single index covers columns[0], which is wcalnum, so moving that definition
			// changes what the index covers. The table and its index live in DbSpace.MasterData.
			return new global::Meldanix.Data.TableDefinition(
				"businesscalendar",
				columns,
				new global::Meldanix.Data.IndexDefinition[]{
					new global::Meldanix.Data.IndexDefinition("businesscalendar1", new global::Meldanix.Data.ColumnDefinition[]{ columns[0] }, global::Meldanix.Data.DbSpace.MasterData),
				},
				global::Meldanix.Data.DbSpace.MasterData,
				typeof(businesscalendar),
				schemaName: "dranerel"
			);
		}
		/// <summary>
		/// Built once per type and shared by every instance and by Columns.
		/// </summary>
		[System.NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
	}
}
