/*
 * Maps one row of the rspricemodeltype table, a key and a name of up to 50 characters, onto a
 * DataObject. The static initializer builds its layout once, and GetTableDefinition, the Columns
 * handles and InitializeColumns all share it. SetMaxnumKey assigns a generated key only while
 * pricemodeltypenum is zero.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// rspricemodeltype object for mapped table 'rspricemodeltype'.
	/// </summary>
	[Serializable]
	public sealed class rspricemodeltype : DataObject
	{
		#region Member Variables

		/// <summary>
		/// The layout is built once by the static initializer, and Columns reads it when it first
		/// creates its handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Key field, where 0 means not yet assigned. rspricemodel stores the same column name,
		/// pricemodeltypenum.
		/// </summary>
		private long _pricemodeltypenum;
		/// <summary>
		/// Starts from Common.Default instead of the type's own zero value. It is declared as Char
		/// 50 in initTableDef, and the setter does not check the length.
		/// </summary>
		private string _pricemodelname = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		#endregion

		#region Constructors

		public rspricemodeltype()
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
		/// <summary>
		/// Object property for pricemodelname. <br/>
		/// Datatype: char<br/>
		/// Size: 50<br/>
		/// </summary>
		public string pricemodelname
		{
			get { return _pricemodelname; }
			set
			{
				// Passes the change to setFieldIfDifferent along with the column name.
				setFieldIfDifferent(ref _pricemodelname, value, "pricemodelname");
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
					// Returns the class name, "rspricemodeltype", which equals the table name in
					// initTableDef.
					_tableName = typeof(rspricemodeltype).Name;
				}
				return _tableName;
			}
		}

		#endregion // DataObject Properties

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds both fields by reference to their handles, in the same order as the columns
			// array.
			builder.SetMapAction(objectMapper =>
				{
					{
						objectMapper.MapColumn(ref _pricemodeltypenum, Columns.PRICEMODELTYPENUM);
						objectMapper.MapColumn(ref _pricemodelname, Columns.PRICEMODELNAME);
					}
				});
		}

		#region Methods - Max Key

		public override void SetMaxnumKey(string dataSourceName)
		{
            // Generates a key only for an unassigned key of 0. For example, an existing value such
            // as 3 is kept as it is.
            if(this.pricemodeltypenum == (long)0)
			{
				pricemodeltypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PriceModelTypeNum);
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
			ColumnDefinition[] columns =
                {
                    new ColumnDefinition("pricemodeltypenum", DataType.Integer)
		            {
		                Property = "_pricemodeltypenum",
		                IsPrimary = true,
		                IsIdentity = false,
		                MaxNumKey = 431
		            },
                    new ColumnDefinition("pricemodelname", DataType.Char, 50)
                {
                    Property = "_pricemodelname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                };

			// A unique index on the key at position 0, placed in DbSpace.Constraint like the table
			// itself.
			IndexDefinition[] indexes =
                {
                    new IndexDefinition("rspricemodeltype1", new[] { columns[0] }, DbSpace.Constraint) {IsUnique = true },
                };

			return new TableDefinition("rspricemodeltype", columns, indexes, DbSpace.Constraint, typeof(rspricemodeltype), "dranerel");
		}

		#endregion // Table Definition

        public static class Columns
        {
            public static readonly IntegerColumn PRICEMODELTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRICEMODELTYPENUM, _tableDef);
            public static readonly CharColumn PRICEMODELNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PRICEMODELNAME, _tableDef);
            /// <summary>
            /// Lists both handles in the same order as the columns array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    PRICEMODELTYPENUM,
                    PRICEMODELNAME
                });
        }

        public static class ColumnNames
        {
            public const string PRICEMODELTYPENUM = "pricemodeltypenum";
            public const string PRICEMODELNAME = "pricemodelname";
        }

		}
}
