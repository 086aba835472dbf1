/*
 * Maps one row of the doctypekeywordxml table onto twelve private fields of a serializable
 * DataObject. A static TableDefinition built by initTableDef describes the columns, primary key
 * and index. The nested Columns class creates typed column objects from that definition, and
 * ColumnNames holds the same names as constants. Property setters report writes through
 * setFieldIfDifferent with a column name, and InitializeColumns binds each field by reference to
 * its Columns entry. SetMaxnumKey fills the primary key from a legacy key generator only when it
 * is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class doctypekeywordxml : DataObject
	{
      #region DataObject

		/// <summary>
		/// Primary key of the row; zero means no key has been assigned yet, which is the case
		/// SetMaxnumKey looks for.
		/// </summary>
		private long _xmlstylenum;
		private long _itemtypenum;
		private long _itrevnum;
		private long _institution;
		private long _keytypenum;
		/// <summary>
		/// String fields start from a shared default in Common.Default instead of null, so an
		/// object that is never loaded still holds that default in every string column.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
		private string _stylename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _stylepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _backupstylepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _printstylepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _printbkstylepath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// Built once when the type is initialized and shared by every instance; Columns and
		/// GetTableDefinition both read it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Left null until TableName is first read.
		/// </summary>
		private static string _tableName;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
    	}

        public long xmlstylenum
        {
           get
           {
              return _xmlstylenum;
           }
           set
           {
              // Each setter passes the field by ref, together with its column name from
              // ColumnNames, to the base setFieldIfDifferent instead of assigning directly, so the
              // base class sees every write with the column it belongs to.
              setFieldIfDifferent (ref _xmlstylenum, value, ColumnNames.XMLSTYLENUM);
           }
        }

        public long itemtypenum
        {
           get
           {
              return _itemtypenum;
           }
           set
           {
              setFieldIfDifferent (ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
           }
        }

        public long itrevnum
        {
           get
           {
              return _itrevnum;
           }
           set
           {
              setFieldIfDifferent (ref _itrevnum, value, ColumnNames.ITREVNUM);
           }
        }

        public long institution
        {
           get
           {
              return _institution;
           }
           set
           {
              setFieldIfDifferent (ref _institution, value, ColumnNames.INSTITUTION);
           }
        }

        public long keytypenum
        {
           get
           {
              return _keytypenum;
           }
           set
           {
              setFieldIfDifferent (ref _keytypenum, value, ColumnNames.KEYTYPENUM);
           }
        }

        public string keyvaluechar
        {
           get
           {
              return _keyvaluechar;
           }
           set
           {
              setFieldIfDifferent (ref _keyvaluechar, value, ColumnNames.KEYVALUECHAR);
           }
        }

        public string stylename
        {
           get
           {
              return _stylename;
           }
           set
           {
              setFieldIfDifferent (ref _stylename, value, ColumnNames.STYLENAME);
           }
        }

        public string stylepath
        {
           get
           {
              return _stylepath;
           }
           set
           {
              setFieldIfDifferent (ref _stylepath, value, ColumnNames.STYLEPATH);
           }
        }

        public string backupstylepath
        {
           get
           {
              return _backupstylepath;
           }
           set
           {
              setFieldIfDifferent (ref _backupstylepath, value, ColumnNames.BACKUPSTYLEPATH);
           }
        }

        public string printstylepath
        {
           get
           {
              return _printstylepath;
           }
           set
           {
              setFieldIfDifferent (ref _printstylepath, value, ColumnNames.PRINTSTYLEPATH);
           }
        }

        public string printbkstylepath
        {
           get
           {
              return _printbkstylepath;
           }
           set
           {
              setFieldIfDifferent (ref _printbkstylepath, value, ColumnNames.PRINTBKSTYLEPATH);
           }
        }

        public long flags
        {
           get
           {
              return _flags;
           }
           set
           {
              setFieldIfDifferent (ref _flags, value, ColumnNames.FLAGS);
           }
        }

        public static string TableName
        {
              get
              {
                 if ( _tableName == null )
                 {
                    // typeof(...).Name yields the class name, which matches the table name passed
                    // to TableDefinition in initTableDef; renaming the class would change this
                    // value but not the definition.
                    _tableName = typeof(doctypekeywordxml).Name;
                 }
                 return _tableName;
              }
        }

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Binds each backing field by ref to its typed column in the same order as the table
			// definition; a field added to the class also needs a line here, or the mapper will
			// not bind it.
			builder.SetMapAction( objectMapper =>
				{
					objectMapper.MapColumn(ref _xmlstylenum, Columns.XMLSTYLENUM);
					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
					objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
					objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
					objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
					objectMapper.MapColumn(ref _stylename, Columns.STYLENAME);
					objectMapper.MapColumn(ref _stylepath, Columns.STYLEPATH);
					objectMapper.MapColumn(ref _backupstylepath, Columns.BACKUPSTYLEPATH);
					objectMapper.MapColumn(ref _printstylepath, Columns.PRINTSTYLEPATH);
					objectMapper.MapColumn(ref _printbkstylepath, Columns.PRINTBKSTYLEPATH);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				} );
		}


		/// <summary>
		/// Assigns a primary key only when none is set. A new object with xmlstylenum 0 gets a
		/// value from GenerateLegacyKey for the given data source and LegacyKeys.DocTypeXMLStyle,
		/// while an object holding 42 keeps 42. Because the value goes through the property, the
		/// write is recorded by setFieldIfDifferent, and a second call does nothing once the
		/// generator has returned a nonzero key.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			if (xmlstylenum == 0)
			{
				this.xmlstylenum = KeyGenerator.GenerateLegacyKey (dataSourceName, LegacyKeys.DocTypeXMLStyle);
			}
		}

		/// <summary>
		/// Returns false, telling the base class this type does not take the non-standard key
		/// generation path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Does nothing beyond the base constructor; the field initializers above supply the
		/// starting values.
		/// </summary>
		public doctypekeywordxml ()
			: base()
		{
		}

		/// <summary>
		/// Builds the column list in the same order as the fields. Each Property names the private
		/// backing field, the integer columns carry no width, and the CHAR columns give their
		/// width: 250 for keyvaluechar, 60 for stylename and 255 for the four path columns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[] {
					new ColumnDefinition("xmlstylenum", DataType.INTEGER)
						{
							// xmlstylenum is the only primary column and the only one with a
							// nonzero MaxNumKey; every other column uses 0.
							Property="_xmlstylenum",
							IsPrimary=true,
							IsIdentity=false,
							MaxNumKey=109
						},
					new ColumnDefinition("itemtypenum", DataType.INTEGER)
						{
							Property="_itemtypenum",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("itrevnum", DataType.INTEGER)
						{
							Property="_itrevnum",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("institution", DataType.INTEGER)
						{
							Property="_institution",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("keytypenum", DataType.INTEGER)
						{
							Property="_keytypenum",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("keyvaluechar", DataType.CHAR, 250)
						{
							Property="_keyvaluechar",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("stylename", DataType.CHAR, 60)
						{
							Property="_stylename",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("stylepath", DataType.CHAR, 255)
						{
							Property="_stylepath",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("backupstylepath", DataType.CHAR, 255)
						{
							Property="_backupstylepath",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("printstylepath", DataType.CHAR, 255)
						{
							Property="_printstylepath",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("printbkstylepath", DataType.CHAR, 255)
						{
							Property="_printbkstylepath",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
					new ColumnDefinition("flags", DataType.INTEGER)
						{
							Property="_flags",
							IsPrimary=false,
							IsIdentity=false,
							MaxNumKey=0
						},
				};
			// The single index doctypekeywordxml1 picks its column by position, so columns[1] is
			// itemtypenum; reordering the array above would silently move the index to another
			// column.
			return new TableDefinition( "doctypekeywordxml",
				columns,
				new IndexDefinition[] {
					new IndexDefinition( "doctypekeywordxml1", new ColumnDefinition[] {
							columns[1],
						}, DbSpace.DRANEREL_DATA ), 
				},
				DbSpace.DRANEREL_DATA,
				typeof (doctypekeywordxml), "dranerel" );
		}

		#endregion

		/// <summary>
		/// Each typed column is created against _tableDef, so reading any of them first runs the
		/// outer type's static initialization, which builds the table definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn XMLSTYLENUM = DatabaseColumn.Create<IntegerColumn>( "xmlstylenum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>( "itrevnum", _tableDef );
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>( "institution", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>( "keyvaluechar", _tableDef );
			public static readonly CharColumn STYLENAME = DatabaseColumn.Create<CharColumn>( "stylename", _tableDef );
			public static readonly CharColumn STYLEPATH = DatabaseColumn.Create<CharColumn>( "stylepath", _tableDef );
			public static readonly CharColumn BACKUPSTYLEPATH = DatabaseColumn.Create<CharColumn>( "backupstylepath", _tableDef );
			public static readonly CharColumn PRINTSTYLEPATH = DatabaseColumn.Create<CharColumn>( "printstylepath", _tableDef );
			public static readonly CharColumn PRINTBKSTYLEPATH = DatabaseColumn.Create<CharColumn>( "printbkstylepath", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// All groups the twelve columns in table order for use wherever every column is needed
			/// at once.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]{XMLSTYLENUM,ITEMTYPENUM,ITREVNUM,INSTITUTION,KEYTYPENUM,KEYVALUECHAR,STYLENAME,STYLEPATH,BACKUPSTYLEPATH,PRINTSTYLEPATH,PRINTBKSTYLEPATH,FLAGS} );
		}

		/// <summary>
		/// These constants must equal the names given to ColumnDefinition and
		/// DatabaseColumn.Create, because the property setters report writes under these strings.
		/// </summary>
		public static class ColumnNames
		{
			public const string XMLSTYLENUM = "xmlstylenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITREVNUM = "itrevnum";
			public const string INSTITUTION = "institution";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYVALUECHAR = "keyvaluechar";
			public const string STYLENAME = "stylename";
			public const string STYLEPATH = "stylepath";
			public const string BACKUPSTYLEPATH = "backupstylepath";
			public const string PRINTSTYLEPATH = "printstylepath";
			public const string PRINTBKSTYLEPATH = "printbkstylepath";
			public const string FLAGS = "flags";
		}
	}
}
