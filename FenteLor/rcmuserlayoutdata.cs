using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record holding one piece of a stored data block. obblobnum groups the rows and seqnum orders
    /// them within a group.
    /// </summary>
    [Serializable()]
    public sealed class rcmuserlayoutdata
    : DataObject
    {
        
        #region Child Classes

        /// <summary>
        /// Contains the column objects for rcmuserlayoutdata.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Column for the "obblobnum" field.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Column for the "seqnum" field.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Column for the "obblobdata" field.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            /// <summary>
            /// Collection of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        /// <summary>
        /// Contains the column names for rcmuserlayoutdata.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the "obblobnum" field.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// Column name for the "seqnum" field.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Column name for the "obblobdata" field.
            /// </summary>
            public const string OBBLOBDATA = "obblobdata";
        }
        #endregion


        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// The data column is a VARCHAR of up to 64000 characters. Longer content needs more than
        /// one row, ordered by seqnum.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;
		
        /// <summary>
        /// Returns the Table Definition for this data object type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Get or set the obblobnum field.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }
        /// <summary>
        /// Get or set the seqnum field.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { this.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        /// <summary>
        /// Get or set the obblobdata field.
        /// </summary>
        public string obblobdata
        {
            get { return _obblobdata; }
            set { this.setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }

        /// <summary>
        /// Returns the table name for this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(rcmuserlayoutdata).Name;
                }
                return _tableName;
            }
        }
		
        /// <summary>
        /// Populates the builder with the columns for this data object type.
        /// </summary>
        /// <param name="builder">The database column builder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                // The data field is mapped last, matching its place in the column array.
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
		}

        /// <summary>
        /// Initializes the native DataType UpperMaxNum key.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Indicates whether this type uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #region InitTableDef

        [NonSerialized]	// prevents the static _tableDef from being cloned
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        //Initialize the table definition
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[3];
            columns[0] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_obblobnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_seqnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The 64000 is the column's maximum length in characters.
            columns[2] = new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.VARCHAR, 64000);
            columns[2].Property = "_obblobdata";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // This index is not unique because several pieces share one obblobnum. It does not
            // cover seqnum.
            indexes[0] = new Meldanix.Data.IndexDefinition("rcmuserlayoutdata1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.TRANSIENT);

            return new Meldanix.Data.TableDefinition(TableName, columns, indexes, Meldanix.Data.DbSpace.TRANSIENT, typeof(rcmuserlayoutdata), "dranerel");
        }

        #endregion
    }

} 
