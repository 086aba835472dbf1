using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///     This class encapsulates an onbase meaningstatement
	/// </summary>
	[Serializable]
	public sealed class meaningstatement : Meldanix.Data.DataObject
	{
		/// <summary>
		///     Member variable used to save value for meanstatementnum
		/// </summary>
		/// <type>72SIGNEDLONG</type>
		private long _meanstatementnum;

		/// <summary>
		///     Member variable used to save value for meanstatementtext
		/// </summary>
		/// <type>72CHAR</type>
		private string _meanstatementtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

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
		/// The string properties start at ONBASE_DEFAULT_STRING rather than null, so a new row has
		/// a defined value in this column even if it is never set.
		/// </summary>
		public string meanstatementtext
		{
            get 
            { 
                return _meanstatementtext; 
            }

            set 
            { 
                setFieldIfDifferent<string>(ref _meanstatementtext, value, "meanstatementtext"); 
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
                    _tableName = typeof(meaningstatement).Name;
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
                    objectMapper.MapColumn(ref _meanstatementtext, Columns.MEANSTATEMENTTEXT);
                }
            );
        }


        /// <summary>
        /// Sets the next Unique Key or MaxNum Key
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			if (this._meanstatementnum == 0)
			{
				// A new statement gets its number from the MeanStatementNum legacy counter only
				// when none is set yet.
				this.meanstatementnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MeanStatementNum);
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
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[2];

            columns[0] = new Meldanix.Data.ColumnDefinition(
                "meanstatementnum",
                Meldanix.Data.DataType.Integer);
            columns[0].Property = "_meanstatementnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The column names the legacy counter that supplies meanstatementnum, matching the
            // counter used in SetMaxnumKey.
            columns[0].MaxNumKey = 576;

            // The text column holds up to 255 characters; longer values are not trimmed by this
            // class.
            columns[1] = new Meldanix.Data.ColumnDefinition(
                "meanstatementtext",
                Meldanix.Data.DataType.Char,
                255);
            columns[1].Property = "_meanstatementtext";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // Indexes
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition(
                "meaningstatement1",
                new Meldanix.Data.ColumnDefinition[] { columns[0] },
                Meldanix.Data.DbSpace.STANDARD);
            // The unique index on the key column alone means that the database itself rejects a
            // duplicate meanstatementnum.
            indexes[0].IsUnique = true;

            return new Meldanix.Data.TableDefinition(
                "meaningstatement",
                columns,
                indexes,
                Meldanix.Data.DbSpace.STANDARD,
                typeof(meaningstatement),
                "dranerel");
        }

        /// <summary>
        /// Class used to encapsulate column objects for meaningstatement.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            ///     Column object that represents the meanstatementnum column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MEANSTATEMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("meanstatementnum", _tableDef);

            /// <summary>
            ///     Column object that represents the meanstatementtext column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn MEANSTATEMENTTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("meanstatementtext", _tableDef);

            /// <summary>
            ///     Create all columns for this table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[]
                {
                    Columns.MEANSTATEMENTNUM,
                    Columns.MEANSTATEMENTTEXT,
                }
            );
        }

        /// <summary>
        /// Class used to encapsulate column names for meaningstatement.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            ///     Name for the meanstatementnum column.
            /// </summary>
            public const string MEANSTATEMENTNUM = "meanstatementnum";

            /// <summary>
            ///     Name for the meanstatementtext column.
            /// </summary>
            public const string MEANSTATEMENTTEXT = "meanstatementtext";
        }

		/// <summary>
        ///     This holds the table definition on the serverside.  This data is not
        ///     transferred to the client.
		/// </summary>
        [NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = meaningstatement.initTableDef();
    }
}
