namespace FenteLor
{
	#region Using Statements
	using Meldanix.Data;
	#endregion

	/// <summary>
	/// Data object representing the &lt;b&gt;rsProplegaldesc&lt;/b&gt; table.
	/// </summary>
	[System.Serializable]
	public sealed class rsproplegaldesc : DataObject
	{
				#region Public Static Columns

		/// <summary>
		/// The name of the primary key column on the &lt;b&gt;rsProplegaldesc&lt;/b&gt; table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// &lt;b&gt;PLDNUM&lt;/b&gt;
			/// &lt;para&gt;PLDNUM - (numeric)&lt;/para&gt;
			/// .
			/// </summary>
			/// <remarks>
			/// This column is the primary key of the &lt;b&gt;rsProplegaldesc&lt;/b&gt; table.
			/// </remarks>
			public static readonly IntegerColumn PLDNUM = DatabaseColumn.Create<IntegerColumn>("pldnum", _tableDef);

			/// <summary>
			/// &lt;b&gt;legaltextdesc&lt;/b&gt;
			/// &lt;para&gt;Description for legal text entered&lt;para&gt;
			/// &lt;/para&gt;legaltextdesc - (varchar 250)&lt;/para&gt;
			///
			/// </summary>
			public static readonly CharColumn LEGALTEXTDESC = DatabaseColumn.Create<CharColumn>("legaltextdesc", _tableDef);

			/// <summary>
			/// &lt;b&gt;instrumentnum&lt;/b&gt;
			/// &lt;para&gt;When document is added one record is created for international legal text&lt;para&gt;
			/// &lt;/para&gt;instrumentnum - (numeric)&lt;/para&gt;
			///
			/// </summary>
			public static readonly IntegerColumn INSTRUMENTNUM = DatabaseColumn.Create<IntegerColumn>("instrumentnum", _tableDef);

			/// <summary>
			/// All lists the columns in the same order as the column definitions and the map
			/// action: key, text, instrument.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PLDNUM, LEGALTEXTDESC, INSTRUMENTNUM });
		}
		#endregion
		#region Public Static Column Names
		/// <summary>
		/// The name of the primary key column on the &lt;b&gt;rsProplegaldesc&lt;/b&gt; table.
		/// </summary>
		public static class ColumnNames
		{
			public const string PLDNUM = "pldnum";

			public const string LEGALTEXTDESC = "legaltextdesc";

			public const string INSTRUMENTNUM = "instrumentnum";
		}
			#endregion

		#region Private Fields
		/// <summary>
		/// Zero marks a key not yet drawn; SetMaxnumKey fills pldnum only while it is still zero.
		/// </summary>
		private long _pldnum;
		/// <summary>
		/// The text starts at the shared default string rather than null, so a new record that
		/// never sets it still carries that default.
		/// </summary>
		private string _legaltextdesc = Common.Default.ONBASE_DEFAULT_STRING;
		private long _instrumentnum;
		private static string _tableName;
		#endregion

		/// <summary>
		/// Gets the definition of the table represented by rsProplegaldesc
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

		#region Public Properties
		/// <summary>
		/// &lt;para&gt;Unique number for the legal text entered against the document&lt;/para&gt;
		/// &lt;para&gt;When legal text is added for document with multiple page ranges this number is used to link the legal descriptions confirming that one legal text record is added when multiple page ranges are added&lt;/para&gt;
		/// &lt;para&gt;pldnum (numeric)&lt;/para&gt;
		/// </summary>
		public long pldnum
		{
			get
			{
				return _pldnum;
			}
			set {
				// setFieldIfDifferent takes the column name as a string, so it must match
				// ColumnNames.PLDNUM; renaming one without the other breaks change tracking for
				// that column.
				setFieldIfDifferent(ref _pldnum, value, "pldnum");
			}
		}


		/// <summary>
		/// &lt;para&gt;Description for legal text entered&lt;/para&gt;
		/// &lt;para&gt;legaltextdesc (varchar 250)&lt;/para&gt;
		/// </summary>
		public string legaltextdesc
		{
			get
			{
				return _legaltextdesc;
			}
			set {
				setFieldIfDifferent(ref _legaltextdesc, value, "legaltextdesc");
			}
		}


		/// <summary>
		/// &lt;para&gt;When document is added one record is created for international legal text&lt;/para&gt;
		/// &lt;para&gt;instrumentnum (numeric)&lt;/para&gt;
		/// </summary>
		public long instrumentnum
		{
			get
			{
				return _instrumentnum;
			}
			set {
				setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum");
			}
		}


		/// <summary>
		/// Gets the name of the table associated with this DataObject
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is cached on first use. It comes from the class name, which has the
				// same spelling as the table name used in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(rsproplegaldesc).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Indicates whether this class provides a SetMaxnumKey method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		#region Public Instance Methods

		/// <summary>
		/// Initialize column metadata for this DataObject
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Each mapped field must line up with the Property named in its ColumnDefinition,
				// or the loaded values land in the wrong field.
				objectMapper.MapColumn(ref _pldnum, Columns.PLDNUM);
				objectMapper.MapColumn(ref _legaltextdesc, Columns.LEGALTEXTDESC);
				objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
			});
		}

		/// <summary>
		/// Set new values for the numeric identity columns on this table from the maxnum table.
		/// This method is always overridden in rsProplegaldesc.
		/// </summary>
		/// <param name="dataSourceName">The database source to use when querying the database.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key draws from the legacy counter, so an assigned or loaded pldnum is
			// never replaced. A caller that sets pldnum itself must make sure the value is not
			// already in use, since the rsproplegaldesc1 index is unique.
			if (this.pldnum == 0)
			{
				// Each call takes the next value from the legacy counter, so calling this on two
				// new records gives each its own key.
				this.pldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PldNum);
			}
		}
		#endregion

		#region Static Schema Initialization
		/// <summary>
		/// Initializes all column definitions for the &lt;b&gt;rsProplegaldesc&lt;/b&gt; table
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
				ColumnDefinition[] columns =  new ColumnDefinition[] {
					new ColumnDefinition("pldnum", DataType.Integer)
					{
						// MaxNumKey on the key column names the counter slot that goes with
						// pldnum; the other columns use 0, meaning they draw no counter value.
						Property = nameof(_pldnum),
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 413,
					},
					new ColumnDefinition("legaltextdesc", DataType.Char, 250)
					{
						Property = nameof(_legaltextdesc),
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("instrumentnum", DataType.Integer)
					{
						Property = nameof(_instrumentnum),
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					}
				};
				// Index 1 keeps pldnum unique. Index 2 is not unique, so one instrument may have
				// several legal text rows; columns[2] is instrumentnum.
				IndexDefinition[] indexes = new IndexDefinition[]{
					new IndexDefinition("rsproplegaldesc1", new ColumnDefinition[] { columns[0] }, DbSpace.Standard)
					{
						IsUnique = true,
					},
					new IndexDefinition("rsproplegaldesc2", new ColumnDefinition[] { columns[2] }, DbSpace.Standard)
				};

				// The table name given here is lower case and must match ColumnNames and
				// TableName, which lookups by name depend on.
			return new TableDefinition("rsproplegaldesc", columns, indexes, DbSpace.Standard, typeof(rsproplegaldesc), "dranerel");
		}

		#endregion Static Schema Initialization
	}
}
