/*
 * Maps one row of the amsecurity table, five integer columns, onto a serializable DataObject with
 * one property per column. A static TableDefinition built once by initTableDef describes the
 * columns and two single-column indexes. The nested Columns class builds its typed handles from
 * that same definition, and InitializeColumns binds each private field to its handle for the data
 * layer. No column is primary and SetMaxnumKey does nothing, so objects of this type never get a
 * generated key.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
    [Serializable()]
    public sealed class amsecurity : DataObject
    {
        /// <summary>
        /// Built once when the type is initialized. The Columns handles below are created from it,
        /// and reading it there makes this initializer run first if it has not already run.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _ammeetingtypenum;

        private long _usergroupnum;

        private long _amprivileges;

        private long _flags;

        private long _amprivileges0;

        /// <summary>
        /// Cache for the TableName property, filled on its first read.
        /// </summary>
        private static string _tableName = null;
        
        /// <summary>
        /// Every instance returns the same shared static definition, so all of them report the same
        /// columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        public long ammeetingtypenum 
        { 
            get
            {
                return _ammeetingtypenum;
            }
            set
            {
                // Passes the field by reference, together with the column name, to the base class
                // helper instead of assigning it directly. The name string must equal the column
                // name in initTableDef, and the other setters follow the same pattern.
                setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
            }
        }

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

        public long amprivileges 
        { 
            get
            {
                return _amprivileges;
            }
            set
            {
                setFieldIfDifferent(ref _amprivileges, value, "amprivileges");
            }
        }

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

        public long amprivileges0 
        { 
            get
            {
                return _amprivileges0;
            }
            set
            {
                setFieldIfDifferent(ref _amprivileges0, value, "amprivileges0");
            }
        }

        /// <summary>
        /// Lazily returns the class name, amsecurity, which here equals the table name given to
        /// TableDefinition. Renaming the class would change this value but not the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(amsecurity).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action pairs each private field, by reference, with its typed handle from
            // Columns. A new column needs a field, a ColumnDefinition, a handle and a line here.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _amprivileges, Columns.AMPRIVILEGES);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _amprivileges0, Columns.AMPRIVILEGES0);
                }
            );
        }
        /// <summary>
        /// Left empty because no column here is primary or has a nonzero MaxNumKey, so there is no
        /// key to fill.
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
            // All five columns are plain integers with no primary or identity column, so the
            // definition itself does not rule out duplicate rows.
            var colsNints = new ColumnDefinition[]
            {

                new ColumnDefinition("ammeetingtypenum", DataType.Integer)
                {
                    // nameof ties the column to the private field, so renaming the field updates
                    // this string at compile time.
                    Property = nameof(_ammeetingtypenum),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("usergroupnum", DataType.Integer)
                {
                    Property = nameof(_usergroupnum),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amprivileges", DataType.Integer)
                {
                    Property = nameof(_amprivileges),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = nameof(_flags),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amprivileges0", DataType.Integer)
                {
                    Property = nameof(_amprivileges0),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };
        
                    // Indexes refer to columns by array position: amsecurity1 covers colsNints[0]
                    // (ammeetingtypenum) and amsecurity2 covers colsNints[1] (usergroupnum).
                    // Reordering the array above would therefore move the indexes silently.
                    // Neither index is marked unique.
                    var idxsNints = new IndexDefinition[]
                    {
                        new IndexDefinition("amsecurity1", new ColumnDefinition[] { colsNints[0] }, DbSpace.Default),
                        new IndexDefinition("amsecurity2", new ColumnDefinition[] { colsNints[1] }, DbSpace.Default),
                    };
        
            return new TableDefinition(
                            "amsecurity",
                            colsNints,
                            idxsNints,
                            DbSpace.Default,
                            typeof(amsecurity),
                            "dranerel");
        }

        /// <summary>
        /// Typed handles built from _tableDef by column name. Each name must match a
        /// ColumnDefinition above.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMMEETINGTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", _tableDef);

            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn AMPRIVILEGES = DatabaseColumn.Create<IntegerColumn>("amprivileges", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly IntegerColumn AMPRIVILEGES0 = DatabaseColumn.Create<IntegerColumn>("amprivileges0", _tableDef);

            /// <summary>
            /// Groups the five handles in the same order as the definition.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    AMMEETINGTYPENUM,
                    USERGROUPNUM,
                    AMPRIVILEGES,
                    FLAGS,
                    AMPRIVILEGES0);
        }

        /// <summary>
        /// String constants for the same names, for use where a compile-time constant is needed.
        /// They are kept equal to the definitions by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMMEETINGTYPENUM = "ammeetingtypenum";
            
            public const string USERGROUPNUM = "usergroupnum";
            
            public const string AMPRIVILEGES = "amprivileges";
            
            public const string FLAGS = "flags";
            
            public const string AMPRIVILEGES0 = "amprivileges0";
            
        }
    }
}
