using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    #region hl7inputprocess m-table definition

    /***********************************************************************

      The _tableDef is a structure containing meta information about the table

    */

    #endregion

    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716", Justification = "Table names should be lower-cased")]
    public sealed class hl7inputprocess : DataObject {

        #region Public Fields

        /// <summary integration="false">
        /// Gets or sets the value of hl7processnum.
        /// </summary>
        public long hl7processnum {
            get {
                return this._hl7processnum;
            }
            set {
                // The name string passed here is the column name used for change tracking. It must
                // stay equal to ColumnNames.HL7PROCESSNUM.
                this.setFieldIfDifferent(ref this._hl7processnum, value, "hl7processnum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of hl7processname.
        /// </summary>
        public string hl7processname {
            get {
                return this._hl7processname;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7processname, value, "hl7processname");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of hl7messagenum.
        /// </summary>
        public long hl7messagenum {
            get {
                return this._hl7messagenum;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7messagenum, value, "hl7messagenum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of processtype.
        /// </summary>
        public long processtype {
            get {
                return this._processtype;
            }
            set {
                this.setFieldIfDifferent(ref this._processtype, value, "processtype");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of keynum.
        /// </summary>
        public long keynum {
            get {
                return this._keynum;
            }
            set {
                this.setFieldIfDifferent(ref this._keynum, value, "keynum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of dumppath.
        /// </summary>
        public string dumppath {
            get {
                return this._dumppath;
            }
            set {
                this.setFieldIfDifferent(ref this._dumppath, value, "dumppath");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of flags.
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of sendingapp.
        /// </summary>
        public string sendingapp {
            get {
                return this._sendingapp;
            }
            set {
                this.setFieldIfDifferent(ref this._sendingapp, value, "sendingapp");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of sendingfacility.
        /// </summary>
        public string sendingfacility {
            get {
                return this._sendingfacility;
            }
            set {
                this.setFieldIfDifferent(ref this._sendingfacility, value, "sendingfacility");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of extrainfo1.
        /// </summary>
        public long extrainfo1 {
            get {
                return this._extrainfo1;
            }
            set {
                this.setFieldIfDifferent(ref this._extrainfo1, value, "extrainfo1");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of extrainfo2.
        /// </summary>
        public long extrainfo2 {
            get {
                return this._extrainfo2;
            }
            set {
                this.setFieldIfDifferent(ref this._extrainfo2, value, "extrainfo2");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of seqnum.
        /// </summary>
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of flags2.
        /// </summary>
        public long flags2 {
            get {
                return this._flags2;
            }
            set {
                this.setFieldIfDifferent(ref this._flags2, value, "flags2");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of segmentfilter.
        /// </summary>
        public string segmentfilter {
            get {
                return this._segmentfilter;
            }
            set {
                this.setFieldIfDifferent(ref this._segmentfilter, value, "segmentfilter");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of mrcontrolsys.
        /// </summary>
        public long mrcontrolsys {
            get {
                return this._mrcontrolsys;
            }
            set {
                this.setFieldIfDifferent(ref this._mrcontrolsys, value, "mrcontrolsys");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of description.
        /// </summary>
        public string description {
            get {
                return this._description;
            }
            set {
                this.setFieldIfDifferent(ref this._description, value, "description");
            }
        }

        /// <summary integration="false">
        /// Gets or sets the value of hl7inputgroupnum.
        /// </summary>
        public long hl7inputgroupnum {
            get {
                return this._hl7inputgroupnum;
            }
            set {
                this.setFieldIfDifferent(ref this._hl7inputgroupnum, value, "hl7inputgroupnum");
            }
        }

        #endregion // Public Fields

        #region Public Static Fields
        private static string _tableName;

        /// <summary>
        /// Gets the table's name.
        /// </summary>
        public static string TableName {
            // The name is computed on first read and then cached. Two threads racing here both
            // compute the same string, so the result does not depend on which one wins.
            get {
                if (null == _tableName) {
                    _tableName = typeof(hl7inputprocess).Name;
                }
                return _tableName;
            }
        }

        #region Definition of hl7inputprocess.Columns

        /// <summary>
        /// This class provides the columns in hl7inputprocess.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class Columns {
            /// <summary>
            /// These columns read _tableDef, which is a static of the outer class. Touching it runs
            /// that class's static initialization first, so initTableDef has finished before any
            /// column is created here.
            /// </summary>
            public static readonly IntegerColumn HL7PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("hl7processnum", _tableDef);
            public static readonly CharColumn HL7PROCESSNAME = DatabaseColumn.Create<CharColumn>("hl7processname", _tableDef);
            public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>("hl7messagenum", _tableDef);
            public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
            public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
            public static readonly CharColumn DUMPPATH = DatabaseColumn.Create<CharColumn>("dumppath", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn SENDINGAPP = DatabaseColumn.Create<CharColumn>("sendingapp", _tableDef);
            public static readonly CharColumn SENDINGFACILITY = DatabaseColumn.Create<CharColumn>("sendingfacility", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS2 = DatabaseColumn.Create<IntegerColumn>("flags2", _tableDef);
            public static readonly CharColumn SEGMENTFILTER = DatabaseColumn.Create<CharColumn>("segmentfilter", _tableDef);
            public static readonly IntegerColumn MRCONTROLSYS = DatabaseColumn.Create<IntegerColumn>("mrcontrolsys", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly IntegerColumn HL7INPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("hl7inputgroupnum", _tableDef);
            /// <summary>
            /// Keep this list in the same order and set as the column array in initTableDef. It
            /// covers all seventeen columns.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    HL7PROCESSNUM,
                    HL7PROCESSNAME,
                    HL7MESSAGENUM,
                    PROCESSTYPE,
                    KEYNUM,
                    DUMPPATH,
                    FLAGS,
                    SENDINGAPP,
                    SENDINGFACILITY,
                    EXTRAINFO1,
                    EXTRAINFO2,
                    SEQNUM,
                    FLAGS2,
                    SEGMENTFILTER,
                    MRCONTROLSYS,
                    DESCRIPTION,
                    HL7INPUTGROUPNUM);
        }
        #endregion // Definition of hl7inputprocess.Columns

        /// <summary>
        /// This class provides the column names in hl7inputprocess.  It is
        /// encapsulated in a class to improve filtering in IntelliSense
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants must match the names given to ColumnDefinition and the name strings
            /// passed to setFieldIfDifferent. A mismatch in one place is not caught at compile
            /// time.
            /// </summary>
            public const string HL7PROCESSNUM = "hl7processnum";
            public const string HL7PROCESSNAME = "hl7processname";
            public const string HL7MESSAGENUM = "hl7messagenum";
            public const string PROCESSTYPE = "processtype";
            public const string KEYNUM = "keynum";
            public const string DUMPPATH = "dumppath";
            public const string FLAGS = "flags";
            public const string SENDINGAPP = "sendingapp";
            public const string SENDINGFACILITY = "sendingfacility";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string SEQNUM = "seqnum";
            public const string FLAGS2 = "flags2";
            public const string SEGMENTFILTER = "segmentfilter";
            public const string MRCONTROLSYS = "mrcontrolsys";
            public const string DESCRIPTION = "description";
            public const string HL7INPUTGROUPNUM = "hl7inputgroupnum";

        }
        #endregion // Public Static Fields

        #region Protected Methods
        /// <summary>
        /// Subclasses must implement this method and return a TableDefinition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Every instance returns the same shared definition object.
            return _tableDef;
        }
        #endregion // Protected Methods

        #region Private/Internal Fields
        /// <summary>
        /// Numeric fields start at zero, and for _hl7processnum zero means "no key yet" to
        /// SetMaxnumKey. String fields start at a shared default value, not null.
        /// </summary>
        private long _hl7processnum;
        private string _hl7processname = Default.ONBASE_DEFAULT_STRING;
        private long _hl7messagenum;
        private long _processtype;
        private long _keynum;
        private string _dumppath = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private string _sendingapp = Default.ONBASE_DEFAULT_STRING;
        private string _sendingfacility = Default.ONBASE_DEFAULT_STRING;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _seqnum;
        private long _flags2;
        private string _segmentfilter = Default.ONBASE_DEFAULT_STRING;
        private long _mrcontrolsys;
        private string _description = Default.ONBASE_DEFAULT_STRING;
        private long _hl7inputgroupnum;
        #endregion // Private/Internal Fields

        #region Private/Internal Methods
        /// <summary>
        /// Each MapColumn call ties one private field to its column by reference. A field not
        /// listed here keeps its initial value when a row is loaded, which for strings is the
        /// default text set above.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action runs later, once per row, so the fields it writes through ref are
            // always those of the object that owns this builder.
            builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref this._hl7processnum, Columns.HL7PROCESSNUM);
                    objectMapper.MapColumn(ref this._hl7processname, Columns.HL7PROCESSNAME);
                    objectMapper.MapColumn(ref this._hl7messagenum, Columns.HL7MESSAGENUM);
                    objectMapper.MapColumn(ref this._processtype, Columns.PROCESSTYPE);
                    objectMapper.MapColumn(ref this._keynum, Columns.KEYNUM);
                    objectMapper.MapColumn(ref this._dumppath, Columns.DUMPPATH);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._sendingapp, Columns.SENDINGAPP);
                    objectMapper.MapColumn(ref this._sendingfacility, Columns.SENDINGFACILITY);
                    objectMapper.MapColumn(ref this._extrainfo1, Columns.EXTRAINFO1);
                    objectMapper.MapColumn(ref this._extrainfo2, Columns.EXTRAINFO2);
                    objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref this._flags2, Columns.FLAGS2);
                    objectMapper.MapColumn(ref this._segmentfilter, Columns.SEGMENTFILTER);
                    objectMapper.MapColumn(ref this._mrcontrolsys, Columns.MRCONTROLSYS);
                    objectMapper.MapColumn(ref this._description, Columns.DESCRIPTION);
                    objectMapper.MapColumn(ref this._hl7inputgroupnum, Columns.HL7INPUTGROUPNUM);
                }
            );
        }
        #endregion // Private/Internal Methods

        #region Public Methods
        /// <summary>
        /// Sets the max num key from the KeyValue table. If the given resource exists in the 
        /// KeyValue table, the corresponding attribute will be set to one more than the found value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // The key is drawn only while hl7processnum is still zero. A row that already carries
            // a number, whether loaded from the table or set by the caller, keeps it, so calling
            // this twice on one object does not replace the first key.
            if (this.hl7processnum == 0) {
                // The key comes from the legacy key source for the HL7 process resource, not from
                // the column definition, so the MaxNumKey on column 0 and this call must name the
                // same counter for keys to line up.
                // Assigning through the property, not the field, routes the new key through
                // setFieldIfDifferent like any other change.
                this.hl7processnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7Process);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the table uses a non-standard maxnum key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion // Public Methods


        #region Table Definition
        /// <summary>
        /// The static definition is built once per type and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Intialize the m-table that represents this data object.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Auto generated code")]
        internal static new TableDefinition initTableDef() {
            // The array length must equal the number of entries filled below. A column added
            // without growing the array throws on assignment, and a slot left unfilled stays null
            // inside the table definition.
            var columns = new ColumnDefinition[17];
            // This is the only primary column and the only one with a nonzero MaxNumKey, which
            // ties it to the key drawn in SetMaxnumKey. IsIdentity is false because the database
            // does not number rows itself; the key is assigned in code before the row is written.
            columns[0] =
                    new ColumnDefinition("hl7processnum", DataType.Integer) {
                        Property = "_hl7processnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 137
                    };
            // The VarChar lengths below (50, 255, 180, 40) are the column widths in the table, and
            // nothing in this class trims values to fit them.
            columns[1] =
                    new ColumnDefinition("hl7processname", DataType.VarChar, 50) {
                        Property = "_hl7processname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[2] =
                    new ColumnDefinition("hl7messagenum", DataType.Integer) {
                        Property = "_hl7messagenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[3] =
                    new ColumnDefinition("processtype", DataType.Integer) {
                        Property = "_processtype",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[4] =
                    new ColumnDefinition("keynum", DataType.Integer) {
                        Property = "_keynum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[5] =
                    new ColumnDefinition("dumppath", DataType.VarChar, 255) {
                        Property = "_dumppath",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[6] =
                    new ColumnDefinition("flags", DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[7] =
                    new ColumnDefinition("sendingapp", DataType.VarChar, 180) {
                        Property = "_sendingapp",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[8] =
                    new ColumnDefinition("sendingfacility", DataType.VarChar, 180) {
                        Property = "_sendingfacility",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[9] =
                    new ColumnDefinition("extrainfo1", DataType.Integer) {
                        Property = "_extrainfo1",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[10] =
                    new ColumnDefinition("extrainfo2", DataType.Integer) {
                        Property = "_extrainfo2",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[11] =
                    new ColumnDefinition("seqnum", DataType.Integer) {
                        Property = "_seqnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[12] =
                    new ColumnDefinition("flags2", DataType.Integer) {
                        Property = "_flags2",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[13] =
                    new ColumnDefinition("segmentfilter", DataType.VarChar, 40) {
                        Property = "_segmentfilter",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[14] =
                    new ColumnDefinition("mrcontrolsys", DataType.Integer) {
                        Property = "_mrcontrolsys",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[15] =
                    new ColumnDefinition("description", DataType.VarChar, 255) {
                        Property = "_description",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            columns[16] =
                    new ColumnDefinition("hl7inputgroupnum", DataType.Integer) {
                        Property = "_hl7inputgroupnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    };
            // The single index covers only hl7messagenum and is not unique, so many process rows
            // may point at the same message number.
            var indexes = new IndexDefinition[1];
            // The index takes columns[2] by position. Reordering the array without updating this
            // position silently indexes a different column.
            indexes[0] =
                new IndexDefinition(
                    "hl7inputprocess1",
                    new ColumnDefinition[] {
                    columns[2]
                    },
                    DbSpace.Lookup
                    );
            // The table name here is a string literal, while TableName is derived from the class
            // name. Renaming the class changes TableName but not this name, so both must change
            // together.
            // Every column declared here must also appear in InitializeColumns and Columns.All, or
            // that field is left out of reads and writes.
            return new TableDefinition(
                "hl7inputprocess",
                columns,
                indexes,
                DbSpace.Lookup,
                typeof(hl7inputprocess),
                "dranerel"
                );
        }

        #endregion
    }
}
