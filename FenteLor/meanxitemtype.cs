using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///     This class encapsulates an onbase meanxitemtype
	/// </summary>
	[Serializable]
	public sealed class meanxitemtype : Meldanix.Data.DataObject
	{
		/// <summary>
		///     Member variable used to save value for meanstatementnum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _meanstatementnum;

		/// <summary>
		///     Member variable used to save value for itemtypenum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _itemtypenum;

		/// <summary>
		///     Member variable used to save value for seqnum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _seqnum;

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
            return _tableDef;
        }


        /// <summary>
        /// Access to _meanstatementnum
        /// </summary>
        public long meanstatementnum
		{
            get 
            { 
                return _meanstatementnum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _meanstatementnum, value, "meanstatementnum"); 
            }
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
                setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); 
            }
		}
		
        /// <summary>
        /// Access to _seqnum
        /// </summary>
        public long seqnum
		{
            get 
            { 
                return _seqnum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); 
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
                if (_tableName == null)
                {
                    _tableName = typeof(meanxitemtype).Name;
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
            builder.SetMapAction(
                (objectMapper) =>
                {
                    objectMapper.MapColumn(ref _meanstatementnum, Columns.MEANSTATEMENTNUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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
            get { return false; }
        }

        /// <summary>
        ///     Function to initialize the TableDefinition for the class
        /// </summary>
        /// <returns>Returns the TableDefinition for the class</returns>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Columns
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[4];

            columns[0] = new Meldanix.Data.ColumnDefinition(
                "meanstatementnum",
                Meldanix.Data.DataType.Integer);
            columns[0].Property = "_meanstatementnum";
            // No column in this table is marked primary, so rows have no single key, and duplicate
            // rows are not rejected by this definition.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;

            columns[1] = new Meldanix.Data.ColumnDefinition(
                "itemtypenum",
                Meldanix.Data.DataType.Integer);
            columns[1].Property = "_itemtypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new Meldanix.Data.ColumnDefinition(
                "seqnum",
                Meldanix.Data.DataType.Integer);
            columns[2].Property = "_seqnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            columns[3] = new Meldanix.Data.ColumnDefinition(
                "flags",
                Meldanix.Data.DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            // Indexes
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            // The first index covers itemtypenum followed by seqnum, which supports reading the
            // statements for one document type in sequence order; it is not unique, so duplicate
            // sequence numbers are allowed.
            indexes[0] = new Meldanix.Data.IndexDefinition(
                "meanxitemtype1",
                new Meldanix.Data.ColumnDefinition[] { columns[1], columns[2] },
                Meldanix.Data.DbSpace.KEYWORD);
            // The second index covers meanstatementnum on its own, for finding every document type
            // that uses a given statement.
            indexes[1] = new Meldanix.Data.IndexDefinition(
                "meanxitemtype2",
                new Meldanix.Data.ColumnDefinition[] { columns[0] },
                Meldanix.Data.DbSpace.KEYWORD);

            // This table and both of its indexes are placed in the KEYWORD space rather than
            // STANDARD, so the three DbSpace values should be changed together.
            return new Meldanix.Data.TableDefinition(
                "meanxitemtype",
                columns,
                indexes,
                Meldanix.Data.DbSpace.KEYWORD,
                typeof(meanxitemtype),
                "dranerel");
        }

        /// <summary>
        /// Class used to encapsulate column objects for meanxitemtype.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///     Column object that represents the meanstatementnum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MEANSTATEMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("meanstatementnum", _tableDef);

            /// <summary>
            ///     Column object that represents the itemtypenum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            ///     Column object that represents the seqnum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);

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
                    Columns.MEANSTATEMENTNUM,
                    Columns.ITEMTYPENUM,
                    Columns.SEQNUM,
                    Columns.FLAGS,
                }
            );
        }

        /// <summary>
        /// Class used to encapsulate column names for meanxitemtype.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            ///     Name for the meanstatementnum column.
            /// </summary>
            public const string MEANSTATEMENTNUM = "meanstatementnum";

            /// <summary>
            ///     Name for the itemtypenum column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

            /// <summary>
            ///     Name for the seqnum column.
            /// </summary>
            public const string SEQNUM = "seqnum";

            /// <summary>
            ///     Name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";
        }

		/// <summary>
        ///     This holds the table definition on the serverside.  This data is not
        ///     transferred to the client.
		/// </summary>
        [NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = meanxitemtype.initTableDef();
    }
}
