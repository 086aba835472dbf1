/*
 * Maps one row of the mpstattype table to an object with five integer columns and one 50-character
 * name column, stored under schema dranerel in the CONFIG dbspace. initTableDef builds the table
 * definition once, when the class is first initialized. The nested Columns class then builds its
 * column objects from that definition, so _tableDef has to exist before any Columns member is
 * read. Property setters pass each field by reference, with its column name, to
 * setFieldIfDifferent. InitializeColumns registers a map action that binds the same fields by
 * reference, and SetMaxnumKey fills in the primary key from the key generator only while it is
 * still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Keys:
    /// primary key mpstattype1 on mpstattypenum
    /// </summary>
    [Serializable]
    public sealed partial class mpstattype : DataObject {
        /// <summary>
        /// The class constructor
        /// </summary>
        public mpstattype()
        {
        }

        /// <summary>
        /// The dataobject's table containing all of the dataobject's information about the table and it's columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Table Fields

        /// <summary>
        /// Primary key. It is 0 on a new object until SetMaxnumKey assigns it, and SetMaxnumKey
        /// treats 0 as "not yet assigned".
        /// </summary>
        private long _mpstattypenum;

        private long _stattype;

        private long _frequency;

        private long _isactive;

        private long _flags;

        /// <summary>
        /// Starts at the shared default string rather than null, so a new object never holds a null
        /// name.
        /// </summary>
        private string _mpstattypename = Default.ONBASE_DEFAULT_STRING;

        #endregion

        /// <summary>
        /// Column objects for typed queries. Each one is created from _tableDef, so the first read
        /// of any member here depends on mpstattype's static table definition already being built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name string here is the same one used in initTableDef and in ColumnNames, so
            /// renaming a column means changing all three places together.
            /// </summary>
            public static readonly IntegerColumn MPSTATTYPENUM = DatabaseColumn.Create<IntegerColumn>("mpstattypenum", _tableDef);
            public static readonly IntegerColumn STATTYPE = DatabaseColumn.Create<IntegerColumn>("stattype", _tableDef);
            public static readonly IntegerColumn FREQUENCY = DatabaseColumn.Create<IntegerColumn>("frequency", _tableDef);
            public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn MPSTATTYPENAME = DatabaseColumn.Create<CharColumn>("mpstattypename", _tableDef);
            /// <summary>
            /// All lists the six columns in the same order as the fields, the map action and
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                MPSTATTYPENUM,
                STATTYPE,
                FREQUENCY,
                ISACTIVE,
                FLAGS,
                MPSTATTYPENAME
            );
        }

        /// <summary>
        /// Plain string constants for the same column names, usable where a compile-time constant
        /// is needed, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPSTATTYPENUM = "mpstattypenum";
            public const string STATTYPE = "stattype";
            public const string FREQUENCY = "frequency";
            public const string ISACTIVE = "isactive";
            public const string FLAGS = "flags";
            public const string MPSTATTYPENAME = "mpstattypename";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long mpstattypenum {
            get {
                return _mpstattypenum;
            }
            set {
                // The setter hands the field by reference, the new value and the column name to
                // setFieldIfDifferent. The name is the same string as the ColumnNames entry.
                setFieldIfDifferent(ref _mpstattypenum, value, "mpstattypenum");
            }
        }

        public long stattype {
            get {
                return _stattype;
            }
            set {
                setFieldIfDifferent(ref _stattype, value, "stattype");
            }
        }

        public long frequency {
            get {
                return _frequency;
            }
            set {
                setFieldIfDifferent(ref _frequency, value, "frequency");
            }
        }

        public long isactive {
            get {
                return _isactive;
            }
            set {
                setFieldIfDifferent(ref _isactive, value, "isactive");
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public string mpstattypename
        {
            get
            {
                return _mpstattypename;
            }
            set
            {
                setFieldIfDifferent(ref _mpstattypename, value, "mpstattypename" );
            }
        }

        private static string _tableName = null;

        /// <summary>
        /// Gets the name of the actual table this dataobject implements
        /// </summary>
        /// <value>
        /// The name of the table
        /// </value>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name on the first read and cached. It equals
                // the tableName passed in initTableDef only because both read "mpstattype", so
                // renaming the class would change this value but not the table.
                if (_tableName == null)
                    _tableName = typeof(mpstattype).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each private field by reference. Values written through it
            // therefore land directly in the fields and do not pass through the property setters
            // or setFieldIfDifferent.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _mpstattypenum, mpstattype.Columns.MPSTATTYPENUM);
                    objectMapper.MapColumn(ref _stattype, mpstattype.Columns.STATTYPE);
                    objectMapper.MapColumn(ref _frequency, mpstattype.Columns.FREQUENCY);
                    objectMapper.MapColumn(ref _isactive, mpstattype.Columns.ISACTIVE);
                    objectMapper.MapColumn(ref _flags, mpstattype.Columns.FLAGS);
                    objectMapper.MapColumn(ref _mpstattypename, mpstattype.Columns.MPSTATTYPENAME);
                }
            );
        }

        /// <summary>
        /// Runs from the static _tableDef initializer. Reading Columns from here would run the
        /// Columns initializers while _tableDef is still null.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{
                new ColumnDefinition("mpstattypenum", DataType.INTEGER)
                {
                    // Property names the private field as a string, so it does not follow a
                    // renamed field. MaxNumKey and IsPrimary are set only on this column.
                    Property = "_mpstattypenum",
                    IsPrimary = true,
                    MaxNumKey = 992
                },
                new ColumnDefinition("stattype", DataType.INTEGER)
                {
                    Property = "_stattype",
                },
                new ColumnDefinition("frequency", DataType.INTEGER)
                {
                    Property = "_frequency",
                },
                new ColumnDefinition("isactive", DataType.INTEGER)
                {
                    Property = "_isactive",
                },
                new ColumnDefinition("flags", DataType.INTEGER)
                {
                    Property = "_flags",
                },
                new ColumnDefinition("mpstattypename", DataType.CHAR, 50)
                {
                    Property = "_mpstattypename"
                },
            };

            // columns[0] picks the column by array position, so reordering the columns array
            // changes which column the unique index mpstattype1 covers.
            var indexes = new[]{
                new IndexDefinition("mpstattype1", new ColumnDefinition[] { columns[0] }, DbSpace.CONFIG)
                {
                    IsUnique = true
                },
            };

            return new TableDefinition(
                tableName: "mpstattype",
                columns: columns,
                indexes: indexes,
                dbspace: DbSpace.CONFIG,
                dataObjectType: typeof(mpstattype),
                schemaName: "dranerel"
            );
        }

        /// <summary>
        /// Assigns a generated key only while mpstattypenum is 0, so a key already set by the
        /// caller or by an earlier call is kept. The assignment goes through the property setter
        /// like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(mpstattypenum == 0)
                mpstattypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherStatTypeNum);
        }

        /// <summary>
        /// Constant false for every instance of this class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

    }
}
