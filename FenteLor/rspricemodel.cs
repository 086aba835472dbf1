/*
 * Maps one row of the rspricemodel table onto a DataObject holding its own key and three number
 * links: feetypenum, serviceclassnum and pricemodeltypenum. initTableDef builds the shared layout
 * once, from a static initializer. GetTableDefinition and the handles in Columns reuse that
 * layout, and InitializeColumns binds each field to its handle. SetMaxnumKey fills in a generated
 * key only while pricemodelnum is zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// rspricemodel object for mapped table 'rspricemodel'.
	/// </summary>
	[Serializable]
	public sealed class rspricemodel : DataObject
	{
		#region Member Variables

		/// <summary>
		/// Built once by the static initializer and read by Columns while it creates its handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Key field. The value 0 means no key has been assigned yet.
		/// </summary>
		private long _pricemodelnum;
		private long _feetypenum;
		private long _serviceclassnum;
		/// <summary>
		/// Has the same column name as the key of rspricemodeltype. No foreign key between the two
		/// tables is declared in this layout.
		/// </summary>
		private long _pricemodeltypenum;
		private static string _tableName;

		#endregion

		#region Constructors

		public rspricemodel()
		{
		}

		#endregion

		#region Public Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Object property for pricemodelnum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long pricemodelnum
		{
			get { return _pricemodelnum; }
			set
			{
				// Routes the change through setFieldIfDifferent with the column name. A non-zero
				// key set here is kept by SetMaxnumKey.
				setFieldIfDifferent(ref _pricemodelnum, value, "pricemodelnum");
			}
		}
		/// <summary>
		/// Object property for feetypenum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long feetypenum
		{
			get { return _feetypenum; }
			set
			{
				setFieldIfDifferent(ref _feetypenum, value, "feetypenum");
			}
		}
		/// <summary>
		/// Object property for serviceclassnum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long serviceclassnum
		{
			get { return _serviceclassnum; }
			set
			{
				setFieldIfDifferent(ref _serviceclassnum, value, "serviceclassnum");
			}
		}
		/// <summary>
		/// Object property for pricemodeltypenum. <br/>
		/// Datatype: number<br/>
		/// </summary>
		public long pricemodeltypenum
		{
			get { return _pricemodeltypenum; }
			set
			{
				setFieldIfDifferent(ref _pricemodeltypenum, value, "pricemodeltypenum");
			}
		}

		#endregion // Public Properties

		#region DataObject Properties

		/// <summary>
		/// Returns the table name the object maps to.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Returns the class name, "rspricemodel", which matches the table name in
					// initTableDef.
					_tableName = typeof(rspricemodel).Name;
				}
				return _tableName;
			}
		}

		#endregion // DataObject Properties

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the four fields by reference in the same order as the columns array.
			builder.SetMapAction(objectMapper =>
				{
					{
						objectMapper.MapColumn(ref _pricemodelnum, Columns.PRICEMODELNUM);
						objectMapper.MapColumn(ref _feetypenum, Columns.FEETYPENUM);
						objectMapper.MapColumn(ref _serviceclassnum, Columns.SERVICECLASSNUM);
						objectMapper.MapColumn(ref _pricemodeltypenum, Columns.PRICEMODELTYPENUM);
					}
				});
		}

		#region Methods - Max Key

		public override void SetMaxnumKey(string dataSourceName)
		{
            // Generates a key only when pricemodelnum is 0. For example, 0 becomes a key from
            // KeyGenerator, while an existing value such as 9 is left unchanged.
            if(this.pricemodelnum == (long)0)
			{
				pricemodelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PricemodelNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			// Returns false for every instance of this class.
			get { return false; }
		}

		#endregion // Methods - Max Key

		#region Table Definition Creation

		internal static TableDefinition initTableDef()
		{
			// Order matters: the index below selects columns[0], the key.
			ColumnDefinition[] columns =
                {
                    new ColumnDefinition("pricemodelnum", DataType.Integer)
		            {
		                // Property holds the exact field name. The key is the only column with a
		                // non-zero MaxNumKey.
		                Property = "_pricemodelnum",
		                IsPrimary = true,
		                IsIdentity = false,
		                MaxNumKey = 430
		            },
                    new ColumnDefinition("feetypenum", DataType.Integer)
                {
                    Property = "_feetypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("serviceclassnum", DataType.Integer)
                {
                    Property = "_serviceclassnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("pricemodeltypenum", DataType.Integer)
                {
                    Property = "_pricemodeltypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                };

			// Only the key is indexed, and the index is unique. Unlike rspmtlineitem and
			// rsprepaidaccttrn, this index and the table are placed in DbSpace.Constraint rather
			// than DbSpace.Table.
			IndexDefinition[] indexes =
                {
                    new IndexDefinition("rspricemodel1", new[] { columns[0] }, DbSpace.Constraint) {IsUnique = true },
                };

			return new TableDefinition("rspricemodel", columns, indexes, DbSpace.Constraint, typeof(rspricemodel), "dranerel");
		}

		#endregion // Table Definition

        public static class Columns
        {
            /// <summary>
            /// Each handle comes from a ColumnNames constant together with _tableDef, so these
            /// names must match initTableDef.
            /// </summary>
            public static readonly IntegerColumn PRICEMODELNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRICEMODELNUM, _tableDef);
            public static readonly IntegerColumn FEETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FEETYPENUM, _tableDef);
            public static readonly IntegerColumn SERVICECLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SERVICECLASSNUM, _tableDef);
            public static readonly IntegerColumn PRICEMODELTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRICEMODELTYPENUM, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    PRICEMODELNUM,
                    FEETYPENUM,
                    SERVICECLASSNUM,
                    PRICEMODELTYPENUM
                });
        }

        /// <summary>
        /// These strings repeat the names used in initTableDef and in the property setters. All of
        /// them must stay in step.
        /// </summary>
        public static class ColumnNames
        {
            public const string PRICEMODELNUM = "pricemodelnum";
            public const string FEETYPENUM = "feetypenum";
            public const string SERVICECLASSNUM = "serviceclassnum";
            public const string PRICEMODELTYPENUM = "pricemodeltypenum";
        }

		}
}
