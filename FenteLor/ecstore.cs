/*
 * Maps one row of the ten-column ecstore table onto a DataObject keyed by ecstorenum. The static
 * definition from initTableDef backs the typed Columns, GetTableDefinition and a unique index on
 * the store number. InitializeColumns binds each backing field to its column for the mapper.
 * ecstorenum is the only key here that code fills in rather than the caller: SetMaxnumKey draws it
 * from the legacy key generator while it is still 0. Whatever arrives through the property setters
 * or the mapper is stored as is, with no range or length checks in this class.
 */
using System;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ADCU;
using FenteLor;

namespace FenteLor
{
	///	<summary>
	///	The ecstore DataObject class
	///	</summary>
	[Serializable]
	public sealed class ecstore : DataObject
	{

		#region Columns Class

		public static class Columns
		{
			/// <summary>
			/// Reading any member of Columns first forces ecstore's static initializer, so
			/// _tableDef is built before these columns bind to it.
			/// </summary>
			public static readonly IntegerColumn ECSTORENUM					= DatabaseColumn.Create<IntegerColumn>( "ecstorenum", _tableDef );
			public static readonly CharColumn ECSTORENAME					= DatabaseColumn.Create<CharColumn>( "ecstorename", _tableDef );
			public static readonly CharColumn STOREFRONTCONTENT				= DatabaseColumn.Create<CharColumn>( "storefrontcontent", _tableDef );
			/// <summary>
			/// The Currency column is mapped to a decimal field, so amounts are held without binary
			/// floating-point rounding.
			/// </summary>
			public static readonly CurrencyColumn MINIMUMCOST				= DatabaseColumn.Create<CurrencyColumn>( "minimumcost", _tableDef );
			public static readonly IntegerColumn ECCHARGESCRIPTNUM			= DatabaseColumn.Create<IntegerColumn>( "ecchargescriptnum", _tableDef );
			public static readonly IntegerColumn ECCDESCRIPTNUM				= DatabaseColumn.Create<IntegerColumn>( "eccdescriptnum", _tableDef );
			public static readonly IntegerColumn DEFAULTPRODUCTNUM			= DatabaseColumn.Create<IntegerColumn>( "defaultproductnum", _tableDef );
			public static readonly IntegerColumn SEQNUM						= DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
			public static readonly IntegerColumn CANVIEW					= DatabaseColumn.Create<IntegerColumn>( "canview", _tableDef );
			public static readonly IntegerColumn FLAGS						= DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// All lists the ten columns in table order and must stay after them, since static
			/// initializers run top to bottom. A new column has to be added here, in ColumnNames,
			/// as a field, in the map action and in initTableDef.
			/// </summary>
			public static readonly AllColumns All							= DatabaseColumn.Create
																				(
																					new DatabaseColumn[] {
																						ECSTORENUM,
																						ECSTORENAME,
																						STOREFRONTCONTENT,
																						MINIMUMCOST,
																						ECCHARGESCRIPTNUM,
																						ECCDESCRIPTNUM,
																						DEFAULTPRODUCTNUM,
																						SEQNUM,
																						CANVIEW,
																						FLAGS,
																					}
																				);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Each constant must equal the name passed to DatabaseColumn.Create above, and nothing
			/// here ties the two together.
			/// </summary>
			public const string ECSTORENUM					= "ecstorenum";
			public const string ECSTORENAME					= "ecstorename";
			public const string STOREFRONTCONTENT				= "storefrontcontent";
			public const string MINIMUMCOST				= "minimumcost";
			public const string ECCHARGESCRIPTNUM				= "ecchargescriptnum";
			public const string ECCDESCRIPTNUM				= "eccdescriptnum";
			public const string DEFAULTPRODUCTNUM				= "defaultproductnum";
			public const string SEQNUM				= "seqnum";
			public const string CANVIEW				= "canview";
			public const string FLAGS				= "flags";
		}

		#endregion // Columns Class

		
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// This field starts at 0, which SetMaxnumKey takes to mean that no store number has been
		/// assigned yet.
		/// </summary>
		private long _ecstorenum;
		private string _ecstorename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _storefrontcontent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The decimal field starts at 0 until it is loaded or set.
		/// </summary>
		private decimal _minimumcost;
		private long _ecchargescriptnum;
		private long _eccdescriptnum;
		private long _defaultproductnum;
		private long _seqnum;
		private long _canview;
		/// <summary>
		/// Held as a plain long. This class gives its bits no meaning and does no masking.
		/// </summary>
		private long _flags;

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		///	<summary>
		///	ecstorenum Property
		///	</summary>
		public long ecstorenum
		{
			get { return _ecstorenum; }
			// Every assignment here, including the one from SetMaxnumKey, goes through
			// setFieldIfDifferent with the column name. The mapper instead writes the field
			// directly.
			set { base.setFieldIfDifferent( ref _ecstorenum, value, "ecstorenum" ); }
		}

		///	<summary>
		///	ecstorename Property
		///	</summary>
		public string ecstorename
		{
			get { return _ecstorename; }
			set { base.setFieldIfDifferent( ref _ecstorename, value, "ecstorename" ); }
		}

		///	<summary>
		///	storefrontcontent Property
		///	</summary>
		public string storefrontcontent
		{
			get { return _storefrontcontent; }
			set { base.setFieldIfDifferent( ref _storefrontcontent, value, "storefrontcontent" ); }
		}

		///	<summary>
		///	minimumcost Property
		///	</summary>
		public decimal minimumcost
		{
			get { return _minimumcost; }
			set { base.setFieldIfDifferent( ref _minimumcost, value, "minimumcost" ); }
		}

		///	<summary>
		///	ecchargescriptnum Property
		///	</summary>
		public long ecchargescriptnum
		{
			get { return _ecchargescriptnum; }
			set { base.setFieldIfDifferent( ref _ecchargescriptnum, value, "ecchargescriptnum" ); }
		}

		///	<summary>
		///	eccdescriptnum Property
		///	</summary>
		public long eccdescriptnum
		{
			get { return _eccdescriptnum; }
			set { base.setFieldIfDifferent( ref _eccdescriptnum, value, "eccdescriptnum" ); }
		}

		///	<summary>
		///	defaultproductnum Property
		///	</summary>
		public long defaultproductnum
		{
			get { return _defaultproductnum; }
			set { base.setFieldIfDifferent( ref _defaultproductnum, value, "defaultproductnum" ); }
		}

		///	<summary>
		///	seqnum Property
		///	</summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
		}

		///	<summary>
		///	canview Property
		///	</summary>
		public long canview
		{
			get { return _canview; }
			set { base.setFieldIfDifferent( ref _canview, value, "canview" ); }
		}

		///	<summary>
		///	flags Property
		///	</summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		

        public static string TableName
        {
            get
            {
                // Filled lazily with the class name, which is also the table name used in
                // initTableDef. Concurrent first reads may both assign it, but they assign the
                // same value.
                if (null == _tableName)
                {
                    _tableName = typeof(ecstore).Name;
                }
                return _tableName;
            }
        }

        ///	<summary>
        ///	Constructor
        ///	</summary>
        public ecstore() { }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction
					(
						delegate( IDataObjectMapper objectMapper )
						{
							// Each MapColumn pairs a field with a column object explicitly, so the
							// order of these calls is not what links them. A field left out here
							// would never be read or written by the mapper.
							objectMapper.MapColumn( ref _ecstorenum, Columns.ECSTORENUM );
							objectMapper.MapColumn( ref _ecstorename, Columns.ECSTORENAME );
							objectMapper.MapColumn( ref _storefrontcontent, Columns.STOREFRONTCONTENT );
							objectMapper.MapColumn( ref _minimumcost, Columns.MINIMUMCOST );
							objectMapper.MapColumn( ref _ecchargescriptnum, Columns.ECCHARGESCRIPTNUM );
							objectMapper.MapColumn( ref _eccdescriptnum, Columns.ECCDESCRIPTNUM );
							objectMapper.MapColumn( ref _defaultproductnum, Columns.DEFAULTPRODUCTNUM );
							objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
							objectMapper.MapColumn( ref _canview, Columns.CANVIEW );
							objectMapper.MapColumn( ref _flags, Columns.FLAGS );
						}
					);
		}


		/// <summary>
		/// Produces TableDefition for ecstore.  
        /// Should only be used by Schema Designer, use _tableDef instead.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition ecstorenum_def = new ColumnDefinition( "ecstorenum", DataType.Integer );
			ecstorenum_def.Property = "_ecstorenum";
			ecstorenum_def.IsPrimary = true;
			ecstorenum_def.IsIdentity = false;
			// The store number is the only column given a nonzero MaxNumKey, and the value is
			// passed to the framework unchanged.
			ecstorenum_def.MaxNumKey = 477;

			// The name is limited to 100 characters and storefrontcontent to 250. Nothing in this
			// class trims or checks longer strings.
			ColumnDefinition ecstorename_def = new ColumnDefinition( "ecstorename", DataType.Char, 100 );
			ecstorename_def.Property = "_ecstorename";
			ecstorename_def.IsPrimary = false;
			ecstorename_def.IsIdentity = false;
			ecstorename_def.MaxNumKey = 0;

			ColumnDefinition storefrontcontent_def = new ColumnDefinition( "storefrontcontent", DataType.Char, 250 );
			storefrontcontent_def.Property = "_storefrontcontent";
			storefrontcontent_def.IsPrimary = false;
			storefrontcontent_def.IsIdentity = false;
			storefrontcontent_def.MaxNumKey = 0;

			ColumnDefinition minimumcost_def = new ColumnDefinition( "minimumcost", DataType.Currency );
			minimumcost_def.Property = "_minimumcost";
			minimumcost_def.IsPrimary = false;
			minimumcost_def.IsIdentity = false;
			minimumcost_def.MaxNumKey = 0;

			ColumnDefinition ecchargescriptnum_def = new ColumnDefinition( "ecchargescriptnum", DataType.Integer );
			ecchargescriptnum_def.Property = "_ecchargescriptnum";
			ecchargescriptnum_def.IsPrimary = false;
			ecchargescriptnum_def.IsIdentity = false;
			ecchargescriptnum_def.MaxNumKey = 0;

			ColumnDefinition eccdescriptnum_def = new ColumnDefinition( "eccdescriptnum", DataType.Integer );
			eccdescriptnum_def.Property = "_eccdescriptnum";
			eccdescriptnum_def.IsPrimary = false;
			eccdescriptnum_def.IsIdentity = false;
			eccdescriptnum_def.MaxNumKey = 0;

			ColumnDefinition defaultproductnum_def = new ColumnDefinition( "defaultproductnum", DataType.Integer );
			defaultproductnum_def.Property = "_defaultproductnum";
			defaultproductnum_def.IsPrimary = false;
			defaultproductnum_def.IsIdentity = false;
			defaultproductnum_def.MaxNumKey = 0;

			ColumnDefinition seqnum_def = new ColumnDefinition( "seqnum", DataType.Integer );
			seqnum_def.Property = "_seqnum";
			seqnum_def.IsPrimary = false;
			seqnum_def.IsIdentity = false;
			seqnum_def.MaxNumKey = 0;

			ColumnDefinition canview_def = new ColumnDefinition( "canview", DataType.Integer );
			canview_def.Property = "_canview";
			canview_def.IsPrimary = false;
			canview_def.IsIdentity = false;
			canview_def.MaxNumKey = 0;

			ColumnDefinition flags_def = new ColumnDefinition( "flags", DataType.Integer );
			flags_def.Property = "_flags";
			flags_def.IsPrimary = false;
			flags_def.IsIdentity = false;
			// Every column other than ecstorenum is neither primary nor identity, so none of them
			// is assigned automatically.
			flags_def.MaxNumKey = 0;

			// Create TableDefinition
			TableDefinition tDef = new TableDefinition
						(
						  "ecstore",
						   new ColumnDefinition[] {
							   ecstorenum_def,
							   ecstorename_def,
							   storefrontcontent_def,
							   minimumcost_def,
							   ecchargescriptnum_def,
							   eccdescriptnum_def,
							   defaultproductnum_def,
							   seqnum_def,
							   canview_def,
							   flags_def},
						  new IndexDefinition[] {
							   new IndexDefinition( "ecstore1", new ColumnDefinition[] { ecstorenum_def}, DbSpace.Data ) { IsUnique = true} },
                          DbSpace.Data,
                          typeof(ecstore),
						  "dranerel");
			// The index ecstore1 is marked unique over ecstorenum alone. Two rows with the same
			// store number, for example one from a preset number, would break that index.
			return tDef;
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// new ecstore() has ecstorenum 0, so it gets a generated number. A store loaded with
			// ecstorenum 12 keeps 12, and the generator is not called. A caller that presets a
			// nonzero number bypasses the generator.
			if ( this.ecstorenum == 0 ) 
			{
				// The new number comes from the shared legacy key sequence for store numbers. A
				// failure there is raised by GenerateLegacyKey before the field is touched.
				// The number is set through the property, so the change is tracked like any other
				// edit.
				this.ecstorenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECStoreNum );
			}
		}
		
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

	}
}
