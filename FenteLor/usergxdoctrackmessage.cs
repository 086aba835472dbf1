/*
 * Maps the usergxdoctrackmessage table onto an object. Each row holds three integers:
 * usergroupnum, doctracmessagenum and flags. No column is primary and none has a nonzero
 * MaxNumKey, so SetMaxnumKey has nothing to assign. The schema is built once into the static
 * _tableDef and read by Columns and GetTableDefinition. InitializeColumns binds each field by
 * reference to its column object. doctracmessagenum carries the same column name as the key of
 * doctracmessages.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [ Serializable ]
    public sealed class usergxdoctrackmessage : DataObject
    {
        #region Column Name class
        public static class ColumnNames
        {
            public const string USERGROUPNUM = @"usergroupnum";
            public const string DOCTRACMESSAGENUM = @"doctracmessagenum";
            public const string FLAGS = @"flags";
        }
        #endregion // Column Name Class

        #region Columns class
        /// <summary>
        /// Provides easy access to the column metadata for this object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is built from the shared _tableDef. Its name string must match
            /// the name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(@"usergroupnum", _tableDef);
            public static readonly IntegerColumn DOCTRACMESSAGENUM = DatabaseColumn.Create<IntegerColumn>(@"doctracmessagenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                USERGROUPNUM,
                DOCTRACMESSAGENUM,
                FLAGS
            });
        }
        #endregion // Columns class

        #region table definition
        [ NonSerialized ]
        static private TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("usergroupnum", DataType.Integer)
                {
                    // Every column has IsPrimary false and MaxNumKey 0, so the object has no
                    // generated key.
                    Property = "_usergroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("doctracmessagenum", DataType.Integer)
                {
                    Property = "_doctracmessagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // There are two separate indexes, one on usergroupnum and one on doctracmessagenum.
            // Neither sets IsUnique, so this schema does not stop duplicate pairs.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition(@"usergxdoctrackmessage1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary),
                new IndexDefinition(@"usergxdoctrackmessage2", new ColumnDefinition[]{ columns[1] }, DbSpace.Primary)
            };
            // Stored in the primary space, owned by "dranerel".
            return new TableDefinition(@"usergxdoctrackmessage", columns, indexes, DbSpace.Primary, typeof(usergxdoctrackmessage), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // table definition

        #region construction
        public usergxdoctrackmessage() {}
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
                // All three setters pass the property name with the field to the base class
                // instead of assigning the field directly.
                base.setFieldIfDifferent(ref _usergroupnum, value, nameof(usergroupnum));
            }
        }

        long _doctracmessagenum;
        public long doctracmessagenum
        {
            get
            {
                return _doctracmessagenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _doctracmessagenum, value, nameof(doctracmessagenum));
            }
        }

        long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, nameof(flags));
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
                    // Cached from the class name, which matches the table name passed to
                    // TableDefinition.
                    _tableName = typeof(usergxdoctrackmessage).Name;
                }

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields in schema order. Any new column needs a line here as well as
            // entries in ColumnNames, Columns and initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _doctracmessagenum, Columns.DOCTRACMESSAGENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
