using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///     This class encapsulates an onbase itemtypexihecommunity
	/// </summary>
	[Serializable]
	public sealed class itemtypexihecommunity : Meldanix.Data.DataObject
	{
		/// <summary>
		///     Member variable used to save value for itemtypenum
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _itemtypenum;

		/// <summary>
		///     Member variable used to save value for ihecommunitynum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _ihecommunitynum;

		/// <summary>
		///     Member variable used to save value for defaultcontenttype
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _defaultcontenttype;

		/// <summary>
		///     Member variable used to save value for externalcontenttype
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _externalcontenttype;

		/// <summary>
		///     Member variable used to save value for ihetriggertype
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _ihetriggertype;

		/// <summary>
		///     Member variable used to save value for flags
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _flags;

		/// <summary>
		///     Member variable used to store the table name
		/// </summary>
		private static string _tableName;

        /// <summary>
        /// Access the TableDefinition for the class
        /// </summary>
        /// <returns>Returns the TableDefinition for the class</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The definition is built once per type in a static initializer and shared by every
            // instance, so changes to it affect all rows of this table.
            return _tableDef;
        }


        /// <summary>
        /// Access to _itemtypenum
        /// </summary>
        public long itemtypenum
		{
            get 
            { 
                return _itemtypenum; 
            }

            set 
            { 
                // setFieldIfDifferent takes the column name as a string, so this literal must stay
                // equal to the mapped column name or change tracking will refer to the wrong
                // field.
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); 
            }
		}
		
        /// <summary>
        /// Access to _ihecommunitynum
        /// </summary>
        public long ihecommunitynum
		{
            get 
            { 
                return _ihecommunitynum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _ihecommunitynum, value, "ihecommunitynum"); 
            }
		}
		
        /// <summary>
        /// Access to _defaultcontenttype
        /// </summary>
        public long defaultcontenttype
		{
            get 
            { 
                return _defaultcontenttype; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _defaultcontenttype, value, "defaultcontenttype"); 
            }
		}
		
        /// <summary>
        /// Access to _externalcontenttype
        /// </summary>
        public long externalcontenttype
		{
            get 
            { 
                return _externalcontenttype; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _externalcontenttype, value, "externalcontenttype"); 
            }
		}
		
        /// <summary>
        /// Access to _ihetriggertype
        /// </summary>
        public long ihetriggertype
		{
            get 
            { 
                return _ihetriggertype; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _ihetriggertype, value, "ihetriggertype"); 
            }
		}
		
        /// <summary>
        /// Access to _flags
        /// </summary>
        public long flags
		{
            get 
            { 
                return _flags; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _flags, value, "flags"); 
            }
		}
		
        /// <summary>
        /// Access name of the class
        /// </summary>
        public static string TableName 
        {
            get
            {
                // The lazy fill has no lock; concurrent first calls may each assign it, but they
                // always assign the same string.
                if (_tableName == null)
                {
                    // The table name comes from the class name rather than from the definition, so
                    // renaming the class changes this value even though the definition still names
                    // "itemtypexihecommunity".
                    _tableName = typeof(itemtypexihecommunity).Name;
                }
                return _tableName;
            }
        }
          
        /// <summary>
        /// Initializes columns and maps property variables to database columns. Specifies the method to call when mapping the object, which maps each corresponding
        /// member variable, to the database column using the properties defined in the table class 
        /// </summary>
        /// <param name="builder">Columns are built into a collection from the aspects of the columns that are built from this DatabaseColumnBuilder</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action passes each field by reference, so the mapper reads and writes the
            // private fields directly and skips the property setters and their change tracking.
            builder.SetMapAction(
                (objectMapper) =>
                {
                    // Each field is paired with a column from the Columns class, and the name in
                    // that column must match a ColumnDefinition name in initTableDef.
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                    objectMapper.MapColumn(ref _defaultcontenttype, Columns.DEFAULTCONTENTTYPE);
                    objectMapper.MapColumn(ref _externalcontenttype, Columns.EXTERNALCONTENTTYPE);
                    objectMapper.MapColumn(ref _ihetriggertype, Columns.IHETRIGGERTYPE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }


        /// <summary>
        /// Sets the next Unique Key or MaxNum Key
        /// </summary>
        /// <remarks>
        /// Default behavior for 6.0 tables
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }
        /// <summary>
        /// Indicates whether this table supports Non-Standard Key Generation
        /// </summary>
        /// <type>60BOOL</type>
        public override bool UseNonStandardKeyGeneration
        {
            // Returning false keeps key assignment on the standard path, which for this table
            // assigns no key, so callers must set both key columns themselves.
            get { return false; }
        }

        /// <summary>
        ///     Function to initialize the TableDefinition for the class
        /// </summary>
        /// <returns>Returns the TableDefinition for the class</returns>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[6];

            columns[0] = new Meldanix.Data.ColumnDefinition(
                "itemtypenum",
                Meldanix.Data.DataType.Integer);
            columns[0].Property = "_itemtypenum";
            // This table has a composite primary key made of itemtypenum and ihecommunitynum, so a
            // row is identified only by the pair, and the same document type may appear once per
            // community.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A MaxNumKey of zero on every column means no legacy key counter is tied to this
            // table, which is why SetMaxnumKey is empty here.
            columns[0].MaxNumKey = 0;

            columns[1] = new Meldanix.Data.ColumnDefinition(
                "ihecommunitynum",
                Meldanix.Data.DataType.Integer);
            columns[1].Property = "_ihecommunitynum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new Meldanix.Data.ColumnDefinition(
                "defaultcontenttype",
                Meldanix.Data.DataType.Integer);
            columns[2].Property = "_defaultcontenttype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            columns[3] = new Meldanix.Data.ColumnDefinition(
                "externalcontenttype",
                Meldanix.Data.DataType.Integer);
            columns[3].Property = "_externalcontenttype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            columns[4] = new Meldanix.Data.ColumnDefinition(
                "ihetriggertype",
                Meldanix.Data.DataType.Integer);
            columns[4].Property = "_ihetriggertype";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            columns[5] = new Meldanix.Data.ColumnDefinition(
                "flags",
                Meldanix.Data.DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            // Indexes
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The index lists ihecommunitynum before itemtypenum, the reverse of the column order,
            // so lookups by community alone can use it.
            indexes[0] = new Meldanix.Data.IndexDefinition(
                "itemtypexihecommunity1",
                new Meldanix.Data.ColumnDefinition[] { columns[1], columns[0] },
                Meldanix.Data.DbSpace.STANDARD);

            // The last argument gives the owning schema of the table, and the type argument links
            // the definition back to this class for mapping.
            return new Meldanix.Data.TableDefinition(
                "itemtypexihecommunity",
                columns,
                indexes,
                Meldanix.Data.DbSpace.STANDARD,
                typeof(itemtypexihecommunity),
                "dranerel");
        }

        /// <summary>
        /// Class used to encapsulate column objects for itemtypexihecommunity.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///     Column object that represents the itemtypenum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            ///     Column object that represents the ihecommunitynum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn IHECOMMUNITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ihecommunitynum", _tableDef);

            /// <summary>
            ///     Column object that represents the defaultcontenttype column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DEFAULTCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defaultcontenttype", _tableDef);

            /// <summary>
            ///     Column object that represents the externalcontenttype column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EXTERNALCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("externalcontenttype", _tableDef);

            /// <summary>
            ///     Column object that represents the ihetriggertype column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn IHETRIGGERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ihetriggertype", _tableDef);

            /// <summary>
            ///     Column object that represents the flags column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            ///     Create all columns for this table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    Columns.ITEMTYPENUM,
                    Columns.IHECOMMUNITYNUM,
                    Columns.DEFAULTCONTENTTYPE,
                    Columns.EXTERNALCONTENTTYPE,
                    Columns.IHETRIGGERTYPE,
                    Columns.FLAGS,
                }
            );
        }

        /// <summary>
        /// Class used to encapsulate column names for itemtypexihecommunity.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            ///     Name for the itemtypenum column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

            /// <summary>
            ///     Name for the ihecommunitynum column.
            /// </summary>
            public const string IHECOMMUNITYNUM = "ihecommunitynum";

            /// <summary>
            ///     Name for the defaultcontenttype column.
            /// </summary>
            public const string DEFAULTCONTENTTYPE = "defaultcontenttype";

            /// <summary>
            ///     Name for the externalcontenttype column.
            /// </summary>
            public const string EXTERNALCONTENTTYPE = "externalcontenttype";

            /// <summary>
            ///     Name for the ihetriggertype column.
            /// </summary>
            public const string IHETRIGGERTYPE = "ihetriggertype";

            /// <summary>
            ///     Name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";
        }

		/// <summary>
        ///     This holds the table definition on the serverside.  This data is not
        ///     transferred to the client.
		/// </summary>
        [NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = itemtypexihecommunity.initTableDef();
    }
}
