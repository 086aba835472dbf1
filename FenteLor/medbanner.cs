using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///     This class encapsulates an onbase medbanner
	/// </summary>
	[Serializable]
	public sealed class medbanner : Meldanix.Data.DataObject
	{
		/// <summary>
		///     Member variable used to save value for medbannernum
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _medbannernum;

		/// <summary>
		///     Member variable used to save value for itemnum
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _itemnum;

		/// <summary>
		///     Member variable used to save value for banneridentifier
		/// </summary>
		/// <type>72CHAR</type>
		private string _banneridentifier = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		///     Member variable used to save value for bannerdescription
		/// </summary>
		/// <type>72CHAR</type>
		private string _bannerdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		///     Member variable used to save value for isdefault
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _isdefault;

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
        /// Access to _medbannernum
        /// </summary>
        public long medbannernum
		{
            get 
            { 
                return _medbannernum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _medbannernum, value, "medbannernum"); 
            }
		}
		
        /// <summary>
        /// Access to _itemnum
        /// </summary>
        public long itemnum
		{
            get 
            { 
                return _itemnum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); 
            }
		}
		/// <summary>
		/// Both string fields start at ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		public string banneridentifier
		{
            get 
            { 
                return _banneridentifier; 
            }

            set 
            { 
                setFieldIfDifferent<string>(ref _banneridentifier, value, "banneridentifier"); 
            }
		}
		public string bannerdescription
		{
            get 
            { 
                return _bannerdescription; 
            }

            set 
            { 
                setFieldIfDifferent<string>(ref _bannerdescription, value, "bannerdescription"); 
            }
		}
		
        /// <summary>
        /// Access to _isdefault
        /// </summary>
        public long isdefault
		{
            get 
            { 
                return _isdefault; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _isdefault, value, "isdefault"); 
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
                    _tableName = typeof(medbanner).Name;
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
                    objectMapper.MapColumn(ref _medbannernum, Columns.MEDBANNERNUM);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _banneridentifier, Columns.BANNERIDENTIFIER);
                    objectMapper.MapColumn(ref _bannerdescription, Columns.BANNERDESCRIPTION);
                    objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
                }
            );
        }


        /// <summary>
        /// Sets the next Unique Key or MaxNum Key
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A new banner receives a key from the MedBannerNum counter only when medbannernum is
			// still zero; an existing key is left unchanged.
			if (this._medbannernum == 0)
			{
				this.medbannernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedBannerNum);
			}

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
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];

            columns[0] = new Meldanix.Data.ColumnDefinition(
                "medbannernum",
                Meldanix.Data.DataType.Integer);
            columns[0].Property = "_medbannernum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This counter number must match the counter named in SetMaxnumKey.
            columns[0].MaxNumKey = 802;

            columns[1] = new Meldanix.Data.ColumnDefinition(
                "itemnum",
                Meldanix.Data.DataType.Integer);
            columns[1].Property = "_itemnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // banneridentifier holds at most 20 characters and bannerdescription holds at most
            // 100; nothing in this class checks input against those limits.
            columns[2] = new Meldanix.Data.ColumnDefinition(
                "banneridentifier",
                Meldanix.Data.DataType.Char,
                20);
            columns[2].Property = "_banneridentifier";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            columns[3] = new Meldanix.Data.ColumnDefinition(
                "bannerdescription",
                Meldanix.Data.DataType.Char,
                100);
            columns[3].Property = "_bannerdescription";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            // isdefault is stored as an integer column rather than as a boolean type.
            columns[4] = new Meldanix.Data.ColumnDefinition(
                "isdefault",
                Meldanix.Data.DataType.Integer);
            columns[4].Property = "_isdefault";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // Indexes
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition(
                "medbanner1",
                new Meldanix.Data.ColumnDefinition[] { columns[0] },
                Meldanix.Data.DbSpace.STANDARD);
            // The unique index on medbannernum enforces the primary key in the database as well as
            // in this definition.
            indexes[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition(
                "medbanner",
                columns,
                indexes,
                Meldanix.Data.DbSpace.STANDARD,
                typeof(medbanner),
                "dranerel");
        }

        /// <summary>
        /// Class used to encapsulate column objects for medbanner.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///     Column object that represents the medbannernum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MEDBANNERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medbannernum", _tableDef);

            /// <summary>
            ///     Column object that represents the itemnum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            ///     Column object that represents the banneridentifier column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn BANNERIDENTIFIER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("banneridentifier", _tableDef);

            /// <summary>
            ///     Column object that represents the bannerdescription column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn BANNERDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("bannerdescription", _tableDef);

            /// <summary>
            ///     Column object that represents the isdefault column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ISDEFAULT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isdefault", _tableDef);

            /// <summary>
            ///     Create all columns for this table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    Columns.MEDBANNERNUM,
                    Columns.ITEMNUM,
                    Columns.BANNERIDENTIFIER,
                    Columns.BANNERDESCRIPTION,
                    Columns.ISDEFAULT,
                }
            );
        }

        /// <summary>
        /// Class used to encapsulate column names for medbanner.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            ///     Name for the medbannernum column.
            /// </summary>
            public const string MEDBANNERNUM = "medbannernum";

            /// <summary>
            ///     Name for the itemnum column.
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            ///     Name for the banneridentifier column.
            /// </summary>
            public const string BANNERIDENTIFIER = "banneridentifier";

            /// <summary>
            ///     Name for the bannerdescription column.
            /// </summary>
            public const string BANNERDESCRIPTION = "bannerdescription";

            /// <summary>
            ///     Name for the isdefault column.
            /// </summary>
            public const string ISDEFAULT = "isdefault";
        }

		/// <summary>
        ///     This holds the table definition on the serverside.  This data is not
        ///     transferred to the client.
		/// </summary>
        [NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = medbanner.initTableDef();
    }
}
