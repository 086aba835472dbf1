using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record naming one privileged column for a user-defined item. It has no primary key, so no
    /// key is drawn for it.
    /// </summary>
    [Serializable()]
    public sealed class rcmtwprivilegedflds
    : DataObject
    {
        
        #region Child Classes

        /// <summary>
        /// Contains the column objects for rcmtwprivilegedflds.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Column for the "userdefinednum" field.
            /// </summary>
            public static readonly IntegerColumn USERDEFINEDNUM = DatabaseColumn.Create<IntegerColumn>("userdefinednum", _tableDef);
            /// <summary>
            /// Column for the "rcmcolumnname" field.
            /// </summary>
            public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>("rcmcolumnname", _tableDef);

            /// <summary>
            /// Collection of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERDEFINEDNUM, RCMCOLUMNNAME });
        }

        /// <summary>
        /// Contains the column names for rcmtwprivilegedflds.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the "userdefinednum" field.
            /// </summary>
            public const string USERDEFINEDNUM = "userdefinednum";
            /// <summary>
            /// Column name for the "rcmcolumnname" field.
            /// </summary>
            public const string RCMCOLUMNNAME = "rcmcolumnname";
        }
        #endregion


        private long _userdefinednum;
        /// <summary>
        /// Strings start at the shared default string rather than null.
        /// </summary>
        private string _rcmcolumnname = Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;
		
        /// <summary>
        /// Returns the Table Definition for this data object type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Get or set the userdefinednum field.
        /// </summary>
        public long userdefinednum
        {
            get { return _userdefinednum; }
            set { this.setFieldIfDifferent(ref _userdefinednum, value, "userdefinednum"); }
        }
        /// <summary>
        /// Get or set the rcmcolumnname field.
        /// </summary>
        public string rcmcolumnname
        {
            get { return _rcmcolumnname; }
            // Values longer than the 50-character width given in the table definition may not fit
            // the column.
            set { this.setFieldIfDifferent(ref _rcmcolumnname, value, "rcmcolumnname"); }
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
                    // The class name doubles as the table name, so the two must change together.
                    _tableName = typeof(rcmtwprivilegedflds).Name;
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
            // The order of the MapColumn calls follows the column array in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _userdefinednum, Columns.USERDEFINEDNUM);
                objectMapper.MapColumn(ref _rcmcolumnname, Columns.RCMCOLUMNNAME);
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

        /// <summary>
        /// Built once per type and shared. It must be ready before the Columns class reads it.
        /// </summary>
        [NonSerialized]	// prevents the static _tableDef from being cloned
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        //Initialize the table definition
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[2];
            columns[0] = new Meldanix.Data.ColumnDefinition("userdefinednum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_userdefinednum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The 50 here is the column's width in characters.
            columns[1] = new Meldanix.Data.ColumnDefinition("rcmcolumnname", Meldanix.Data.DataType.CHAR, 50);
            columns[1].Property = "_rcmcolumnname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // An empty index array and no primary column mean duplicate rows are not blocked at
            // the table level.
            return new Meldanix.Data.TableDefinition(TableName, columns, new Meldanix.Data.IndexDefinition[0], Meldanix.Data.DbSpace.TRANSIENT, typeof(rcmtwprivilegedflds), "dranerel");
        }

        #endregion
    }

} 
