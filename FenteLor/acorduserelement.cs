/*
 * Maps one row of the acorduserelement table onto a serializable data object, pairing a user
 * number and a service number with a named element value and flags. initTableDef builds one static
 * TableDefinition, which GetTableDefinition returns and every typed column in Columns is created
 * against. InitializeColumns binds each private field to its column so the base class can move
 * values between rows and fields. No column is marked primary, and SetMaxnumKey generates nothing.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;

using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	// Standard OnBase 5 naming conventions for class:  tablename
	[Serializable()]
	public sealed class acorduserelement : DataObject
	{
		/// <summary>
		/// Returns the shared static definition rather than building one per instance, so every
		/// instance and all typed columns refer to the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Reading any of these columns first runs the outer class's static initializers, because
		/// each one reads _tableDef, so _tableDef is already set when the columns are created.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn    USERNUM      		 = DatabaseColumn.Create<IntegerColumn>("usernum"		, _tableDef);
			public readonly static IntegerColumn    ACORDSERVICENUM      = DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);
			public readonly static CharColumn       ACORDELEMENTNAME     = DatabaseColumn.Create<CharColumn>	 ("acordelementname", _tableDef);
			public readonly static CharColumn 	    ACORDELEMENTVALUE    = DatabaseColumn.Create<CharColumn>	 ("acordelementvalue" , _tableDef);
			public readonly static IntegerColumn    FLAGS                = DatabaseColumn.Create<IntegerColumn>("flags"			, _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the column definitions and the map action
			/// in InitializeColumns, so keep the three in step when adding a column.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
																		  	USERNUM,
																			ACORDSERVICENUM,
																			ACORDELEMENTNAME,
																			ACORDELEMENTVALUE,
																			FLAGS
																		  });
		}

		public static class ColumnNames
		{
			public const string USERNUM 	       = "usernum";
			public const string ACORDSERVICENUM    = "acordservicenum";
			public const string ACORDELEMENTNAME   = "acordelementname";
			public const string ACORDELEMENTVALUE  = "acordelementvalue";
			public const string FLAGS     	       = "flags";
		}

		/// <summary>
		/// This is built once when the type initializes. initTableDef reads no Columns member, so
		/// building it does not reach back into the nested class.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private long	_usernum;
		private long	_acordservicenum;
		/// <summary>
		/// Both strings start at the shared default string constant rather than null, so a new,
		/// unloaded object already holds that value.
		/// </summary>
		private string	_acordelementname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_acordelementvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_flags;
		 
		public long usernum
		{
			get { return _usernum; }
			// The field goes to the base class by reference together with its column name, and
			// that name must match the matching ColumnNames entry.
			set { base.setFieldIfDifferent<long>(ref _usernum, value, "usernum");}
		}
	
		public long acordservicenum
		{		
			get { return _acordservicenum; }
			set { base.setFieldIfDifferent<long>(ref _acordservicenum, value, "acordservicenum");}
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
		
		public acorduserelement()
		{
		}

        /// <summary>
        /// Returns the table name of this data object as defined by a mapping.
        /// </summary>
        public static string TableName
        {
            // The class name is cached on first read. Because the class is named like its table,
            // this yields acorduserelement, the same name initTableDef gives the table.
            get { return _tableName ?? (_tableName = typeof(acorduserelement).Name); }
        }
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// Each private field is passed by reference with its typed column, in the same order
			// as Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usernum		  , Columns.USERNUM		      );
				objectMapper.MapColumn(ref _acordservicenum	  , Columns.ACORDSERVICENUM	  );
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
            get { return false; }
        }

		internal static TableDefinition initTableDef()
        {
            var colDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("usernum", DataType.Integer)
				{
					// Property names the private field, not the public property. No column here is
					// primary or has a nonzero MaxNumKey, which fits the empty SetMaxnumKey.
					Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("acordservicenum", DataType.Integer)
				{
					Property = "_acordservicenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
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
			
			// There are two separate single-column indexes, one on usernum and one on
			// acordservicenum, and neither is marked unique.
			var indexDefinitions = new IndexDefinition[]
			{
                new IndexDefinition("acorduserelement1", new[] { colDefinitions[0] }, DbSpace.Dranerel) ,
                new IndexDefinition("acorduserelement2", new[] { colDefinitions[1] }, DbSpace.Dranerel) ,
            };
			
			return new TableDefinition("acorduserelement", colDefinitions, indexDefinitions, DbSpace.Dranerel, typeof (acorduserelement), "dranerel");
		}
	}
}
