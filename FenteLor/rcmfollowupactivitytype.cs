/*
 * Maps one row of rcmfollowupactivitytype, a numeric key with a name of up to 30 characters and a
 * description of up to 50, onto a Meldanix.Data object. initTableDef builds the static definition
 * once, shared by Columns and GetTableDefinition, and InitializeColumns binds the three backing
 * fields to their columns by reference. SetMaxnumKey gives a new row its rcmacttypenum from
 * KeyGenerator when the key is still 0, writing it through the property setter, and a unique index
 * covers that key.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// ONBASE_DB_DICTIONARY - rcmfollowupactivitytype
    /// </summary>
    [Serializable]
    public sealed class rcmfollowupactivitytype : DataObject
    {
        /// <summary>
        /// Created against _tableDef, so the first read of Columns triggers the outer static
        /// initializer and initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// RCMACTTYPENUM has the same name as the rcmacttypenum column that rcmfollowupactivity
            /// indexes.
            /// </summary>
            public static readonly IntegerColumn RCMACTTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMACTTYPENUM, _tableDef);
            public static readonly CharColumn RCMACTTYPENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMACTTYPENAME, _tableDef);
            public static readonly CharColumn RCMACTTYPEDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMACTTYPEDESC, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMACTTYPENUM, RCMACTTYPENAME, RCMACTTYPEDESC });
            
        }

        public static class ColumnNames
        {
            public const string RCMACTTYPENUM = "rcmacttypenum";
            public const string RCMACTTYPENAME = "rcmacttypename";
            public const string RCMACTTYPEDESC = "rcmacttypedesc";
            
        }


        /// <summary>
        /// The definition of the table in the database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Access the 'rcmacttypenum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmacttypenum
        {
            get
            {
                return _rcmacttypenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmacttypenum, value, "rcmacttypenum");
            }
        }
        /// <summary>
        /// Defaults to 0, which SetMaxnumKey treats as no key yet.
        /// </summary>
        private long _rcmacttypenum;

        /// <summary>
        /// Access the 'rcmacttypename' column value.
        /// </summary>
        /// <value>
        /// This property is a String.  Type.
        /// </value>
        public string rcmacttypename
        {
            get
            {
                return _rcmacttypename;
            }
            set
            {
                setFieldIfDifferent(ref _rcmacttypename, value, "rcmacttypename");
            }
        }
        /// <summary>
        /// Both text fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null;
        /// initTableDef sets their lengths at 30 and 50.
        /// </summary>
        private string _rcmacttypename = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Access the 'rcmacttypedesc' column value.
        /// </summary>
        /// <value>
        /// This property is a String.  Type.
        /// </value>
        public string rcmacttypedesc
        {
            get
            {
                return _rcmacttypedesc;
            }
            set
            {
                setFieldIfDifferent(ref _rcmacttypedesc, value, "rcmacttypedesc");
            }
        }
        private string _rcmacttypedesc = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Get the table name associated with this  Data Object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Set on first read from the type name, the same text used as the table name
                    // in initTableDef.
                    _tableName = typeof(rcmfollowupactivitytype).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields go to the mapper by reference, so loaded values bypass the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                            {
                                objectMapper.MapColumn(ref _rcmacttypenum, Columns.RCMACTTYPENUM);
                                objectMapper.MapColumn(ref _rcmacttypename, Columns.RCMACTTYPENAME);
                                objectMapper.MapColumn(ref _rcmacttypedesc, Columns.RCMACTTYPEDESC);
                            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a 0 key is replaced, so a nonzero key set by the caller or by the mapper
            // survives the call; the new key is assigned through the property, like an ordinary
            // change.
            if (rcmacttypenum == 0)
            {
                // The key name passed, LegacyKeys.RevenueCycleManagementActivityTypeNum, differs
                // from the one rcmfollowupactivity uses, so the two tables draw keys under
                // separate names.
                rcmacttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementActivityTypeNum);
            }
        }

        /// <summary>
        /// Always false, as in the other row classes in this namespace.
        /// </summary>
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
                new ColumnDefinition("rcmacttypenum", DataType.Integer)
                    {
                        // The key column is the only one with IsPrimary true and a nonzero
                        // MaxNumKey.
                        Property = "_rcmacttypenum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1122,
                    },
                new ColumnDefinition("rcmacttypename", DataType.Char, 30)
                    {
                        Property = "_rcmacttypename",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmacttypedesc", DataType.Char, 50)
                    {
                        Property = "_rcmacttypedesc",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
            };

            // A single unique index on columns[0], the key; the name and description columns are
            // not indexed.
            IndexDefinition[] indexes = {
                    new IndexDefinition("rcmfollowupactivitytype1",new ColumnDefinition[] { columns[0] }, DbSpace.Dranerel)
                    {        IsUnique = true,
                    },
            };

            // The table goes in the Dranerel space under the "dranerel" owner.
            return new TableDefinition("rcmfollowupactivitytype", columns, indexes, DbSpace.Dranerel, typeof(rcmfollowupactivitytype), "dranerel");
        }
    }
}
