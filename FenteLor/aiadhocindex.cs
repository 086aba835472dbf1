/*
 * Maps a row of the aiadhocindex table onto an object. The table has three integer columns and no
 * key column. initTableDef builds the schema once into the static _tableDef, and the nested
 * Columns class creates its column objects against that same definition. InitializeColumns then
 * binds each private field to one of those column objects. Property setters route every change
 * through the base class. SetMaxnumKey has no key to assign.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [ Serializable ]
    public sealed class aiadhocindex : DataObject
    {
        #region Column Name class
        public static class ColumnNames
        {
            public const string ITEMNUM = @"itemnum";
            public const string FLAGS = @"flags";
            public const string STATUS = @"status";
        }
        #endregion // Column Name Class

        #region Columns class
        /// <summary>
        /// Provides easy access to the column metadata for this object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading this field reads the outer class's static _tableDef, and the language runs
            /// that class's initializer first, so the schema exists here. initTableDef must never
            /// read Columns in turn: that cycle would hand Columns a null _tableDef.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(@"itemnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(@"status", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                ITEMNUM,
                FLAGS,
                STATUS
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
                new ColumnDefinition("itemnum", DataType.Integer)
                {
                    // Property holds the private field's name as a string, so renaming the field
                    // means editing this string too. None of the three columns is primary, and
                    // each has MaxNumKey 0.
                    Property = "_itemnum",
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
                },
                new ColumnDefinition("status", DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The one index covers columns[0] and columns[2], that is itemnum then status, and
            // skips flags. Reordering the array silently changes which columns are indexed. No
            // IsUnique is set here.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition(@"aiadhocindex1", new ColumnDefinition[]{ columns[0], columns[2] }, DbSpace.Index)
            };
            return new TableDefinition(@"aiadhocindex", columns, indexes, DbSpace.Index, typeof(aiadhocindex), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // table definition

        #region construction
        public aiadhocindex() {}
        #endregion // construction

        #region properties

        long _itemnum;
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // Assignments go to the base class with the property name instead of writing
                // _itemnum directly. flags and status use the same pattern.
                base.setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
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

        long _status;
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                base.setFieldIfDifferent(ref _status, value, nameof(status));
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
                    // Caches the class name, which equals the table name given in initTableDef.
                    // Renaming the class changes this value but not the schema.
                    _tableName = typeof(aiadhocindex).Name;
                }

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by reference with its column object. A new column needs
            // matching entries in ColumnNames, Columns, initTableDef and this list.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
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
