/*
 * Maps one row of the scheduleitem table onto a serializable object with forty-one columns: a
 * primary key, several scheduling numbers, an execution time, seven weekday-named columns, two
 * columns for each calendar month and a flags value. A single static TableDefinition, built once
 * by initTableDef, supplies the column types, the primary key and one index. GetTableDefinition
 * hands that same object to every instance. The nested Columns class creates its column objects
 * against that definition, and InitializeColumns ties each column to its private field through the
 * builder's map action. The public properties send every write through the base class's
 * setFieldIfDifferent together with the column's name, so column names appear as literals in
 * several places that have to agree.
 */
using System;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    //Represents a row in the scheduleitem table
    [Serializable]
    public sealed class scheduleitem : DataObject
    {
        #region Public methods
        
        /// <summary>
        /// Returns the shared static definition rather than building one, so every scheduleitem
        /// instance, and every column object in Columns, refers to the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Reading _tableDef runs the class's static field initializers first if they have not
            // yet run, so the value returned is the result of initTableDef.
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key value: initTableDef marks schedulenum as the only primary column and as the
        /// sole column of index scheduleitem1. This setter, like every setter here, does not assign
        /// the field directly. It hands setFieldIfDifferent from the DataObject base the backing
        /// field by reference, the new value and the column name.
        /// </summary>
        public long schedulenum
        {
            get { return _schedulenum; }
            set { setFieldIfDifferent<long>(ref _schedulenum, value, "schedulenum"); }
        }
        
        /// <summary>
        /// A plain long column, and this class applies no range check or meaning of its own to it.
        /// </summary>
        public long scheduletype
        {
            get { return _scheduletype; }
            // The literal "scheduletype" must match ColumnNames.SCHEDULETYPE and the name given to
            // Columns.SCHEDULETYPE and colDef2. The compiler does not link these strings, so
            // renaming a column means changing every copy, here and in each other setter.
            set { setFieldIfDifferent<long>(ref _scheduletype, value, "scheduletype"); }
        }
        
        /// <summary>
        /// Stored as a long and declared DataType.Integer in the table definition. No unit is
        /// stated here, and this class does not relate the value to repeatperiod or executeat.
        /// </summary>
        public long initialperiod
        {
            get { return _initialperiod; }
            set { setFieldIfDifferent<long>(ref _initialperiod, value, "initialperiod"); }
        }
        
        /// <summary>
        /// Same shape as initialperiod: a long backed by an IntegerColumn, with no check that ties
        /// the two values together.
        /// </summary>
        public long repeatperiod
        {
            get { return _repeatperiod; }
            set { setFieldIfDifferent<long>(ref _repeatperiod, value, "repeatperiod"); }
        }
        
        /// <summary>
        /// The only DateTime property. A new instance starts with ONBASE_DEFAULT_DATETIME from
        /// FenteLor.Common.Default rather than default(DateTime). Its column is declared
        /// DataType.DateTime and created as a DateTimeColumn.
        /// </summary>
        public System.DateTime executeat
        {
            get { return _executeat; }
            // This is the one setter that calls setFieldIfDifferent with the type argument
            // System.DateTime; every other setter passes long.
            set { setFieldIfDifferent<System.DateTime>(ref _executeat, value, "executeat"); }
        }
        
        /// <summary>
        /// Held in a single long. The class stores whatever value it is given and leaves any
        /// interpretation to the code that reads it.
        /// </summary>
        public long daysofweek
        {
            get { return _daysofweek; }
            set { setFieldIfDifferent<long>(ref _daysofweek, value, "daysofweek"); }
        }
        
        /// <summary>
        /// Like daysofweek, a single long that this class neither validates nor decodes.
        /// </summary>
        public long monthsofyear
        {
            get { return _monthsofyear; }
            set { setFieldIfDifferent<long>(ref _monthsofyear, value, "monthsofyear"); }
        }
        
        /// <summary>
        /// daysofmonth1 and daysofmonth2 are two separate long columns. Nothing in this class
        /// combines them, so code that treats them as one value has to read and write both.
        /// </summary>
        public long daysofmonth1
        {
            get { return _daysofmonth1; }
            set { setFieldIfDifferent<long>(ref _daysofmonth1, value, "daysofmonth1"); }
        }
        
        public long daysofmonth2
        {
            get { return _daysofmonth2; }
            set { setFieldIfDifferent<long>(ref _daysofmonth2, value, "daysofmonth2"); }
        }
        
        /// <summary>
        /// First of seven weekday-named columns, sundaysofmonth through saturdaysofmonth, each a
        /// separate long with the same getter and setter pattern and its own IntegerColumn.
        /// </summary>
        public long sundaysofmonth
        {
            get { return _sundaysofmonth; }
            set { setFieldIfDifferent<long>(ref _sundaysofmonth, value, "sundaysofmonth"); }
        }
        
        public long mondaysofmonth
        {
            get { return _mondaysofmonth; }
            set { setFieldIfDifferent<long>(ref _mondaysofmonth, value, "mondaysofmonth"); }
        }
        
        public long tuesdaysofmonth
        {
            get { return _tuesdaysofmonth; }
            set { setFieldIfDifferent<long>(ref _tuesdaysofmonth, value, "tuesdaysofmonth"); }
        }
        
        public long wednesdaysofmonth
        {
            get { return _wednesdaysofmonth; }
            set { setFieldIfDifferent<long>(ref _wednesdaysofmonth, value, "wednesdaysofmonth"); }
        }
        
        public long thursdaysofmonth
        {
            get { return _thursdaysofmonth; }
            set { setFieldIfDifferent<long>(ref _thursdaysofmonth, value, "thursdaysofmonth"); }
        }
        
        public long fridaysofmonth
        {
            get { return _fridaysofmonth; }
            set { setFieldIfDifferent<long>(ref _fridaysofmonth, value, "fridaysofmonth"); }
        }
        
        public long saturdaysofmonth
        {
            get { return _saturdaysofmonth; }
            set { setFieldIfDifferent<long>(ref _saturdaysofmonth, value, "saturdaysofmonth"); }
        }
        
        /// <summary>
        /// First of twelve pairs of month columns, jandays1 and jandays2 through decdays1 and
        /// decdays2. Each member of a pair is set by its own setter call, so updating a pair takes
        /// two calls.
        /// </summary>
        public long jandays1
        {
            get { return _jandays1; }
            set { setFieldIfDifferent<long>(ref _jandays1, value, "jandays1"); }
        }
        
        public long jandays2
        {
            get { return _jandays2; }
            set { setFieldIfDifferent<long>(ref _jandays2, value, "jandays2"); }
        }
        
        public long febdays1
        {
            get { return _febdays1; }
            set { setFieldIfDifferent<long>(ref _febdays1, value, "febdays1"); }
        }
        
        public long febdays2
        {
            get { return _febdays2; }
            set { setFieldIfDifferent<long>(ref _febdays2, value, "febdays2"); }
        }
        
        public long mardays1
        {
            get { return _mardays1; }
            set { setFieldIfDifferent<long>(ref _mardays1, value, "mardays1"); }
        }
        
        public long mardays2
        {
            get { return _mardays2; }
            set { setFieldIfDifferent<long>(ref _mardays2, value, "mardays2"); }
        }
        
        /// <summary>
        /// The suffixes 1 and 2 name two distinct database columns, not positions in an array; each
        /// has its own field, property, Columns entry and ColumnDefinition.
        /// </summary>
        public long aprdays1
        {
            get { return _aprdays1; }
            set { setFieldIfDifferent<long>(ref _aprdays1, value, "aprdays1"); }
        }
        
        public long aprdays2
        {
            get { return _aprdays2; }
            set { setFieldIfDifferent<long>(ref _aprdays2, value, "aprdays2"); }
        }
        
        public long maydays1
        {
            get { return _maydays1; }
            set { setFieldIfDifferent<long>(ref _maydays1, value, "maydays1"); }
        }
        
        public long maydays2
        {
            get { return _maydays2; }
            set { setFieldIfDifferent<long>(ref _maydays2, value, "maydays2"); }
        }
        
        public long jundays1
        {
            get { return _jundays1; }
            set { setFieldIfDifferent<long>(ref _jundays1, value, "jundays1"); }
        }
        
        public long jundays2
        {
            get { return _jundays2; }
            set { setFieldIfDifferent<long>(ref _jundays2, value, "jundays2"); }
        }
        
        public long juldays1
        {
            get { return _juldays1; }
            set { setFieldIfDifferent<long>(ref _juldays1, value, "juldays1"); }
        }
        
        public long juldays2
        {
            get { return _juldays2; }
            set { setFieldIfDifferent<long>(ref _juldays2, value, "juldays2"); }
        }
        
        public long augdays1
        {
            get { return _augdays1; }
            set { setFieldIfDifferent<long>(ref _augdays1, value, "augdays1"); }
        }
        
        public long augdays2
        {
            get { return _augdays2; }
            set { setFieldIfDifferent<long>(ref _augdays2, value, "augdays2"); }
        }
        
        public long sepdays1
        {
            get { return _sepdays1; }
            set { setFieldIfDifferent<long>(ref _sepdays1, value, "sepdays1"); }
        }
        
        public long sepdays2
        {
            get { return _sepdays2; }
            set { setFieldIfDifferent<long>(ref _sepdays2, value, "sepdays2"); }
        }
        
        public long octdays1
        {
            get { return _octdays1; }
            set { setFieldIfDifferent<long>(ref _octdays1, value, "octdays1"); }
        }
        
        public long octdays2
        {
            get { return _octdays2; }
            set { setFieldIfDifferent<long>(ref _octdays2, value, "octdays2"); }
        }
        
        public long novdays1
        {
            get { return _novdays1; }
            set { setFieldIfDifferent<long>(ref _novdays1, value, "novdays1"); }
        }
        
        public long novdays2
        {
            get { return _novdays2; }
            set { setFieldIfDifferent<long>(ref _novdays2, value, "novdays2"); }
        }
        
        public long decdays1
        {
            get { return _decdays1; }
            set { setFieldIfDifferent<long>(ref _decdays1, value, "decdays1"); }
        }
        
        public long decdays2
        {
            get { return _decdays2; }
            set { setFieldIfDifferent<long>(ref _decdays2, value, "decdays2"); }
        }
        
        /// <summary>
        /// The last column in every ordered list in this class: properties, map action, fields,
        /// Columns, Columns.All, ColumnNames and initTableDef. Adding a column means editing each
        /// of those lists.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gives the CLR type name "scheduleitem", computed on first access and cached in
        /// _tableName. This value comes from the class name, while initTableDef passes the literal
        /// "scheduleitem", so the two agree only while the class keeps this name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The cache is filled without a lock. Callers racing on first access each compute
                // typeof(scheduleitem).Name, which yields the same string, so a later write
                // replaces an earlier one with an equal value.
                if (_tableName == null)
                {
                    _tableName = typeof(scheduleitem).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate with the builder instead of mapping immediately, leaving the
        /// builder to decide when to run it. The lambda captures this, so it maps the fields of the
        /// instance on which InitializeColumns was called.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each MapColumn call pairs a private field with its column object from the nested
                // Columns class. The field is passed by ref, which gives the mapper the field
                // itself rather than a copy of its current value.
                objectMapper.MapColumn(ref this._schedulenum, scheduleitem.Columns.SCHEDULENUM);
                objectMapper.MapColumn(ref this._scheduletype, scheduleitem.Columns.SCHEDULETYPE);
                objectMapper.MapColumn(ref this._initialperiod, scheduleitem.Columns.INITIALPERIOD);
                objectMapper.MapColumn(ref this._repeatperiod, scheduleitem.Columns.REPEATPERIOD);
                // _executeat is paired with a DateTimeColumn, while every other field here is
                // paired with an IntegerColumn, so the field type and the column type match in
                // each call.
                objectMapper.MapColumn(ref this._executeat, scheduleitem.Columns.EXECUTEAT);
                objectMapper.MapColumn(ref this._daysofweek, scheduleitem.Columns.DAYSOFWEEK);
                objectMapper.MapColumn(ref this._monthsofyear, scheduleitem.Columns.MONTHSOFYEAR);
                objectMapper.MapColumn(ref this._daysofmonth1, scheduleitem.Columns.DAYSOFMONTH1);
                objectMapper.MapColumn(ref this._daysofmonth2, scheduleitem.Columns.DAYSOFMONTH2);
                objectMapper.MapColumn(ref this._sundaysofmonth, scheduleitem.Columns.SUNDAYSOFMONTH);
                objectMapper.MapColumn(ref this._mondaysofmonth, scheduleitem.Columns.MONDAYSOFMONTH);
                objectMapper.MapColumn(ref this._tuesdaysofmonth, scheduleitem.Columns.TUESDAYSOFMONTH);
                objectMapper.MapColumn(ref this._wednesdaysofmonth, scheduleitem.Columns.WEDNESDAYSOFMONTH);
                objectMapper.MapColumn(ref this._thursdaysofmonth, scheduleitem.Columns.THURSDAYSOFMONTH);
                objectMapper.MapColumn(ref this._fridaysofmonth, scheduleitem.Columns.FRIDAYSOFMONTH);
                objectMapper.MapColumn(ref this._saturdaysofmonth, scheduleitem.Columns.SATURDAYSOFMONTH);
                objectMapper.MapColumn(ref this._jandays1, scheduleitem.Columns.JANDAYS1);
                objectMapper.MapColumn(ref this._jandays2, scheduleitem.Columns.JANDAYS2);
                objectMapper.MapColumn(ref this._febdays1, scheduleitem.Columns.FEBDAYS1);
                objectMapper.MapColumn(ref this._febdays2, scheduleitem.Columns.FEBDAYS2);
                objectMapper.MapColumn(ref this._mardays1, scheduleitem.Columns.MARDAYS1);
                objectMapper.MapColumn(ref this._mardays2, scheduleitem.Columns.MARDAYS2);
                objectMapper.MapColumn(ref this._aprdays1, scheduleitem.Columns.APRDAYS1);
                objectMapper.MapColumn(ref this._aprdays2, scheduleitem.Columns.APRDAYS2);
                objectMapper.MapColumn(ref this._maydays1, scheduleitem.Columns.MAYDAYS1);
                objectMapper.MapColumn(ref this._maydays2, scheduleitem.Columns.MAYDAYS2);
                objectMapper.MapColumn(ref this._jundays1, scheduleitem.Columns.JUNDAYS1);
                objectMapper.MapColumn(ref this._jundays2, scheduleitem.Columns.JUNDAYS2);
                objectMapper.MapColumn(ref this._juldays1, scheduleitem.Columns.JULDAYS1);
                objectMapper.MapColumn(ref this._juldays2, scheduleitem.Columns.JULDAYS2);
                objectMapper.MapColumn(ref this._augdays1, scheduleitem.Columns.AUGDAYS1);
                objectMapper.MapColumn(ref this._augdays2, scheduleitem.Columns.AUGDAYS2);
                objectMapper.MapColumn(ref this._sepdays1, scheduleitem.Columns.SEPDAYS1);
                objectMapper.MapColumn(ref this._sepdays2, scheduleitem.Columns.SEPDAYS2);
                objectMapper.MapColumn(ref this._octdays1, scheduleitem.Columns.OCTDAYS1);
                objectMapper.MapColumn(ref this._octdays2, scheduleitem.Columns.OCTDAYS2);
                objectMapper.MapColumn(ref this._novdays1, scheduleitem.Columns.NOVDAYS1);
                objectMapper.MapColumn(ref this._novdays2, scheduleitem.Columns.NOVDAYS2);
                objectMapper.MapColumn(ref this._decdays1, scheduleitem.Columns.DECDAYS1);
                objectMapper.MapColumn(ref this._decdays2, scheduleitem.Columns.DECDAYS2);
                // Forty-one MapColumn calls in total, one per field, in the same order as colDef1
                // to colDef41 in initTableDef. A field left out of this list is not mapped by this
                // action.
                objectMapper.MapColumn(ref this._flags, scheduleitem.Columns.FLAGS);
            });
        }

        /// <summary>
        /// This method is required by all classes that inherit from DataObject, but it actually
        /// does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Indicates whether IDD uses non-standard key generation. If true, the key column is not generated by
        /// calling orcldbkeyinit or oledbkeyinit for the associated idd dataset. The value that identifies inserted
        /// rows should be used during insert commands.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false for this table, so schedulenum, the only primary column, falls
            // under the standard key-generation route described above.
            get { return false; }
        }
        #endregion
        //Variables
        private long _schedulenum;
        /// <summary>
        /// Private backing fields, one per column, each named after its column with a leading
        /// underscore. initTableDef refers to each field by that exact name through
        /// ColumnDefinition.Property. The long fields start at 0 until they are set or mapped.
        /// </summary>
        private long _scheduletype;
        private long _initialperiod;
        private long _repeatperiod;
        /// <summary>
        /// The only field with an explicit initializer, so a new row that has not been mapped
        /// carries this default constant in executeat rather than DateTime.MinValue.
        /// </summary>
        private System.DateTime _executeat = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _daysofweek;
        private long _monthsofyear;
        private long _daysofmonth1;
        private long _daysofmonth2;
        private long _sundaysofmonth;
        private long _mondaysofmonth;
        private long _tuesdaysofmonth;
        private long _wednesdaysofmonth;
        private long _thursdaysofmonth;
        private long _fridaysofmonth;
        private long _saturdaysofmonth;
        /// <summary>
        /// Twenty-four month fields follow, two per month, from January to December in the same
        /// order as the properties above.
        /// </summary>
        private long _jandays1;
        private long _jandays2;
        private long _febdays1;
        private long _febdays2;
        private long _mardays1;
        private long _mardays2;
        private long _aprdays1;
        private long _aprdays2;
        private long _maydays1;
        private long _maydays2;
        private long _jundays1;
        private long _jundays2;
        private long _juldays1;
        private long _juldays2;
        private long _augdays1;
        private long _augdays2;
        private long _sepdays1;
        private long _sepdays2;
        private long _octdays1;
        private long _octdays2;
        private long _novdays1;
        private long _novdays2;
        private long _decdays1;
        private long _decdays2;
        private long _flags;

        #region Columns Nested Type

        /// <summary>
        /// Holds static column objects, each created by DatabaseColumn.Create against _tableDef and
        /// typed as IntegerColumn, or DateTimeColumn for executeat alone. These initializers run on
        /// first use of Columns, for example from the map action in InitializeColumns. At that
        /// point they read scheduleitem._tableDef, which already holds the result of initTableDef
        /// because that method does not touch Columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The name strings passed here must match those in the ColumnDefinitions of
            /// initTableDef and in ColumnNames; each copy is written out separately.
            /// </summary>
            public static readonly IntegerColumn SCHEDULENUM =  DatabaseColumn.Create<IntegerColumn>("schedulenum", _tableDef);
            public static readonly IntegerColumn SCHEDULETYPE =  DatabaseColumn.Create<IntegerColumn>("scheduletype", _tableDef);
            public static readonly IntegerColumn INITIALPERIOD =  DatabaseColumn.Create<IntegerColumn>("initialperiod", _tableDef);
            public static readonly IntegerColumn REPEATPERIOD =  DatabaseColumn.Create<IntegerColumn>("repeatperiod", _tableDef);
            /// <summary>
            /// The only column created as a DateTimeColumn, matching DataType.DateTime on colDef5.
            /// </summary>
            public static readonly DateTimeColumn EXECUTEAT =  DatabaseColumn.Create<DateTimeColumn>("executeat", _tableDef);
            public static readonly IntegerColumn DAYSOFWEEK =  DatabaseColumn.Create<IntegerColumn>("daysofweek", _tableDef);
            public static readonly IntegerColumn MONTHSOFYEAR =  DatabaseColumn.Create<IntegerColumn>("monthsofyear", _tableDef);
            public static readonly IntegerColumn DAYSOFMONTH1 =  DatabaseColumn.Create<IntegerColumn>("daysofmonth1", _tableDef);
            public static readonly IntegerColumn DAYSOFMONTH2 =  DatabaseColumn.Create<IntegerColumn>("daysofmonth2", _tableDef);
            public static readonly IntegerColumn SUNDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("sundaysofmonth", _tableDef);
            public static readonly IntegerColumn MONDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("mondaysofmonth", _tableDef);
            public static readonly IntegerColumn TUESDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("tuesdaysofmonth", _tableDef);
            public static readonly IntegerColumn WEDNESDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("wednesdaysofmonth", _tableDef);
            public static readonly IntegerColumn THURSDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("thursdaysofmonth", _tableDef);
            public static readonly IntegerColumn FRIDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("fridaysofmonth", _tableDef);
            public static readonly IntegerColumn SATURDAYSOFMONTH =  DatabaseColumn.Create<IntegerColumn>("saturdaysofmonth", _tableDef);
            public static readonly IntegerColumn JANDAYS1 =  DatabaseColumn.Create<IntegerColumn>("jandays1", _tableDef);
            public static readonly IntegerColumn JANDAYS2 =  DatabaseColumn.Create<IntegerColumn>("jandays2", _tableDef);
            public static readonly IntegerColumn FEBDAYS1 =  DatabaseColumn.Create<IntegerColumn>("febdays1", _tableDef);
            public static readonly IntegerColumn FEBDAYS2 =  DatabaseColumn.Create<IntegerColumn>("febdays2", _tableDef);
            public static readonly IntegerColumn MARDAYS1 =  DatabaseColumn.Create<IntegerColumn>("mardays1", _tableDef);
            public static readonly IntegerColumn MARDAYS2 =  DatabaseColumn.Create<IntegerColumn>("mardays2", _tableDef);
            public static readonly IntegerColumn APRDAYS1 =  DatabaseColumn.Create<IntegerColumn>("aprdays1", _tableDef);
            public static readonly IntegerColumn APRDAYS2 =  DatabaseColumn.Create<IntegerColumn>("aprdays2", _tableDef);
            public static readonly IntegerColumn MAYDAYS1 =  DatabaseColumn.Create<IntegerColumn>("maydays1", _tableDef);
            public static readonly IntegerColumn MAYDAYS2 =  DatabaseColumn.Create<IntegerColumn>("maydays2", _tableDef);
            public static readonly IntegerColumn JUNDAYS1 =  DatabaseColumn.Create<IntegerColumn>("jundays1", _tableDef);
            public static readonly IntegerColumn JUNDAYS2 =  DatabaseColumn.Create<IntegerColumn>("jundays2", _tableDef);
            public static readonly IntegerColumn JULDAYS1 =  DatabaseColumn.Create<IntegerColumn>("juldays1", _tableDef);
            public static readonly IntegerColumn JULDAYS2 =  DatabaseColumn.Create<IntegerColumn>("juldays2", _tableDef);
            public static readonly IntegerColumn AUGDAYS1 =  DatabaseColumn.Create<IntegerColumn>("augdays1", _tableDef);
            public static readonly IntegerColumn AUGDAYS2 =  DatabaseColumn.Create<IntegerColumn>("augdays2", _tableDef);
            public static readonly IntegerColumn SEPDAYS1 =  DatabaseColumn.Create<IntegerColumn>("sepdays1", _tableDef);
            public static readonly IntegerColumn SEPDAYS2 =  DatabaseColumn.Create<IntegerColumn>("sepdays2", _tableDef);
            public static readonly IntegerColumn OCTDAYS1 =  DatabaseColumn.Create<IntegerColumn>("octdays1", _tableDef);
            public static readonly IntegerColumn OCTDAYS2 =  DatabaseColumn.Create<IntegerColumn>("octdays2", _tableDef);
            public static readonly IntegerColumn NOVDAYS1 =  DatabaseColumn.Create<IntegerColumn>("novdays1", _tableDef);
            public static readonly IntegerColumn NOVDAYS2 =  DatabaseColumn.Create<IntegerColumn>("novdays2", _tableDef);
            public static readonly IntegerColumn DECDAYS1 =  DatabaseColumn.Create<IntegerColumn>("decdays1", _tableDef);
            public static readonly IntegerColumn DECDAYS2 =  DatabaseColumn.Create<IntegerColumn>("decdays2", _tableDef);
            public static readonly IntegerColumn FLAGS =  DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Collects the forty-one columns above into one AllColumns object, in declaration
            /// order. Static readonly fields initialize in text order, so All must stay below every
            /// column it lists; if it were moved above them, the array would be built from fields
            /// that are still null.
            /// </summary>
            public static readonly AllColumns All =  DatabaseColumn.Create(new DatabaseColumn[]{SCHEDULENUM,SCHEDULETYPE,INITIALPERIOD,REPEATPERIOD,EXECUTEAT,DAYSOFWEEK,MONTHSOFYEAR,DAYSOFMONTH1,DAYSOFMONTH2,SUNDAYSOFMONTH,MONDAYSOFMONTH,TUESDAYSOFMONTH,WEDNESDAYSOFMONTH,THURSDAYSOFMONTH,FRIDAYSOFMONTH,SATURDAYSOFMONTH,JANDAYS1,JANDAYS2,FEBDAYS1,FEBDAYS2,MARDAYS1,MARDAYS2,APRDAYS1,APRDAYS2,MAYDAYS1,MAYDAYS2,JUNDAYS1,JUNDAYS2,JULDAYS1,JULDAYS2,AUGDAYS1,AUGDAYS2,SEPDAYS1,SEPDAYS2,OCTDAYS1,OCTDAYS2,NOVDAYS1,NOVDAYS2,DECDAYS1,DECDAYS2,FLAGS});
        }
        

        /// <summary>
        /// The column names as const strings. Because they are const, their values are copied into
        /// calling code at compile time, and a change here reaches other assemblies only when those
        /// assemblies are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are the same literals used in the property setters, in Columns and in
            /// initTableDef. None of those places reads from ColumnNames, so every copy is kept in
            /// step by hand.
            /// </summary>
            public const string SCHEDULENUM = "schedulenum";
            public const string SCHEDULETYPE = "scheduletype";
            public const string INITIALPERIOD = "initialperiod";
            public const string REPEATPERIOD = "repeatperiod";
            public const string EXECUTEAT = "executeat";
            public const string DAYSOFWEEK = "daysofweek";
            public const string MONTHSOFYEAR = "monthsofyear";
            public const string DAYSOFMONTH1 = "daysofmonth1";
            public const string DAYSOFMONTH2 = "daysofmonth2";
            public const string SUNDAYSOFMONTH = "sundaysofmonth";
            public const string MONDAYSOFMONTH = "mondaysofmonth";
            public const string TUESDAYSOFMONTH = "tuesdaysofmonth";
            public const string WEDNESDAYSOFMONTH = "wednesdaysofmonth";
            public const string THURSDAYSOFMONTH = "thursdaysofmonth";
            public const string FRIDAYSOFMONTH = "fridaysofmonth";
            public const string SATURDAYSOFMONTH = "saturdaysofmonth";
            public const string JANDAYS1 = "jandays1";
            public const string JANDAYS2 = "jandays2";
            public const string FEBDAYS1 = "febdays1";
            public const string FEBDAYS2 = "febdays2";
            public const string MARDAYS1 = "mardays1";
            public const string MARDAYS2 = "mardays2";
            public const string APRDAYS1 = "aprdays1";
            public const string APRDAYS2 = "aprdays2";
            public const string MAYDAYS1 = "maydays1";
            public const string MAYDAYS2 = "maydays2";
            public const string JUNDAYS1 = "jundays1";
            public const string JUNDAYS2 = "jundays2";
            public const string JULDAYS1 = "juldays1";
            public const string JULDAYS2 = "juldays2";
            public const string AUGDAYS1 = "augdays1";
            public const string AUGDAYS2 = "augdays2";
            public const string SEPDAYS1 = "sepdays1";
            public const string SEPDAYS2 = "sepdays2";
            public const string OCTDAYS1 = "octdays1";
            public const string OCTDAYS2 = "octdays2";
            public const string NOVDAYS1 = "novdays1";
            public const string NOVDAYS2 = "novdays2";
            public const string DECDAYS1 = "decdays1";
            public const string DECDAYS2 = "decdays2";
            public const string FLAGS = "flags";
        }
        #endregion


        /// <summary>
        /// Name of this table.
        /// </summary>
        private static string _tableName = null;
        #region TableDefinition

        /// <summary>
        /// A static field, built once when the type initializes, by calling initTableDef. Static
        /// fields are not part of an instance's serialized state, so a deserialized scheduleitem
        /// uses the definition built in the process that loads it.
        /// </summary>
        [NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();
        
        
        /// <summary>
        /// Initializes the table definition, which contains the datatypes and primary key
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Builds one ColumnDefinition per column and sets the same four values on each: the
            // backing field name as Property, IsPrimary, IsIdentity and MaxNumKey. Only colDef1
            // differs from the rest, by having IsPrimary set to true.
            ColumnDefinition colDef1 = new ColumnDefinition("schedulenum", DataType.Integer);
            // Property is a string that names the private field. Renaming _schedulenum without
            // changing this string would leave the definition pointing at a name the class no
            // longer has, and the same holds for every colDef below.
            colDef1.Property = "_schedulenum";
            colDef1.IsPrimary = true;
            // IsIdentity is false here as for every other column, and MaxNumKey is 0 on all
            // forty-one definitions.
            colDef1.IsIdentity = false;
            colDef1.MaxNumKey = 0;
            ColumnDefinition colDef2 = new ColumnDefinition("scheduletype", DataType.Integer);
            colDef2.Property = "_scheduletype";
            colDef2.IsPrimary = false;
            colDef2.IsIdentity = false;
            colDef2.MaxNumKey = 0;
            ColumnDefinition colDef3 = new ColumnDefinition("initialperiod", DataType.Integer);
            colDef3.Property = "_initialperiod";
            colDef3.IsPrimary = false;
            colDef3.IsIdentity = false;
            colDef3.MaxNumKey = 0;
            ColumnDefinition colDef4 = new ColumnDefinition("repeatperiod", DataType.Integer);
            colDef4.Property = "_repeatperiod";
            colDef4.IsPrimary = false;
            colDef4.IsIdentity = false;
            colDef4.MaxNumKey = 0;
            // The only column declared with DataType.DateTime; every other column uses
            // DataType.Integer, matching the long fields.
            ColumnDefinition colDef5 = new ColumnDefinition("executeat", DataType.DateTime);
            colDef5.Property = "_executeat";
            colDef5.IsPrimary = false;
            colDef5.IsIdentity = false;
            colDef5.MaxNumKey = 0;
            ColumnDefinition colDef6 = new ColumnDefinition("daysofweek", DataType.Integer);
            colDef6.Property = "_daysofweek";
            colDef6.IsPrimary = false;
            colDef6.IsIdentity = false;
            colDef6.MaxNumKey = 0;
            ColumnDefinition colDef7 = new ColumnDefinition("monthsofyear", DataType.Integer);
            colDef7.Property = "_monthsofyear";
            colDef7.IsPrimary = false;
            colDef7.IsIdentity = false;
            colDef7.MaxNumKey = 0;
            ColumnDefinition colDef8 = new ColumnDefinition("daysofmonth1", DataType.Integer);
            colDef8.Property = "_daysofmonth1";
            colDef8.IsPrimary = false;
            colDef8.IsIdentity = false;
            colDef8.MaxNumKey = 0;
            ColumnDefinition colDef9 = new ColumnDefinition("daysofmonth2", DataType.Integer);
            colDef9.Property = "_daysofmonth2";
            colDef9.IsPrimary = false;
            colDef9.IsIdentity = false;
            colDef9.MaxNumKey = 0;
            // colDef10 to colDef16 hold the seven weekday-named columns, in order from
            // sundaysofmonth to saturdaysofmonth.
            ColumnDefinition colDef10 = new ColumnDefinition("sundaysofmonth", DataType.Integer);
            colDef10.Property = "_sundaysofmonth";
            colDef10.IsPrimary = false;
            colDef10.IsIdentity = false;
            colDef10.MaxNumKey = 0;
            ColumnDefinition colDef11 = new ColumnDefinition("mondaysofmonth", DataType.Integer);
            colDef11.Property = "_mondaysofmonth";
            colDef11.IsPrimary = false;
            colDef11.IsIdentity = false;
            colDef11.MaxNumKey = 0;
            ColumnDefinition colDef12 = new ColumnDefinition("tuesdaysofmonth", DataType.Integer);
            colDef12.Property = "_tuesdaysofmonth";
            colDef12.IsPrimary = false;
            colDef12.IsIdentity = false;
            colDef12.MaxNumKey = 0;
            ColumnDefinition colDef13 = new ColumnDefinition("wednesdaysofmonth", DataType.Integer);
            colDef13.Property = "_wednesdaysofmonth";
            colDef13.IsPrimary = false;
            colDef13.IsIdentity = false;
            colDef13.MaxNumKey = 0;
            ColumnDefinition colDef14 = new ColumnDefinition("thursdaysofmonth", DataType.Integer);
            colDef14.Property = "_thursdaysofmonth";
            colDef14.IsPrimary = false;
            colDef14.IsIdentity = false;
            colDef14.MaxNumKey = 0;
            ColumnDefinition colDef15 = new ColumnDefinition("fridaysofmonth", DataType.Integer);
            colDef15.Property = "_fridaysofmonth";
            colDef15.IsPrimary = false;
            colDef15.IsIdentity = false;
            colDef15.MaxNumKey = 0;
            ColumnDefinition colDef16 = new ColumnDefinition("saturdaysofmonth", DataType.Integer);
            colDef16.Property = "_saturdaysofmonth";
            colDef16.IsPrimary = false;
            colDef16.IsIdentity = false;
            colDef16.MaxNumKey = 0;
            // colDef17 to colDef40 hold the month columns, two per month, in the same order as the
            // properties, fields and map action.
            ColumnDefinition colDef17 = new ColumnDefinition("jandays1", DataType.Integer);
            colDef17.Property = "_jandays1";
            colDef17.IsPrimary = false;
            colDef17.IsIdentity = false;
            colDef17.MaxNumKey = 0;
            ColumnDefinition colDef18 = new ColumnDefinition("jandays2", DataType.Integer);
            colDef18.Property = "_jandays2";
            colDef18.IsPrimary = false;
            colDef18.IsIdentity = false;
            colDef18.MaxNumKey = 0;
            ColumnDefinition colDef19 = new ColumnDefinition("febdays1", DataType.Integer);
            colDef19.Property = "_febdays1";
            colDef19.IsPrimary = false;
            colDef19.IsIdentity = false;
            colDef19.MaxNumKey = 0;
            ColumnDefinition colDef20 = new ColumnDefinition("febdays2", DataType.Integer);
            colDef20.Property = "_febdays2";
            colDef20.IsPrimary = false;
            colDef20.IsIdentity = false;
            colDef20.MaxNumKey = 0;
            ColumnDefinition colDef21 = new ColumnDefinition("mardays1", DataType.Integer);
            colDef21.Property = "_mardays1";
            colDef21.IsPrimary = false;
            colDef21.IsIdentity = false;
            colDef21.MaxNumKey = 0;
            ColumnDefinition colDef22 = new ColumnDefinition("mardays2", DataType.Integer);
            colDef22.Property = "_mardays2";
            colDef22.IsPrimary = false;
            colDef22.IsIdentity = false;
            colDef22.MaxNumKey = 0;
            ColumnDefinition colDef23 = new ColumnDefinition("aprdays1", DataType.Integer);
            colDef23.Property = "_aprdays1";
            colDef23.IsPrimary = false;
            colDef23.IsIdentity = false;
            colDef23.MaxNumKey = 0;
            ColumnDefinition colDef24 = new ColumnDefinition("aprdays2", DataType.Integer);
            colDef24.Property = "_aprdays2";
            colDef24.IsPrimary = false;
            colDef24.IsIdentity = false;
            colDef24.MaxNumKey = 0;
            ColumnDefinition colDef25 = new ColumnDefinition("maydays1", DataType.Integer);
            colDef25.Property = "_maydays1";
            colDef25.IsPrimary = false;
            colDef25.IsIdentity = false;
            colDef25.MaxNumKey = 0;
            ColumnDefinition colDef26 = new ColumnDefinition("maydays2", DataType.Integer);
            colDef26.Property = "_maydays2";
            colDef26.IsPrimary = false;
            colDef26.IsIdentity = false;
            colDef26.MaxNumKey = 0;
            ColumnDefinition colDef27 = new ColumnDefinition("jundays1", DataType.Integer);
            colDef27.Property = "_jundays1";
            colDef27.IsPrimary = false;
            colDef27.IsIdentity = false;
            colDef27.MaxNumKey = 0;
            ColumnDefinition colDef28 = new ColumnDefinition("jundays2", DataType.Integer);
            colDef28.Property = "_jundays2";
            colDef28.IsPrimary = false;
            colDef28.IsIdentity = false;
            colDef28.MaxNumKey = 0;
            ColumnDefinition colDef29 = new ColumnDefinition("juldays1", DataType.Integer);
            colDef29.Property = "_juldays1";
            colDef29.IsPrimary = false;
            colDef29.IsIdentity = false;
            colDef29.MaxNumKey = 0;
            ColumnDefinition colDef30 = new ColumnDefinition("juldays2", DataType.Integer);
            colDef30.Property = "_juldays2";
            colDef30.IsPrimary = false;
            colDef30.IsIdentity = false;
            colDef30.MaxNumKey = 0;
            ColumnDefinition colDef31 = new ColumnDefinition("augdays1", DataType.Integer);
            colDef31.Property = "_augdays1";
            colDef31.IsPrimary = false;
            colDef31.IsIdentity = false;
            colDef31.MaxNumKey = 0;
            ColumnDefinition colDef32 = new ColumnDefinition("augdays2", DataType.Integer);
            colDef32.Property = "_augdays2";
            colDef32.IsPrimary = false;
            colDef32.IsIdentity = false;
            colDef32.MaxNumKey = 0;
            ColumnDefinition colDef33 = new ColumnDefinition("sepdays1", DataType.Integer);
            colDef33.Property = "_sepdays1";
            colDef33.IsPrimary = false;
            colDef33.IsIdentity = false;
            colDef33.MaxNumKey = 0;
            ColumnDefinition colDef34 = new ColumnDefinition("sepdays2", DataType.Integer);
            colDef34.Property = "_sepdays2";
            colDef34.IsPrimary = false;
            colDef34.IsIdentity = false;
            colDef34.MaxNumKey = 0;
            ColumnDefinition colDef35 = new ColumnDefinition("octdays1", DataType.Integer);
            colDef35.Property = "_octdays1";
            colDef35.IsPrimary = false;
            colDef35.IsIdentity = false;
            colDef35.MaxNumKey = 0;
            ColumnDefinition colDef36 = new ColumnDefinition("octdays2", DataType.Integer);
            colDef36.Property = "_octdays2";
            colDef36.IsPrimary = false;
            colDef36.IsIdentity = false;
            colDef36.MaxNumKey = 0;
            ColumnDefinition colDef37 = new ColumnDefinition("novdays1", DataType.Integer);
            colDef37.Property = "_novdays1";
            colDef37.IsPrimary = false;
            colDef37.IsIdentity = false;
            colDef37.MaxNumKey = 0;
            ColumnDefinition colDef38 = new ColumnDefinition("novdays2", DataType.Integer);
            colDef38.Property = "_novdays2";
            colDef38.IsPrimary = false;
            colDef38.IsIdentity = false;
            colDef38.MaxNumKey = 0;
            ColumnDefinition colDef39 = new ColumnDefinition("decdays1", DataType.Integer);
            colDef39.Property = "_decdays1";
            colDef39.IsPrimary = false;
            colDef39.IsIdentity = false;
            colDef39.MaxNumKey = 0;
            ColumnDefinition colDef40 = new ColumnDefinition("decdays2", DataType.Integer);
            colDef40.Property = "_decdays2";
            colDef40.IsPrimary = false;
            colDef40.IsIdentity = false;
            colDef40.MaxNumKey = 0;
            // colDef41, flags, is the last definition, and the column array passed to
            // TableDefinition below has to list it along with every other colDef.
            ColumnDefinition colDef41 = new ColumnDefinition("flags", DataType.Integer);
            colDef41.Property = "_flags";
            colDef41.IsPrimary = false;
            colDef41.IsIdentity = false;
            colDef41.MaxNumKey = 0;
            // The table's only index is named scheduleitem1 and is built on colDef1 alone. It is
            // placed in DbSpace.Table, like the table itself.
            IndexDefinition idxDef1 = new IndexDefinition("scheduleitem1", new ColumnDefinition[]{colDef1}, DbSpace.Table);
            // The table name is the literal "scheduleitem", equal to TableName only while the
            // class keeps its name. The column array lists colDef1 to colDef41 in order, alongside
            // the single index. typeof(scheduleitem) ties the definition back to this class, and
            // the final string argument is passed as given.
            return new TableDefinition("scheduleitem", new ColumnDefinition[]{colDef1,colDef2,colDef3,colDef4,colDef5,colDef6,colDef7,colDef8,colDef9,colDef10,colDef11,colDef12,colDef13,colDef14,colDef15,colDef16,colDef17,colDef18,colDef19,colDef20,colDef21,colDef22,colDef23,colDef24,colDef25,colDef26,colDef27,colDef28,colDef29,colDef30,colDef31,colDef32,colDef33,colDef34,colDef35,colDef36,colDef37,colDef38,colDef39,colDef40,colDef41}, new IndexDefinition[]{idxDef1}, DbSpace.Table, typeof(scheduleitem), "dranerel");
        }

        #endregion
    }
}
