/*
 * Maps the usergxdoctrackpriv table onto an object. The table has two integer columns,
 * usergroupnum and userprivilege0, with no key and no indexes. The schema is built once into the
 * static _tableDef, and Columns creates its two column objects from it. InitializeColumns binds
 * both private fields to those objects. Setters pass changes through the base class. SetMaxnumKey
 * assigns nothing.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [ Serializable ]
    public sealed class usergxdoctrackpriv : DataObject
    {
        #region Column Name class
        public static class ColumnNames
        {
            public const string USERGROUPNUM = @"usergroupnum";
            public const string USERPRIVILEGE0 = @"userprivilege0";
        }
        #endregion // Column Name Class

        #region Columns class
        /// <summary>
        /// Provides easy access to the column metadata for this object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Creating this object reads _tableDef, which runs the outer class's static
            /// initializer first. The name must match the one in initTableDef.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(@"usergroupnum", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>(@"userprivilege0", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                USERGROUPNUM,
                USERPRIVILEGE0
            });
        }
        #endregion // Columns class

        #region table definition
        [ NonSerialized ]
        static private TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Two numeric columns, no primary key, in the primary space, owned by "dranerel".
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("usergroupnum", DataType.Integer)
                {
                    // Neither column is primary, and both have MaxNumKey 0, so the object has no
                    // generated key.
                    Property = "_usergroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("userprivilege0", DataType.Integer)
                {
                    Property = "_userprivilege0",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The index array is empty, so the schema defines no lookup or uniqueness on either
            // column.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            };
            // The table name matches the class name, which TableName returns.
            return new TableDefinition(@"usergxdoctrackpriv", columns, indexes, DbSpace.Primary, typeof(usergxdoctrackpriv), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // table definition

        #region construction
        public usergxdoctrackpriv() {}
        #endregion // construction

        #region properties

        long _usergroupnum;
        public long usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                // Changes go through the base class together with the property name.
                // userprivilege0 works the same way.
                base.setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum));
            }
        }

        long _userprivilege0;
        public long userprivilege0
        {
            get
            {
                return _userprivilege0;
            }
            set
            {
                base.setFieldIfDifferent(ref _userprivilege0, value, nameof(userprivilege0));
            }
        }

        #endregion // properties

        #region other functionality
        static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed once from the class name and then returned from the cache.
                    _tableName = typeof(usergxdoctrackpriv).Name;
                }

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both fields by reference in the same order as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
            });
        }

        /// <summary>
        /// Sets key(s) of object to what they would be if new object was maxnum'ed
        /// LegacyKeys uses the KeyGenerator service under the hood as well, but needs to stay for backwards compatibility
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
    }
}
