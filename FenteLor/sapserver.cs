/*
 * Maps rows of the sapserver table, each a numbered server entry with an alias, an address and an
 * integer flags value. The static definition from initTableDef supplies the Columns descriptors
 * and GetTableDefinition, and declares sapservernum as the primary key with a unique index over
 * it. Before an insert that skips the usual key raising, SetMaxnumKey fills a zero sapservernum
 * from KeyGenerator, so a new object needs no number of its own. Setters route through
 * setFieldIfDifferent, while InitializeColumns binds the backing fields by reference.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class sapserver : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn SAPSERVERNUM =
                DatabaseColumn.Create<IntegerColumn>("sapservernum", _tableDef);
            public static readonly CharColumn ALIASNAME =
                DatabaseColumn.Create<CharColumn>("aliasname", _tableDef);
            public static readonly CharColumn SAPSERVERADDRESS =
                DatabaseColumn.Create<CharColumn>("sapserveraddress", _tableDef);
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four descriptors in schema order; a new column must be added here too.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(new DatabaseColumn[] { SAPSERVERNUM, ALIASNAME, SAPSERVERADDRESS, FLAGS });
        }

        public static class ColumnNames
        {
            public const string SAPSERVERNUM = "sapservernum";
            public const string ALIASNAME = "aliasname";
            public const string SAPSERVERADDRESS = "sapserveraddress";
            public const string FLAGS = "flags";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _sapservernum;
        public long sapservernum
        {
            get
            {
                return _sapservernum;
            }
            set
            {
                setFieldIfDifferent(ref _sapservernum, value, "sapservernum");
            }
        }

        /// <summary>
        /// Both text fields start at the shared default string; their stored widths are 100 and 255
        /// characters, as declared in initTableDef.
        /// </summary>
        private string _aliasname = Common.Default.ONBASE_DEFAULT_STRING;
        public string aliasname
        {
            get
            {
                return _aliasname;
            }
            set
            {
                setFieldIfDifferent(ref _aliasname, value, "aliasname");
            }
        }

        private string _sapserveraddress = Common.Default.ONBASE_DEFAULT_STRING;
        public string sapserveraddress
        {
            get
            {
                return _sapserveraddress;
            }
            set
            {
                setFieldIfDifferent(ref _sapserveraddress, value, "sapserveraddress");
            }
        }

        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public sapserver()
        {
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Derived once from the type name, yielding "sapserver", the same name
                // initTableDef gives the table; renaming the class would break the match.
                if (_tableName == null)
                {
                    _tableName = typeof(sapserver).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so loaded values land directly in the backing fields
            // without going through setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _sapservernum, Columns.SAPSERVERNUM);
                objectMapper.MapColumn(ref _aliasname, Columns.ALIASNAME);
                objectMapper.MapColumn(ref _sapserveraddress, Columns.SAPSERVERADDRESS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Method for setting the max num key on inserting via LINQ where MaxNumKeyRaiser isn't called
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the unset value of a new object, so only then is a number drawn: a fresh
            // sapserver gets a generated number, while one already set to 7 keeps 7. The
            // assignment goes through the property setter, not the field.
            if (sapservernum == 0)
            {
                sapservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SAPServerNum);
            }
        }

        /// <summary>
        /// False keeps key creation on the standard path, with SetMaxnumKey covering inserts that
        /// skip it.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// This method must be implemented by each table class to create the table definition based on the reflective data.
        /// </summary>
        /// <returns>The TableDefinition constructed in this method.</returns>
        internal static TableDefinition initTableDef()
        {
            // Columns are held in a local array so the index below can refer to an entry by
            // position.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition
                (
                    "sapservernum", DataType.Integer
                )
                {
                    // Only this column is primary, and only it has a nonzero MaxNumKey.
                    Property = "_sapservernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 166
                },
                new ColumnDefinition
                (
                    "aliasname", DataType.Char, 100
                )
                {
                    Property = "_aliasname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition
                (
                    "sapserveraddress", DataType.Char, 255
                )
                {
                    Property = "_sapserveraddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition
                (
                    "flags", DataType.Integer
                )
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index sapserver1 covers columns[0], the sapservernum entry, so reordering the
            // array would move the index to another column. Both the index and the table use the
            // ApplicationIndex space.
            return new TableDefinition
            (
                "sapserver",
                columns,
                new IndexDefinition[]
                {
                    new IndexDefinition
                    (
                        "sapserver1",
                        new ColumnDefinition[]
                        {
                            columns[0]
                        },
                        Meldanix.Data.DbSpace.ApplicationIndex
                    )
                    {
                        // Unique, so no two rows can share a server number, in addition to the
                        // primary key constraint.
                        IsUnique=true
                    }
                },
                Meldanix.Data.DbSpace.ApplicationIndex, typeof(sapserver), "dranerel"
            );
        }
    }
}
