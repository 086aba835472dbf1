/*
 * Maps one row of the eplanconfig table onto a DataObject whose nineteen long fields each hold one
 * integer column. initTableDef builds the schema once into the static _tableDef, which both
 * GetTableDefinition and the Columns descriptors read. ColumnNames supplies the column strings
 * used by those descriptors and by every property setter. Setters pass changes through
 * setFieldIfDifferent with their column name, and InitializeColumns registers a map action that
 * binds each private field by reference to its descriptor. SetMaxnumKey fills the primary key from
 * the key generator only while it is still zero.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;


namespace FenteLor {
    #pragma warning disable 1591
    /// <summary>
    /// Represents the eplanconfig table
    /// </summary>
    [Serializable]
    public sealed class eplanconfig : DataObject {

        #region Columns

        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/>s of this class
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Each descriptor is built from a ColumnNames constant plus the shared _tableDef. Its
            /// type, IntegerColumn, matches the DataType.Integer given to the same column in
            /// initTableDef. The name string has to agree with the one written there, because both
            /// describe the same column.
            /// </summary>
            public static readonly IntegerColumn EPLANCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPLANCONFIGNUM, _tableDef);
            public static readonly IntegerColumn SRCDOCCQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SRCDOCCQNUM, _tableDef);
            public static readonly IntegerColumn PROJKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROJKEYTYPENUM, _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);
            public static readonly IntegerColumn EPDISCKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDISCKWNUM, _tableDef);
            public static readonly IntegerColumn EPSHEETTYPEKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPSHEETTYPEKWNUM, _tableDef);
            public static readonly IntegerColumn EPPROJNAMEKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPROJNAMEKWNUM, _tableDef);
            public static readonly IntegerColumn EPSHEETNAMEKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPSHEETNAMEKWNUM, _tableDef);
            public static readonly IntegerColumn EPREVIEWCYCLEITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPREVIEWCYCLEITNUM, _tableDef);
            public static readonly IntegerColumn EPAPPROVEDITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPAPPROVEDITNUM, _tableDef);
            public static readonly IntegerColumn EPPARCELIDKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPARCELIDKWNUM, _tableDef);
            public static readonly IntegerColumn EPDESCRIPTIONKWNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDESCRIPTIONKWNUM, _tableDef);
            public static readonly IntegerColumn PORTLETINSTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PORTLETINSTNUM, _tableDef);
            public static readonly IntegerColumn EPPLANSETITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPLANSETITNUM, _tableDef);
            public static readonly IntegerColumn EPSTAMPITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPSTAMPITNUM, _tableDef);
            public static readonly IntegerColumn EPSTAMPCQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPSTAMPCQNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn EPIMPORTMARKUPCQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPIMPORTMARKUPCQNUM, _tableDef);
            /// <summary>
            /// Gets all the columns in the eplanconfig table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    EPLANCONFIGNUM,
                    SRCDOCCQNUM,
                    PROJKEYTYPENUM,
                    ITEMTYPENUM,
                    FILETYPENUM,
                    EPDISCKWNUM,
                    EPSHEETTYPEKWNUM,
                    EPPROJNAMEKWNUM,
                    EPSHEETNAMEKWNUM,
                    EPREVIEWCYCLEITNUM,
                    EPAPPROVEDITNUM,
                    EPPARCELIDKWNUM,
                    EPDESCRIPTIONKWNUM,
                    PORTLETINSTNUM,
                    EPPLANSETITNUM,
                    EPSTAMPITNUM,
                    EPSTAMPCQNUM,
                    FLAGS,
                    EPIMPORTMARKUPCQNUM
                    );
        }
        /// <summary>
        /// Gets all the <see cref="DatabaseColumn"/> names of this class
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These literals are repeated as plain strings in initTableDef rather than referenced
            /// from here, so renaming a column means changing it in both places. Being const, the
            /// values are also compiled into any calling code.
            /// </summary>
            public const string EPLANCONFIGNUM = "eplanconfignum";
            public const string SRCDOCCQNUM = "srcdoccqnum";
            public const string PROJKEYTYPENUM = "projkeytypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FILETYPENUM = "filetypenum";
            public const string EPDISCKWNUM = "epdisckwnum";
            public const string EPSHEETTYPEKWNUM = "epsheettypekwnum";
            public const string EPPROJNAMEKWNUM = "epprojnamekwnum";
            public const string EPSHEETNAMEKWNUM = "epsheetnamekwnum";
            public const string EPREVIEWCYCLEITNUM = "epreviewcycleitnum";
            public const string EPAPPROVEDITNUM = "epapproveditnum";
            public const string EPPARCELIDKWNUM = "epparcelidkwnum";
            public const string EPDESCRIPTIONKWNUM = "epdescriptionkwnum";
            public const string PORTLETINSTNUM = "portletinstnum";
            public const string EPPLANSETITNUM = "epplansetitnum";
            public const string EPSTAMPITNUM = "epstampitnum";
            public const string EPSTAMPCQNUM = "epstampcqnum";
            public const string FLAGS = "flags";
            public const string EPIMPORTMARKUPCQNUM = "epimportmarkupcqnum";
        }

        #endregion

        /// <summary>
        /// Being static, the definition is built once, when the type is initialized, and is shared
        /// by every instance and by the Columns descriptors. Static fields are never part of an
        /// instance's serialized state in any case.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition, does not do a database lookup
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the cached static definition, so a call neither rebuilds the schema nor
            // reaches the database.
            return _tableDef;
        }

        #region Fields



        /// <summary>
        /// Every field starts at 0, the default for long, until it is mapped or set. SetMaxnumKey
        /// treats 0 in _eplanconfignum as meaning no key has been assigned yet. The field order
        /// here differs from the column order; InitializeColumns pairs fields and columns
        /// explicitly, so position does not matter.
        /// </summary>
        private long _epimportmarkupcqnum;
        private long _flags;
        private long _portletinstnum;
        private long _itemtypenum;
        private long _filetypenum;
        private long _projkeytypenum;
        private long _epdisckwnum;
        private long _epsheettypekwnum;
        private long _epprojnamekwnum;
        private long _epsheetnamekwnum;
        private long _epreviewcycleitnum;
        private long _epapproveditnum;
        private long _epparcelidkwnum;
        private long _epdescriptionkwnum;
        private long _srcdoccqnum;
        private long _epplansetitnum;
        private long _epstampitnum;
        private long _epstampcqnum;
        private long _eplanconfignum;

        #endregion

        #region Properties
        /// <summary>
        /// eplanconfignum
        /// </summary>
        public long eplanconfignum {
            // This is the primary-key property. Its setter takes the same path as every other
            // column, so the key written by SetMaxnumKey is handled like an ordinary column
            // change.
            get { return _eplanconfignum; }
            // Passes the backing field by reference together with the column name. The base class
            // therefore works on the field itself and is told which column the value belongs to,
            // instead of the property assigning it directly.
            set { this.setFieldIfDifferent(ref _eplanconfignum, value, ColumnNames.EPLANCONFIGNUM); }
        }
        /// <summary>
        /// srcdoccqnum
        /// </summary>
        public long srcdoccqnum {
            get { return _srcdoccqnum; }
            set { this.setFieldIfDifferent(ref _srcdoccqnum, value, ColumnNames.SRCDOCCQNUM); }
        }
        /// <summary>
        /// projkeytypenum
        /// </summary>
        public long projkeytypenum {
            get { return _projkeytypenum; }
            set { this.setFieldIfDifferent(ref _projkeytypenum, value, ColumnNames.PROJKEYTYPENUM); }
        }
        /// <summary>
        /// itemtypenum
        /// </summary>
        public long itemtypenum {
            get { return _itemtypenum; }
            set { this.setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }
        /// <summary>
        /// filetypenum
        /// </summary>
        public long filetypenum {
            get { return _filetypenum; }
            set { this.setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
        }
        /// <summary>
        /// epdisckwnum
        /// </summary>
        public long epdisckwnum {
            get { return _epdisckwnum; }
            set { this.setFieldIfDifferent(ref _epdisckwnum, value, ColumnNames.EPDISCKWNUM); }
        }
        /// <summary>
        /// epsheettypekwnum
        /// </summary>
        public long epsheettypekwnum {
            get { return _epsheettypekwnum; }
            set { this.setFieldIfDifferent(ref _epsheettypekwnum, value, ColumnNames.EPSHEETTYPEKWNUM); }
        }
        /// <summary>
        /// epprojnamekwnum
        /// </summary>
        public long epprojnamekwnum {
            get { return _epprojnamekwnum; }
            set { this.setFieldIfDifferent(ref _epprojnamekwnum, value, ColumnNames.EPPROJNAMEKWNUM); }
        }
        /// <summary>
        /// epsheetnamekwnum
        /// </summary>
        public long epsheetnamekwnum {
            get { return _epsheetnamekwnum; }
            set { this.setFieldIfDifferent(ref _epsheetnamekwnum, value, ColumnNames.EPSHEETNAMEKWNUM); }
        }
        /// <summary>
        /// epreviewcycleitnum
        /// </summary>
        public long epreviewcycleitnum {
            get { return _epreviewcycleitnum; }
            set { this.setFieldIfDifferent(ref _epreviewcycleitnum, value, ColumnNames.EPREVIEWCYCLEITNUM); }
        }
        /// <summary>
        /// epapproveditnum
        /// </summary>
        public long epapproveditnum {
            get { return _epapproveditnum; }
            set { this.setFieldIfDifferent(ref _epapproveditnum, value, ColumnNames.EPAPPROVEDITNUM); }
        }
        /// <summary>
        /// epparcelidkwnum
        /// </summary>
        public long epparcelidkwnum {
            get { return _epparcelidkwnum; }
            set { this.setFieldIfDifferent(ref _epparcelidkwnum, value, ColumnNames.EPPARCELIDKWNUM); }
        }
        /// <summary>
        /// epdescriptionkwnum
        /// </summary>
        public long epdescriptionkwnum {
            get { return _epdescriptionkwnum; }
            set { this.setFieldIfDifferent(ref _epdescriptionkwnum, value, ColumnNames.EPDESCRIPTIONKWNUM); }
        }
        /// <summary>
        /// portletinstnum
        /// </summary>
        public long portletinstnum {
            get { return _portletinstnum; }
            set { this.setFieldIfDifferent(ref _portletinstnum, value, ColumnNames.PORTLETINSTNUM); }
        }
        /// <summary>
        /// epplansetitnum
        /// </summary>
        public long epplansetitnum {
            get { return _epplansetitnum; }
            set { this.setFieldIfDifferent(ref _epplansetitnum, value, ColumnNames.EPPLANSETITNUM); }
        }
        /// <summary>
        /// epstampitnum
        /// </summary>
        public long epstampitnum {
            get { return _epstampitnum; }
            set { this.setFieldIfDifferent(ref _epstampitnum, value, ColumnNames.EPSTAMPITNUM); }
        }
        /// <summary>
        /// epstampcqnum
        /// </summary>
        public long epstampcqnum {
            get { return _epstampcqnum; }
            set { this.setFieldIfDifferent(ref _epstampcqnum, value, ColumnNames.EPSTAMPCQNUM); }
        }
        /// <summary>
        /// flags
        /// </summary>
        public long flags {
            // Stored as a single integer like the other columns; nothing in this class reads or
            // interprets its bits.
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        /// <summary>
        /// epimportmarkupcqnum
        /// </summary>
        public long epimportmarkupcqnum {
            get { return _epimportmarkupcqnum; }
            set { this.setFieldIfDifferent(ref _epimportmarkupcqnum, value, ColumnNames.EPIMPORTMARKUPCQNUM); }
        }
        #endregion

        #region index

        #endregion

        #region Indexes

        #endregion

        #region Constructors



        #endregion

        /// <summary>
        /// Lazily filled cache for TableName; it stays null until the property is first read.
        /// </summary>
        private static string _tableName = null;
        /// <summary> 
        /// Gets the case-sensitive name of this table
        /// </summary>
        public static string TableName
        {
          get
          {
            // On the first read this stores typeof(eplanconfig).Name, the exact-case class name
            // "eplanconfig". Later reads return the cached string. The value comes from the type
            // rather than from the name passed to TableDefinition, so the two match only while the
            // class keeps that name.
            if (_tableName == null)
            {
              _tableName = typeof(eplanconfig).Name;
            }
            return _tableName;
          }
        }

        #region Column Mappings
        /// <summary>
        /// Registers a map action instead of mapping right away; the builder decides when to run it
        /// and which IDataObjectMapper to hand in. Because each field is passed by ref, the lambda
        /// captures this instance and reads or writes its own storage.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                 // Mapping calls follow the order of Columns.All, one per column. A new column
                 // needs a field, a ColumnNames constant, a descriptor, a ColumnDefinition and a
                 // line here.
                 objectMapper.MapColumn(ref _eplanconfignum, Columns.EPLANCONFIGNUM);
                 objectMapper.MapColumn(ref _srcdoccqnum, Columns.SRCDOCCQNUM);
                 objectMapper.MapColumn(ref _projkeytypenum, Columns.PROJKEYTYPENUM);
                 objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                 objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                 objectMapper.MapColumn(ref _epdisckwnum, Columns.EPDISCKWNUM);
                 objectMapper.MapColumn(ref _epsheettypekwnum, Columns.EPSHEETTYPEKWNUM);
                 objectMapper.MapColumn(ref _epprojnamekwnum, Columns.EPPROJNAMEKWNUM);
                 objectMapper.MapColumn(ref _epsheetnamekwnum, Columns.EPSHEETNAMEKWNUM);
                 objectMapper.MapColumn(ref _epreviewcycleitnum, Columns.EPREVIEWCYCLEITNUM);
                 objectMapper.MapColumn(ref _epapproveditnum, Columns.EPAPPROVEDITNUM);
                 objectMapper.MapColumn(ref _epparcelidkwnum, Columns.EPPARCELIDKWNUM);
                 objectMapper.MapColumn(ref _epdescriptionkwnum, Columns.EPDESCRIPTIONKWNUM);
                 objectMapper.MapColumn(ref _portletinstnum, Columns.PORTLETINSTNUM);
                 objectMapper.MapColumn(ref _epplansetitnum, Columns.EPPLANSETITNUM);
                 objectMapper.MapColumn(ref _epstampitnum, Columns.EPSTAMPITNUM);
                 objectMapper.MapColumn(ref _epstampcqnum, Columns.EPSTAMPCQNUM);
                 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                 objectMapper.MapColumn(ref _epimportmarkupcqnum, Columns.EPIMPORTMARKUPCQNUM);
            });
        }
        #endregion

        #region Key Generation
        /// <summary>
        /// Assigns a key only when eplanconfignum is 0, using the data source named by
        /// dataSourceName. A key already set, for example 12, is left untouched. Any non-zero
        /// value, negative ones included, counts as already set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.eplanconfignum == 0) {
                // Writing through the property rather than the field sends the generated key
                // through setFieldIfDifferent, so it is recorded like any other column change.
                this.eplanconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPlanConfigNum);
            }
        }
        /// <summary>
        /// Always returns false for this table, so it does not request the non-standard key
        /// generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Builds the full schema: nineteen integer columns. Only eplanconfignum is marked primary,
        /// non-identity and given a MaxNumKey value; the others carry just their backing-field
        /// name. It runs from the static initializer of _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef() {
            var columns = new[] {
                new ColumnDefinition("eplanconfignum", DataType.Integer) {
                    // Property holds the exact private field name, underscore included, so it must
                    // stay in step with the field declaration if either is renamed.
                    Property = "_eplanconfignum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 674
                },
                new ColumnDefinition("srcdoccqnum", DataType.Integer) {
                    Property = "_srcdoccqnum"
                },
                new ColumnDefinition("projkeytypenum", DataType.Integer) {
                    Property = "_projkeytypenum"
                },
                new ColumnDefinition("itemtypenum", DataType.Integer) {
                    Property = "_itemtypenum"
                },
                new ColumnDefinition("filetypenum", DataType.Integer) {
                    Property = "_filetypenum"
                },
                new ColumnDefinition("epdisckwnum", DataType.Integer) {
                    Property = "_epdisckwnum"
                },
                new ColumnDefinition("epsheettypekwnum", DataType.Integer) {
                    Property = "_epsheettypekwnum"
                },
                new ColumnDefinition("epprojnamekwnum", DataType.Integer) {
                    Property = "_epprojnamekwnum"
                },
                new ColumnDefinition("epsheetnamekwnum", DataType.Integer) {
                    Property = "_epsheetnamekwnum"
                },
                new ColumnDefinition("epreviewcycleitnum", DataType.Integer) {
                    Property = "_epreviewcycleitnum"
                },
                new ColumnDefinition("epapproveditnum", DataType.Integer) {
                    Property = "_epapproveditnum"
                },
                new ColumnDefinition("epparcelidkwnum", DataType.Integer) {
                    Property = "_epparcelidkwnum"
                },
                new ColumnDefinition("epdescriptionkwnum", DataType.Integer) {
                    Property = "_epdescriptionkwnum"
                },
                new ColumnDefinition("portletinstnum", DataType.Integer) {
                    Property = "_portletinstnum"
                },
                new ColumnDefinition("epplansetitnum", DataType.Integer) {
                    Property = "_epplansetitnum"
                },
                new ColumnDefinition("epstampitnum", DataType.Integer) {
                    Property = "_epstampitnum"
                },
                new ColumnDefinition("epstampcqnum", DataType.Integer) {
                    Property = "_epstampcqnum"
                },
                new ColumnDefinition("flags", DataType.Integer) {
                    Property = "_flags"
                },
                new ColumnDefinition("epimportmarkupcqnum", DataType.Integer) {
                    Property = "_epimportmarkupcqnum"
                }
            };
            // The single unique index covers columns[0], which depends on eplanconfignum staying
            // first in the array. Both this index and the table are placed in HandDataSpace.
            var indexes = new[] {
                new IndexDefinition("eplanconfig1", columns[0]) {IsUnique = true, DbSpace = DbSpace.HandDataSpace}
            };
            // Hands over the table name, the columns, the indexes, the storage space, the CLR
            // type, and a final string argument that all three tables in this namespace pass
            // unchanged.
            return new TableDefinition("eplanconfig", columns, indexes, DbSpace.HandDataSpace, typeof(eplanconfig), "dranerel");
        }
    }
    #pragma warning restore 1591
}
