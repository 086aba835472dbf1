using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record holding a privilege value for a user group. There is no primary key, index or key
    /// generation.
    /// </summary>
    [Serializable()]
    public sealed class rcmusergroup
    : DataObject
    {
        
        #region Child Classes

        /// <summary>
        /// Contains the column objects for rcmusergroup.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Column for the "usergroupnum" field.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            /// <summary>
            /// Column for the "userprivilege0" field.
            /// </summary>
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);

            /// <summary>
            /// Collection of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, USERPRIVILEGE0 });
        }

        /// <summary>
        /// Contains the column names for rcmusergroup.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the "usergroupnum" field.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            /// <summary>
            /// Column name for the "userprivilege0" field.
            /// </summary>
            public const string USERPRIVILEGE0 = "userprivilege0";
        }
        #endregion


        private long _usergroupnum;
        /// <summary>
        /// The 0 in the name is part of the column name as it is stored, so keep it when referring
        /// to the column.
        /// </summary>
        private long _userprivilege0;

        private static string _tableName;
		
        /// <summary>
        /// Returns the Table Definition for this data object type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Get or set the usergroupnum field.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            // setFieldIfDifferent matches fields by name, so this string must stay equal to the
            // property name.
            set { this.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }
        /// <summary>
        /// Get or set the userprivilege0 field.
        /// </summary>
        public long userprivilege0
        {
            get { return _userprivilege0; }
            set { this.setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0"); }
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
                    // The table name is the class name at run time, and it is cached after the
                    // first read.
                    _tableName = typeof(rcmusergroup).Name;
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
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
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
        /// Shared static definition, built before the static column objects in Columns read it.
        /// </summary>
        [NonSerialized]	// prevents the static _tableDef from being cloned
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        //Initialize the table definition
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[2];
            columns[0] = new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_usergroupnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("userprivilege0", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_userprivilege0";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // With no index, nothing stops two rows for the same user group.
            return new Meldanix.Data.TableDefinition(TableName, columns, new Meldanix.Data.IndexDefinition[0], Meldanix.Data.DbSpace.TRANSIENT, typeof(rcmusergroup), "dranerel");
        }

        #endregion
    }

} 
