/*
 * Maps one row of the rcmfacilityxusergroup table, a pair of an rcmfacilitynum and a usergroupnum,
 * onto an object the Meldanix.Data layer can load and save. initTableDef builds one static table
 * definition when the class is first touched. The Columns fields and GetTableDefinition both hand
 * out that same instance. InitializeColumns registers a map action that binds each backing field
 * by reference to its column, while the public setters route changes through setFieldIfDifferent.
 * No column is marked primary or given a MaxNumKey, and SetMaxnumKey has an empty body.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// ONBASE_DB_DICTIONARY - rcmfacilityxusergroup
    /// </summary>
    [Serializable]
    public sealed class rcmfacilityxusergroup : DataObject
    {
        /// <summary>
        /// Each column object is created against _tableDef, so touching Columns first runs the
        /// outer class's static field initializer, and with it initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFACILITYNUM, _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            /// <summary>
            /// All lists the two columns in the same order as initTableDef and the map action:
            /// facility number, then user group number.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMFACILITYNUM, USERGROUPNUM });
            
        }

        public static class ColumnNames
        {
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string USERGROUPNUM = "usergroupnum";
            
        }


        /// <summary>
        /// The definition of the table in the database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Access the 'rcmfacilitynum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmfacilitynum
        {
            get
            {
                return _rcmfacilitynum;
            }
            set
            {
                // Changes go through the base helper with the property name as a string instead of
                // writing the field directly; the field holds 0 until it is set or mapped.
                setFieldIfDifferent(ref _rcmfacilitynum, value, "rcmfacilitynum");
            }
        }
        private long _rcmfacilitynum;

        /// <summary>
        /// Access the 'usergroupnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }
        private long _usergroupnum;

        /// <summary>
        /// Get the table name associated with this  Data Object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Set on first read from the type name, which is the same text,
                // rcmfacilityxusergroup, that initTableDef uses as the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmfacilityxusergroup).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and hands the mapper each field by reference, so
            // mapped values land in the fields without passing through the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                            {
                                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                            });
        }

        /// <summary>
        /// With no primary column and every MaxNumKey at 0, there is no key for this table to
        /// generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = {
                new ColumnDefinition("rcmfacilitynum", DataType.Integer)
                    {
                        Property = "_rcmfacilitynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("usergroupnum", DataType.Integer)
                    {
                        Property = "_usergroupnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    }
            };

            // The pair is indexed in both orders, so a lookup led by either facility number or
            // user group number has an index whose first column matches; neither index sets
            // IsUnique.
            IndexDefinition[] indexes = {
                    new IndexDefinition("rcmfacilityxusergroup1",new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Dranerel)
                    {
                        
                    },
                    new IndexDefinition("rcmfacilityxusergroup2",new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.Dranerel)
                    {
                        
                    },
            };

            return new TableDefinition("rcmfacilityxusergroup", columns, indexes, DbSpace.Dranerel, typeof(rcmfacilityxusergroup), "dranerel");
        }
    }
}
