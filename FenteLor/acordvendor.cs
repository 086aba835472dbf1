/*
 * Maps one row of the acordvendor table, holding a vendor number, name, code, version and flags,
 * onto a serializable data object. The static TableDefinition from initTableDef backs
 * GetTableDefinition and every typed column, and InitializeColumns binds each private field to its
 * column. acordvendornum is the table's primary column and has a unique index. SetMaxnumKey fills
 * it from the legacy key generator only while it still holds zero.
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
	public sealed class acordvendor : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public static class Columns
		{
			public readonly static IntegerColumn    ACORDVENDORNUM       = DatabaseColumn.Create<IntegerColumn>("acordvendornum"	, _tableDef);
			public readonly static CharColumn       ACORDVENDORNAME      = DatabaseColumn.Create<CharColumn>   ("acordvendorname"	, _tableDef);
			public readonly static CharColumn       ACORDVENDORCODE      = DatabaseColumn.Create<CharColumn>   ("acordvendorcode" , _tableDef);
			public readonly static CharColumn 	    VERSION      		 = DatabaseColumn.Create<CharColumn>   ("version"		, _tableDef);
			public readonly static IntegerColumn    FLAGS				 = DatabaseColumn.Create<IntegerColumn>("flags"			, _tableDef);
			/// <summary>
			/// All keeps the same column order as initTableDef and the map action, so a new column
			/// must be added to all three.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
																		  	ACORDVENDORNUM,
																			ACORDVENDORNAME,
																			ACORDVENDORCODE,
																			VERSION,
																			FLAGS
																		  });
		}

		public static class ColumnNames
		{
			public const string ACORDVENDORNUM      = "acordvendornum";
			public const string ACORDVENDORNAME     = "acordvendorname";
			public const string ACORDVENDORCODE     = "acordvendorcode";
			public const string VERSION      		= "version";
			public const string FLAGS     	   		= "flags";
		}

		/// <summary>
		/// This one definition is shared by GetTableDefinition and every entry in Columns. It is
		/// built before any Columns member can be read.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// The field starts at zero, which SetMaxnumKey treats as no number assigned yet.
		/// </summary>
		private long	_acordvendornum;
		/// <summary>
		/// The strings start at the shared default string constant. The definitions below allow 50
		/// characters for the name and 20 each for the code and version.
		/// </summary>
		private string	_acordvendorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_acordvendorcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string	_version = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_flags;
		 
		public long acordvendornum
		{
			get { return _acordvendornum; }
			// Like the other setters, this passes through the base class with its column name.
			// SetMaxnumKey's assignment uses this setter, so it takes the same path as any
			// caller's.
			set { base.setFieldIfDifferent<long>(ref _acordvendornum, value, "acordvendornum");}
		}
	
		public string acordvendorname
		{		
			get { return _acordvendorname; }
			set { base.setFieldIfDifferent<string>(ref _acordvendorname, value, "acordvendorname");}
		}
	    
		public string acordvendorcode
		{
			get { return _acordvendorcode; }
			set { base.setFieldIfDifferent<string>(ref _acordvendorcode, value, "acordvendorcode");}
		}

		/// <summary>
		/// Version is a character column of up to 20 characters, so it is held and compared as
		/// text, not as a number.
		/// </summary>
		public string version 
		{
			get { return _version; }
			set { base.setFieldIfDifferent<string>(ref _version, value, "version");}
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent<long>(ref _flags, value, "flags");}
		}
		
		public acordvendor()
		{
		}

        /// <summary>
        /// Returns the table name of this data object as defined by a mapping.
        /// </summary>
        public static string TableName
        {
            // The type name is cached on first read, giving acordvendor, the same name
            // initTableDef gives the table.
            get { return _tableName ?? (_tableName = typeof(acordvendor).Name); }
        }
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// Each field is bound by reference to its typed column, in the same order as
			// Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _acordvendornum	  , Columns.ACORDVENDORNUM	  );
				objectMapper.MapColumn(ref _acordvendorname	  , Columns.ACORDVENDORNAME	  );
				objectMapper.MapColumn(ref _acordvendorcode	  , Columns.ACORDVENDORCODE	  );
				objectMapper.MapColumn(ref _version			  , Columns.VERSION		      );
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
            // Only a zero number gets a generated key, so a number already set, by a caller or a
            // load, is kept. For example, a vendor with number 0 gets the generator's value, while
            // one with 12 keeps 12.
            if (acordvendornum == 0)
            {
                // The generated key goes through the property setter, not straight into the field,
                // so it takes the same path as any other assignment.
                acordvendornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AcordServiceNum);
            }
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
				new ColumnDefinition("acordvendornum", DataType.Integer)
				{
					// This is the only primary column and the only one with a nonzero MaxNumKey.
					// Every other definition leaves both off.
					Property = "_acordvendornum", IsPrimary = true, IsIdentity = false, MaxNumKey = 386	
				},
				new ColumnDefinition("acordvendorname", DataType.Char, 50)
				{
					Property = "_acordvendorname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("acordvendorcode", DataType.Char, 20)
				{
					Property = "_acordvendorcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("version", DataType.Char, 20)
				{
					Property = "_version", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0	
				}
			};
			
			// A single unique index covers acordvendornum, matching its role as the primary
			// column, so two rows cannot hold the same vendor number.
			var indexDefinitions = new IndexDefinition[]
			{
                new IndexDefinition("acordvendor1", new[] { colDefinitions[0] }, DbSpace.Dranerel) {IsUnique = true} ,
            };
			
			// The table name, the column array and the index array passed here must agree with
			// Columns, ColumnNames and the map action above.
			return new TableDefinition("acordvendor", colDefinitions, indexDefinitions, DbSpace.Dranerel, typeof (acordvendor), "dranerel");
		}
	}
}
