using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///     This class encapsulates an onbase loosedocitrules
	/// </summary>
	[Serializable]
	public sealed class loosedocitrules : Meldanix.Data.DataObject
	{
		/// <summary>
		///     Member variable used to save value for loosedocitrulenum
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _loosedocitrulenum;

		/// <summary>
		///     Member variable used to save value for facilitynum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _facilitynum;

		/// <summary>
		///     Member variable used to save value for itemtypenum
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _itemtypenum;

		/// <summary>
		///     Member variable used to save value for flags
		/// </summary>
		/// <type>72UNSIGNEDLONG</type>
		private long _flags;

		/// <summary>
		///     Member variable used to save value for rmprocesstype
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _rmprocesstype;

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
        /// Access to _loosedocitrulenum
        /// </summary>
        public long loosedocitrulenum
		{
            get 
            { 
                return _loosedocitrulenum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _loosedocitrulenum, value, "loosedocitrulenum"); 
            }
		}
		
        /// <summary>
        /// Access to _facilitynum
        /// </summary>
        public long facilitynum
		{
            get 
            { 
                return _facilitynum; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum"); 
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
        /// Access to _rmprocesstype
        /// </summary>
        public long rmprocesstype
		{
            get 
            { 
                return _rmprocesstype; 
            }

            set 
            { 
                setFieldIfDifferent<long>(ref _rmprocesstype, value, "rmprocesstype"); 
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
                    _tableName = typeof(loosedocitrules).Name;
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
                    objectMapper.MapColumn(ref _loosedocitrulenum, Columns.LOOSEDOCITRULENUM);
                    objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _rmprocesstype, Columns.RMPROCESSTYPE);
                }
            );
        }


        /// <summary>
        /// Sets the next Unique Key or MaxNum Key
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Zero is treated as "no key yet", so a key is only generated for new rows; a row that
			// already has a key keeps it, and a row whose key really is zero would be given a new
			// one.
			if (this._loosedocitrulenum == 0)
			{
				// The generated key comes from the legacy counter for the given data source, so
				// the same dataSourceName must be used that the row will later be saved to.
				// The key is assigned through the property rather than the field so that the
				// change is recorded by setFieldIfDifferent and the new key is saved.
				this.loosedocitrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LooseDocITRuleNum);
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
                "loosedocitrulenum",
                Meldanix.Data.DataType.Integer);
            columns[0].Property = "_loosedocitrulenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This counter number must match the counter used in SetMaxnumKey, since both describe
            // where loosedocitrulenum values come from.
            columns[0].MaxNumKey = 241;

            columns[1] = new Meldanix.Data.ColumnDefinition(
                "facilitynum",
                Meldanix.Data.DataType.Integer);
            columns[1].Property = "_facilitynum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new Meldanix.Data.ColumnDefinition(
                "itemtypenum",
                Meldanix.Data.DataType.Integer);
            columns[2].Property = "_itemtypenum";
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

            columns[4] = new Meldanix.Data.ColumnDefinition(
                "rmprocesstype",
                Meldanix.Data.DataType.Integer);
            columns[4].Property = "_rmprocesstype";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // No indexes are defined, so apart from the primary key no column here is indexed by
            // this definition.
            return new Meldanix.Data.TableDefinition(
                "loosedocitrules",
                columns,
                new Meldanix.Data.IndexDefinition[0],
                Meldanix.Data.DbSpace.STANDARD,
                typeof(loosedocitrules),
                "dranerel");
        }

        /// <summary>
        /// Class used to encapsulate column objects for loosedocitrules.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///     Column object that represents the loosedocitrulenum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LOOSEDOCITRULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("loosedocitrulenum", _tableDef);

            /// <summary>
            ///     Column object that represents the facilitynum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("facilitynum", _tableDef);

            /// <summary>
            ///     Column object that represents the itemtypenum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            ///     Column object that represents the flags column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            ///     Column object that represents the rmprocesstype column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RMPROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmprocesstype", _tableDef);

            /// <summary>
            ///     Create all columns for this table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    Columns.LOOSEDOCITRULENUM,
                    Columns.FACILITYNUM,
                    Columns.ITEMTYPENUM,
                    Columns.FLAGS,
                    Columns.RMPROCESSTYPE,
                }
            );
        }

        /// <summary>
        /// Class used to encapsulate column names for loosedocitrules.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            ///     Name for the loosedocitrulenum column.
            /// </summary>
            public const string LOOSEDOCITRULENUM = "loosedocitrulenum";

            /// <summary>
            ///     Name for the facilitynum column.
            /// </summary>
            public const string FACILITYNUM = "facilitynum";

            /// <summary>
            ///     Name for the itemtypenum column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

            /// <summary>
            ///     Name for the flags column.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            ///     Name for the rmprocesstype column.
            /// </summary>
            public const string RMPROCESSTYPE = "rmprocesstype";
        }

		/// <summary>
        ///     This holds the table definition on the serverside.  This data is not
        ///     transferred to the client.
		/// </summary>
        [NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = loosedocitrules.initTableDef();
    }
}
