/*
 * Holds thirty integer terminal display and input settings as one serializable DataObject that the
 * Meldanix.Data layer maps to the terminalprefs table. Each setting appears under one lowercase
 * name in five places: a long backing field, a property whose setter goes through
 * setFieldIfDifferent, a typed IntegerColumn in Columns, a string constant in ColumnNames, and a
 * ColumnDefinition built in initTableDef. The table definition is built once during type
 * initialization and shared by every instance through GetTableDefinition and by every Columns
 * descriptor. InitializeColumns registers an action that pairs each backing field with its
 * descriptor. Adding, removing or renaming a setting means editing all five places together.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Marked serializable, so runtime serialization copies the thirty instance fields; the shared
    /// table definition and the cached table name are static and belong to the type, not to any
    /// instance's data.
    /// </summary>
    [Serializable()]
    public sealed class terminalprefs : DataObject {
        /// <summary>
        /// Backing fields, one per column, all long and in the same alphabetical order used by
        /// Columns.All and initTableDef. A new instance has every field at 0, because the
        /// constructor assigns nothing.
        /// </summary>
        private long _blink;

        private long _blinkbright;

        private long _blinkbrightreverse;

        private long _blinkbrightul;

        private long _blinkbrightulrev;

        private long _blinkreverse;

        private long _blinkulreverse;

        private long _blinkunderline;

        private long _bright;

        private long _brightreverse;

        private long _brightulreverse;

        private long _brightunderline;

        /// <summary>
        /// Sizes such as bufferlines, columns and lines are plain longs with no bounds in this
        /// class, so zero or negative values pass through unchanged; any range rule has to be
        /// applied by the code that sets or reads them.
        /// </summary>
        private long _bufferlines;

        private long _columns;

        private long _cursorblink;

        private long _cursorsize;

        private long _functionkeys;

        private long _ibmtoansi;

        private long _inboundcrlf;

        private long _lines;

        private long _linewrap;

        private long _localecho;

        private long _normal;

        private long _normalreverse;

        private long _outboundcrlf;

        private long _scrollbars;

        private long _sound;

        private long _translation;

        private long _underline;

        private long _underlinereverse;

        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same object. It is assigned in a static initializer, which runs before any instance
        /// exists, so it is set by the time this method can be called.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// The getter reads the field directly. The setter never assigns it; instead it passes the
        /// field by reference, the new value and the column name to setFieldIfDifferent from the
        /// base class, so the field changes only if that helper writes through the reference. The
        /// name string must match ColumnNames.BLINK and the column name given in initTableDef.
        /// </summary>
        public long blink {
            get {
                return this._blink;
            }
            set {
                this.setFieldIfDifferent(ref this._blink, value, "blink");
            }
        }

        /// <summary>
        /// Same pattern as blink: a direct read and a setter routed through setFieldIfDifferent
        /// with its own column name string.
        /// </summary>
        public long blinkbright {
            get {
                return this._blinkbright;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkbright, value, "blinkbright");
            }
        }

        public long blinkbrightreverse {
            get {
                return this._blinkbrightreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkbrightreverse, value, "blinkbrightreverse");
            }
        }

        /// <summary>
        /// Named with the short form ul for underline, like blinkbrightulrev below. Other names
        /// spell out underline in full, so the exact spelling must be copied rather than guessed
        /// when matching this name elsewhere.
        /// </summary>
        public long blinkbrightul {
            get {
                return this._blinkbrightul;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkbrightul, value, "blinkbrightul");
            }
        }

        /// <summary>
        /// Uses the shortened name blinkbrightulrev, while blinkulreverse and brightulreverse spell
        /// out reverse. The setter string, Columns.BLINKBRIGHTULREV, ColumnNames and initTableDef
        /// all use this exact spelling and must stay identical.
        /// </summary>
        public long blinkbrightulrev {
            get {
                return this._blinkbrightulrev;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkbrightulrev, value, "blinkbrightulrev");
            }
        }

        public long blinkreverse {
            get {
                return this._blinkreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkreverse, value, "blinkreverse");
            }
        }

        public long blinkulreverse {
            get {
                return this._blinkulreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkulreverse, value, "blinkulreverse");
            }
        }

        public long blinkunderline {
            get {
                return this._blinkunderline;
            }
            set {
                this.setFieldIfDifferent(ref this._blinkunderline, value, "blinkunderline");
            }
        }

        /// <summary>
        /// Like the other style settings, this is stored as a whole long with no packing, and
        /// setting it does not touch any combined setting such as brightreverse.
        /// </summary>
        public long bright {
            get {
                return this._bright;
            }
            set {
                this.setFieldIfDifferent(ref this._bright, value, "bright");
            }
        }

        public long brightreverse {
            get {
                return this._brightreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._brightreverse, value, "brightreverse");
            }
        }

        public long brightulreverse {
            get {
                return this._brightulreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._brightulreverse, value, "brightulreverse");
            }
        }

        public long brightunderline {
            get {
                return this._brightunderline;
            }
            set {
                this.setFieldIfDifferent(ref this._brightunderline, value, "brightunderline");
            }
        }

        public long bufferlines {
            get {
                return this._bufferlines;
            }
            set {
                this.setFieldIfDifferent(ref this._bufferlines, value, "bufferlines");
            }
        }

        /// <summary>
        /// This property is a terminal setting called columns. It is unrelated to the nested
        /// Columns class of descriptors, although that class's COLUMNS entry describes this same
        /// field.
        /// </summary>
        public long columns {
            get {
                return this._columns;
            }
            set {
                this.setFieldIfDifferent(ref this._columns, value, "columns");
            }
        }

        public long cursorblink {
            get {
                return this._cursorblink;
            }
            set {
                this.setFieldIfDifferent(ref this._cursorblink, value, "cursorblink");
            }
        }

        public long cursorsize {
            get {
                return this._cursorsize;
            }
            set {
                this.setFieldIfDifferent(ref this._cursorsize, value, "cursorsize");
            }
        }

        public long functionkeys {
            get {
                return this._functionkeys;
            }
            set {
                this.setFieldIfDifferent(ref this._functionkeys, value, "functionkeys");
            }
        }

        public long ibmtoansi {
            get {
                return this._ibmtoansi;
            }
            set {
                this.setFieldIfDifferent(ref this._ibmtoansi, value, "ibmtoansi");
            }
        }

        /// <summary>
        /// A separate column from outboundcrlf below, so setting one never changes the other.
        /// </summary>
        public long inboundcrlf {
            get {
                return this._inboundcrlf;
            }
            set {
                this.setFieldIfDifferent(ref this._inboundcrlf, value, "inboundcrlf");
            }
        }

        /// <summary>
        /// A long holding the setting named lines, with no bounds checked here; see the note on the
        /// size fields above.
        /// </summary>
        public long lines {
            get {
                return this._lines;
            }
            set {
                this.setFieldIfDifferent(ref this._lines, value, "lines");
            }
        }

        public long linewrap {
            get {
                return this._linewrap;
            }
            set {
                this.setFieldIfDifferent(ref this._linewrap, value, "linewrap");
            }
        }

        public long localecho {
            get {
                return this._localecho;
            }
            set {
                this.setFieldIfDifferent(ref this._localecho, value, "localecho");
            }
        }

        /// <summary>
        /// The setting named normal follows the same getter and setter pattern as the styled
        /// settings above.
        /// </summary>
        public long normal {
            get {
                return this._normal;
            }
            set {
                this.setFieldIfDifferent(ref this._normal, value, "normal");
            }
        }

        public long normalreverse {
            get {
                return this._normalreverse;
            }
            set {
                this.setFieldIfDifferent(ref this._normalreverse, value, "normalreverse");
            }
        }

        public long outboundcrlf {
            get {
                return this._outboundcrlf;
            }
            set {
                this.setFieldIfDifferent(ref this._outboundcrlf, value, "outboundcrlf");
            }
        }

        public long scrollbars {
            get {
                return this._scrollbars;
            }
            set {
                this.setFieldIfDifferent(ref this._scrollbars, value, "scrollbars");
            }
        }

        public long sound {
            get {
                return this._sound;
            }
            set {
                this.setFieldIfDifferent(ref this._sound, value, "sound");
            }
        }

        public long translation {
            get {
                return this._translation;
            }
            set {
                this.setFieldIfDifferent(ref this._translation, value, "translation");
            }
        }

        public long underline {
            get {
                return this._underline;
            }
            set {
                this.setFieldIfDifferent(ref this._underline, value, "underline");
            }
        }

        /// <summary>
        /// The last property in alphabetical order; a new setting would follow the same pattern and
        /// also needs entries in Columns, ColumnNames, InitializeColumns and initTableDef.
        /// </summary>
        public long underlinereverse {
            get {
                return this._underlinereverse;
            }
            set {
                this.setFieldIfDifferent(ref this._underlinereverse, value, "underlinereverse");
            }
        }

        /// <summary>
        /// Typed descriptors, one per setting, each created against the shared _tableDef. Reading
        /// any of them first reads terminalprefs._tableDef, which forces terminalprefs type
        /// initialization, so the definition is already built when Create runs.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn BLINK = DatabaseColumn.Create<IntegerColumn>("blink", _tableDef);

            public static readonly IntegerColumn BLINKBRIGHT = DatabaseColumn.Create<IntegerColumn>("blinkbright", _tableDef);

            public static readonly IntegerColumn BLINKBRIGHTREVERSE = DatabaseColumn.Create<IntegerColumn>("blinkbrightreverse", _tableDef);

            public static readonly IntegerColumn BLINKBRIGHTUL = DatabaseColumn.Create<IntegerColumn>("blinkbrightul", _tableDef);

            public static readonly IntegerColumn BLINKBRIGHTULREV = DatabaseColumn.Create<IntegerColumn>("blinkbrightulrev", _tableDef);

            public static readonly IntegerColumn BLINKREVERSE = DatabaseColumn.Create<IntegerColumn>("blinkreverse", _tableDef);

            public static readonly IntegerColumn BLINKULREVERSE = DatabaseColumn.Create<IntegerColumn>("blinkulreverse", _tableDef);

            public static readonly IntegerColumn BLINKUNDERLINE = DatabaseColumn.Create<IntegerColumn>("blinkunderline", _tableDef);

            public static readonly IntegerColumn BRIGHT = DatabaseColumn.Create<IntegerColumn>("bright", _tableDef);

            public static readonly IntegerColumn BRIGHTREVERSE = DatabaseColumn.Create<IntegerColumn>("brightreverse", _tableDef);

            public static readonly IntegerColumn BRIGHTULREVERSE = DatabaseColumn.Create<IntegerColumn>("brightulreverse", _tableDef);

            public static readonly IntegerColumn BRIGHTUNDERLINE = DatabaseColumn.Create<IntegerColumn>("brightunderline", _tableDef);

            public static readonly IntegerColumn BUFFERLINES = DatabaseColumn.Create<IntegerColumn>("bufferlines", _tableDef);

            public static readonly IntegerColumn COLUMNS = DatabaseColumn.Create<IntegerColumn>("columns", _tableDef);

            public static readonly IntegerColumn CURSORBLINK = DatabaseColumn.Create<IntegerColumn>("cursorblink", _tableDef);

            public static readonly IntegerColumn CURSORSIZE = DatabaseColumn.Create<IntegerColumn>("cursorsize", _tableDef);

            public static readonly IntegerColumn FUNCTIONKEYS = DatabaseColumn.Create<IntegerColumn>("functionkeys", _tableDef);

            public static readonly IntegerColumn IBMTOANSI = DatabaseColumn.Create<IntegerColumn>("ibmtoansi", _tableDef);

            public static readonly IntegerColumn INBOUNDCRLF = DatabaseColumn.Create<IntegerColumn>("inboundcrlf", _tableDef);

            public static readonly IntegerColumn LINES = DatabaseColumn.Create<IntegerColumn>("lines", _tableDef);

            public static readonly IntegerColumn LINEWRAP = DatabaseColumn.Create<IntegerColumn>("linewrap", _tableDef);

            public static readonly IntegerColumn LOCALECHO = DatabaseColumn.Create<IntegerColumn>("localecho", _tableDef);

            public static readonly IntegerColumn NORMAL = DatabaseColumn.Create<IntegerColumn>("normal", _tableDef);

            public static readonly IntegerColumn NORMALREVERSE = DatabaseColumn.Create<IntegerColumn>("normalreverse", _tableDef);

            public static readonly IntegerColumn OUTBOUNDCRLF = DatabaseColumn.Create<IntegerColumn>("outboundcrlf", _tableDef);

            public static readonly IntegerColumn SCROLLBARS = DatabaseColumn.Create<IntegerColumn>("scrollbars", _tableDef);

            public static readonly IntegerColumn SOUND = DatabaseColumn.Create<IntegerColumn>("sound", _tableDef);

            public static readonly IntegerColumn TRANSLATION = DatabaseColumn.Create<IntegerColumn>("translation", _tableDef);

            public static readonly IntegerColumn UNDERLINE = DatabaseColumn.Create<IntegerColumn>("underline", _tableDef);

            public static readonly IntegerColumn UNDERLINEREVERSE = DatabaseColumn.Create<IntegerColumn>("underlinereverse", _tableDef);

            /// <summary>
            /// Lists all thirty descriptors in field order. C# runs static initializers in the
            /// order they appear in the text, so All must stay below every column it lists; if it
            /// were moved above them, the array would capture null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    BLINK,
                    BLINKBRIGHT,
                    BLINKBRIGHTREVERSE,
                    BLINKBRIGHTUL,
                    BLINKBRIGHTULREV,
                    BLINKREVERSE,
                    BLINKULREVERSE,
                    BLINKUNDERLINE,
                    BRIGHT,
                    BRIGHTREVERSE,
                    BRIGHTULREVERSE,
                    BRIGHTUNDERLINE,
                    BUFFERLINES,
                    COLUMNS,
                    CURSORBLINK,
                    CURSORSIZE,
                    FUNCTIONKEYS,
                    IBMTOANSI,
                    INBOUNDCRLF,
                    LINES,
                    LINEWRAP,
                    LOCALECHO,
                    NORMAL,
                    NORMALREVERSE,
                    OUTBOUNDCRLF,
                    SCROLLBARS,
                    SOUND,
                    TRANSLATION,
                    UNDERLINE,
                    UNDERLINEREVERSE
        });
        }

        /// <summary>
        /// String constants that repeat the column names used by Columns and the setters. Because
        /// they are const, code in other assemblies copies the values when it is compiled, so
        /// changing a name here requires rebuilding those callers.
        /// </summary>
        public static class ColumnNames {
            public const string BLINK = "blink";

            public const string BLINKBRIGHT = "blinkbright";

            public const string BLINKBRIGHTREVERSE = "blinkbrightreverse";

            public const string BLINKBRIGHTUL = "blinkbrightul";

            public const string BLINKBRIGHTULREV = "blinkbrightulrev";

            public const string BLINKREVERSE = "blinkreverse";

            public const string BLINKULREVERSE = "blinkulreverse";

            public const string BLINKUNDERLINE = "blinkunderline";

            public const string BRIGHT = "bright";

            public const string BRIGHTREVERSE = "brightreverse";

            public const string BRIGHTULREVERSE = "brightulreverse";

            public const string BRIGHTUNDERLINE = "brightunderline";

            public const string BUFFERLINES = "bufferlines";

            public const string COLUMNS = "columns";

            public const string CURSORBLINK = "cursorblink";

            public const string CURSORSIZE = "cursorsize";

            public const string FUNCTIONKEYS = "functionkeys";

            public const string IBMTOANSI = "ibmtoansi";

            public const string INBOUNDCRLF = "inboundcrlf";

            public const string LINES = "lines";

            public const string LINEWRAP = "linewrap";

            public const string LOCALECHO = "localecho";

            public const string NORMAL = "normal";

            public const string NORMALREVERSE = "normalreverse";

            public const string OUTBOUNDCRLF = "outboundcrlf";

            public const string SCROLLBARS = "scrollbars";

            public const string SOUND = "sound";

            public const string TRANSLATION = "translation";

            public const string UNDERLINE = "underline";

            public const string UNDERLINEREVERSE = "underlinereverse";
        }

        /// <summary>
        /// Fills _tableName from the type's simple name the first time it is read, giving
        /// terminalprefs. This equals the literal table name passed to TableDefinition in
        /// initTableDef, but renaming the class would change only this value. There is no lock; two
        /// first callers may both assign, but they write the same string.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(terminalprefs).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Created once by initTableDef during type initialization and shared by all instances and
        /// by every Columns descriptor.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Cache for TableName; it stays null until that getter is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Registers a map action instead of mapping right away. The lambda captures this instance,
        /// so whenever the mapper runs it, this object's own fields are paired by reference with
        /// their descriptors. All thirty pairs are long fields against IntegerColumn descriptors,
        /// so pairing a field with the wrong column would compile and silently mix up settings.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper) => {
                    // Each call passes the field by reference so the mapper can work on the actual
                    // field of this instance, not on a copy of its value.
                    objectMapper.MapColumn(ref this._blink, Columns.BLINK);
                    objectMapper.MapColumn(ref this._blinkbright, Columns.BLINKBRIGHT);
                    objectMapper.MapColumn(ref this._blinkbrightreverse, Columns.BLINKBRIGHTREVERSE);
                    objectMapper.MapColumn(ref this._blinkbrightul, Columns.BLINKBRIGHTUL);
                    objectMapper.MapColumn(ref this._blinkbrightulrev, Columns.BLINKBRIGHTULREV);
                    objectMapper.MapColumn(ref this._blinkreverse, Columns.BLINKREVERSE);
                    objectMapper.MapColumn(ref this._blinkulreverse, Columns.BLINKULREVERSE);
                    objectMapper.MapColumn(ref this._blinkunderline, Columns.BLINKUNDERLINE);
                    objectMapper.MapColumn(ref this._bright, Columns.BRIGHT);
                    objectMapper.MapColumn(ref this._brightreverse, Columns.BRIGHTREVERSE);
                    objectMapper.MapColumn(ref this._brightulreverse, Columns.BRIGHTULREVERSE);
                    objectMapper.MapColumn(ref this._brightunderline, Columns.BRIGHTUNDERLINE);
                    objectMapper.MapColumn(ref this._bufferlines, Columns.BUFFERLINES);
                    objectMapper.MapColumn(ref this._columns, Columns.COLUMNS);
                    objectMapper.MapColumn(ref this._cursorblink, Columns.CURSORBLINK);
                    objectMapper.MapColumn(ref this._cursorsize, Columns.CURSORSIZE);
                    objectMapper.MapColumn(ref this._functionkeys, Columns.FUNCTIONKEYS);
                    objectMapper.MapColumn(ref this._ibmtoansi, Columns.IBMTOANSI);
                    objectMapper.MapColumn(ref this._inboundcrlf, Columns.INBOUNDCRLF);
                    objectMapper.MapColumn(ref this._lines, Columns.LINES);
                    objectMapper.MapColumn(ref this._linewrap, Columns.LINEWRAP);
                    objectMapper.MapColumn(ref this._localecho, Columns.LOCALECHO);
                    objectMapper.MapColumn(ref this._normal, Columns.NORMAL);
                    objectMapper.MapColumn(ref this._normalreverse, Columns.NORMALREVERSE);
                    objectMapper.MapColumn(ref this._outboundcrlf, Columns.OUTBOUNDCRLF);
                    objectMapper.MapColumn(ref this._scrollbars, Columns.SCROLLBARS);
                    objectMapper.MapColumn(ref this._sound, Columns.SOUND);
                    objectMapper.MapColumn(ref this._translation, Columns.TRANSLATION);
                    objectMapper.MapColumn(ref this._underline, Columns.UNDERLINE);
                    // The last pair. A new setting needs its own line here, or its field is left
                    // out of the mapping.
                    objectMapper.MapColumn(ref this._underlinereverse, Columns.UNDERLINEREVERSE);
                });
        }

        /// <summary>
        /// Empty, so a call with any data source name does nothing for this type. Every column in
        /// initTableDef has MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Returns false for every instance, leaving key generation to the standard path of
        /// DataObject. None of the columns built in initTableDef is marked primary or identity.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema as a fixed array of thirty ColumnDefinition entries. Each entry is an
        /// Integer column whose Property names the matching backing field, with IsPrimary and
        /// IsIdentity false and MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The size must equal the number of entries filled below. Adding a setting without
            // raising it would make the write to columns[30] throw IndexOutOfRangeException while
            // the type initializes, and that would surface as TypeInitializationException on first
            // use of the type.
            ColumnDefinition[] columns = new ColumnDefinition[30];
            // Index 0 pairs the column blink with the field _blink; later indices follow the same
            // alphabetical order as the fields and Columns.All.
            columns[0] = new ColumnDefinition("blink", DataType.Integer);
            // This string repeats the private field name exactly. Renaming a field leaves this
            // text stale unless it is edited too.
            columns[0].Property = "_blink";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("blinkbright", DataType.Integer);
            columns[1].Property = "_blinkbright";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("blinkbrightreverse", DataType.Integer);
            columns[2].Property = "_blinkbrightreverse";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("blinkbrightul", DataType.Integer);
            columns[3].Property = "_blinkbrightul";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Index 4 keeps the shortened name blinkbrightulrev in both the column and the
            // property string, matching the field declared above.
            columns[4] = new ColumnDefinition("blinkbrightulrev", DataType.Integer);
            columns[4].Property = "_blinkbrightulrev";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("blinkreverse", DataType.Integer);
            columns[5].Property = "_blinkreverse";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("blinkulreverse", DataType.Integer);
            columns[6].Property = "_blinkulreverse";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("blinkunderline", DataType.Integer);
            columns[7].Property = "_blinkunderline";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("bright", DataType.Integer);
            columns[8].Property = "_bright";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("brightreverse", DataType.Integer);
            columns[9].Property = "_brightreverse";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("brightulreverse", DataType.Integer);
            columns[10].Property = "_brightulreverse";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("brightunderline", DataType.Integer);
            columns[11].Property = "_brightunderline";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("bufferlines", DataType.Integer);
            columns[12].Property = "_bufferlines";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            // Index 13 is the setting named columns, not the local array, which happens to share
            // that name.
            columns[13] = new ColumnDefinition("columns", DataType.Integer);
            columns[13].Property = "_columns";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("cursorblink", DataType.Integer);
            columns[14].Property = "_cursorblink";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("cursorsize", DataType.Integer);
            columns[15].Property = "_cursorsize";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("functionkeys", DataType.Integer);
            columns[16].Property = "_functionkeys";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("ibmtoansi", DataType.Integer);
            columns[17].Property = "_ibmtoansi";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("inboundcrlf", DataType.Integer);
            columns[18].Property = "_inboundcrlf";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            columns[19] = new ColumnDefinition("lines", DataType.Integer);
            columns[19].Property = "_lines";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new ColumnDefinition("linewrap", DataType.Integer);
            columns[20].Property = "_linewrap";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new ColumnDefinition("localecho", DataType.Integer);
            columns[21].Property = "_localecho";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            columns[22] = new ColumnDefinition("normal", DataType.Integer);
            columns[22].Property = "_normal";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            columns[23] = new ColumnDefinition("normalreverse", DataType.Integer);
            columns[23].Property = "_normalreverse";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            columns[24] = new ColumnDefinition("outboundcrlf", DataType.Integer);
            columns[24].Property = "_outboundcrlf";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            columns[25] = new ColumnDefinition("scrollbars", DataType.Integer);
            columns[25].Property = "_scrollbars";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;
            columns[26] = new ColumnDefinition("sound", DataType.Integer);
            columns[26].Property = "_sound";
            columns[26].IsPrimary = false;
            columns[26].IsIdentity = false;
            columns[26].MaxNumKey = 0;
            columns[27] = new ColumnDefinition("translation", DataType.Integer);
            columns[27].Property = "_translation";
            columns[27].IsPrimary = false;
            columns[27].IsIdentity = false;
            columns[27].MaxNumKey = 0;
            columns[28] = new ColumnDefinition("underline", DataType.Integer);
            columns[28].Property = "_underline";
            columns[28].IsPrimary = false;
            columns[28].IsIdentity = false;
            columns[28].MaxNumKey = 0;
            // Index 29 is the last slot of the thirty-element array.
            columns[29] = new ColumnDefinition("underlinereverse", DataType.Integer);
            columns[29].Property = "_underlinereverse";
            columns[29].IsPrimary = false;
            columns[29].IsIdentity = false;
            columns[29].MaxNumKey = 0;
            // Builds the definition from the literal table name, the thirty columns and an empty
            // index array, so no indexes are declared, followed by DbSpace.Eight, the mapped type
            // and a final string argument, all passed as given.
            return new TableDefinition("terminalprefs", columns, new IndexDefinition[0], DbSpace.Eight, typeof(terminalprefs), "dranerel");
        }

        /// <summary>
        /// Leaves every setting at the long default of 0. Any other values arrive later through the
        /// setters or through the action registered in InitializeColumns.
        /// </summary>
        public terminalprefs() {
        }
    }
}
