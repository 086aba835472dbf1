using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;

using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	// Standard OnBase 5 naming conventions for class:  tablename
	[Serializable()]
	public sealed class acordvendelement : DataObject
	{
		/// <summary>
		/// Returns the shared static definition built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Typed column handles bound to _tableDef by name. Each name must match a ColumnDefinition
		/// in initTableDef.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn    ACORDVENDORNUM       = DatabaseColumn.Create<IntegerColumn>("acordvendornum"	, _tableDef);
			public readonly static CharColumn       ACORDELEMENTNAME     = DatabaseColumn.Create<CharColumn>   ("acordelementname", _tableDef);
			public readonly static CharColumn       ACORDELEMENTVALUE    = DatabaseColumn.Create<CharColumn>   ("acordelementvalue" , _tableDef);
			public readonly static IntegerColumn    FLAGS				 = DatabaseColumn.Create<IntegerColumn>("flags"			, _tableDef);
			/// <summary>
			/// Same column order as the field mappings in InitializeColumns.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
																		  	ACORDVENDORNUM,
																			ACORDELEMENTNAME,
																			ACORDELEMENTVALUE,
																			FLAGS
																		  });
		}

		/// <summary>
		/// Plain name strings that must stay in step with Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ACORDVENDORNUM     = "acordvendornum";
			public const string ACORDELEMENTNAME   = "acordelementname";
			public const string ACORDELEMENTVALUE  = "acordelementvalue";
			public const string FLAGS     	       = "flags";
		}

		/// <summary>
		/// Static schema metadata, left out of object serialization.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long	_acordvendornum;
		/// <summary>
		/// Strings start at the shared default string, not null.
		/// </summary>
		private string	_acordelementname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_acordelementvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_flags;
		 
		public long acordvendornum
		{
			get { return _acordvendornum; }
			// Setters route through the base class with the column name, so changes can be
			// compared and tracked per column.
			set { base.setFieldIfDifferent<long>(ref _acordvendornum, value, "acordvendornum");}
		}
	
		public string acordelementname
		{		
			get { return _acordelementname; }
			set { base.setFieldIfDifferent<string>(ref _acordelementname, value, "acordelementname");}
		}
	    
		public string acordelementvalue
		{
			get { return _acordelementvalue; }
			set { base.setFieldIfDifferent<string>(ref _acordelementvalue, value, "acordelementvalue");}
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags");}
		}
		
		public acordvendelement()
		{
		}

        /// <summary>
        /// Returns the table name of this data object as defined by a mapping.
        /// </summary>
        public static string TableName
        {
            // Derived lazily from the class name, which must stay equal to the table name in
            // initTableDef.
            get { return _tableName ?? (_tableName = typeof(acordvendelement).Name); }
        }
		private static string _tableName;

		/// <summary>
		/// Binds each field by ref to its column. Unlisted fields would not round-trip to the
		/// database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _acordvendornum	  , Columns.ACORDVENDORNUM	  );
				objectMapper.MapColumn(ref _acordelementname  , Columns.ACORDELEMENTNAME  );
				objectMapper.MapColumn(ref _acordelementvalue , Columns.ACORDELEMENTVALUE );
				objectMapper.MapColumn(ref _flags			  , Columns.FLAGS		      );
			});
        }

        /// <summary>
        /// Generates and sets the <see cref="DataObject.MaxnumKey"/> for use when saving the Data Object to the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source the legacy key is being generated for.</param>
        /// <remarks>
        /// This method is typically called by
        /// <see cref="DataObject.Save()">DataObject.Save</see>
        /// and
        /// <see cref="DataObject.Save(System.Data.IDbTransaction)">DataObject.Save(IDbTransaction)</see>
        /// methods.
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        ///  Indicates whether this DataObject uses custom logic to generate keys.
        /// </summary>
        /// <remarks>If this value is false, then the default standard method for database table key generation will be used.</remarks>
        public override bool UseNonStandardKeyGeneration
        {
            // The default key mechanism applies. SetMaxnumKey is empty, and no column has a
            // MaxNumKey.
            get { return false; }
        }

		/// <summary>
		/// The index below refers to colDefinitions[0], so acordvendornum must stay first.
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            var colDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("acordvendornum", DataType.Integer)
				{
					// Not primary and not an identity: several element rows can share one vendor
					// number.
					Property = "_acordvendornum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("acordelementname", DataType.Char, 255)
				{
					Property = "_acordelementname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("acordelementvalue", DataType.Char, 80)
				{
					Property = "_acordelementvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				}
			};
			
			// A single non-unique index on acordvendornum, the column rows of this table are
			// looked up by.
			var indexDefinitions = new IndexDefinition[]
			{
                new IndexDefinition("acordvendelement1", new[] { colDefinitions[0] }, DbSpace.Dranerel) ,
            };
			
			// The name must match TableName, and the type must match this class.
			return new TableDefinition("acordvendelement", colDefinitions, indexDefinitions, DbSpace.Dranerel, typeof (acordvendelement), "dranerel");
		}
	}
}
