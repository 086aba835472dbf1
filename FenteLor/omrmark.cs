/*
 * Maps one row of the omrmark table to a serializable object. Fifteen private fields back the
 * public properties, and InitializeColumns binds each field by reference to its typed column
 * object. The schema is built once by initTableDef into the static _tableDef. The nested Columns
 * class reads that definition when it creates its column objects, so the schema always exists
 * before any column does, and ColumnNames supplies the string names both sides use. SetMaxnumKey
 * fills omrmarknum from the legacy key generator, but only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the contents of a row in the omrmark table.
    /// </summary>
    [Serializable]
    public sealed class omrmark: DataObject{

        /// <summary>
        /// Definition of all columns in the omrmark table.
        /// </summary>
        public static class Columns 
        {
            /// <summary>
            /// Each column object is created from its name constant and the shared table
            /// definition. Reading any member of Columns reads omrmark._tableDef, which first runs
            /// omrmark's static initializers, so _tableDef is already built when these lines
            /// execute.
            /// </summary>
            public static readonly IntegerColumn OMRMARKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRMARKNUM, _tableDef);

            public static readonly IntegerColumn OMRNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRNUM, _tableDef);

            /// <summary>
            /// OMRMARKNAME and STATICTEXT are the only CharColumn members here; every other column
            /// is an IntegerColumn backed by a long field.
            /// </summary>
            public static readonly CharColumn OMRMARKNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.OMRMARKNAME, _tableDef);

            public static readonly IntegerColumn OMRMARKTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRMARKTYPE, _tableDef);

            public static readonly IntegerColumn ROWPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ROWPOS, _tableDef);

            public static readonly IntegerColumn COLUMNPOS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.COLUMNPOS, _tableDef);

            public static readonly IntegerColumn MARKFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MARKFLAGS, _tableDef);

            public static readonly IntegerColumn WASMIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WASMIN, _tableDef);

            public static readonly IntegerColumn WASMAX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WASMAX, _tableDef);

            public static readonly IntegerColumn WASFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WASFLAG, _tableDef);

            public static readonly IntegerColumn WASBITCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WASBITCOUNT, _tableDef);

            public static readonly IntegerColumn PARENTMARK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTMARK, _tableDef);

            public static readonly IntegerColumn DIVERTCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DIVERTCOUNT, _tableDef);

            public static readonly IntegerColumn WASSTART = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WASSTART, _tableDef);

            public static readonly CharColumn STATICTEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.STATICTEXT, _tableDef);

            /// <summary>
            /// All lists the fifteen columns in the same order as the backing fields, the MapColumn
            /// calls and the ColumnDefinition array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OMRMARKNUM, OMRNUM, OMRMARKNAME, OMRMARKTYPE, ROWPOS, COLUMNPOS, MARKFLAGS, WASMIN, WASMAX, WASFLAG, WASBITCOUNT, PARENTMARK, DIVERTCOUNT, WASSTART, STATICTEXT);
        }
        
        /// <summary>
        /// Collection of constants for the table's column names
        /// for use in indexing and queries
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// These are const, so assemblies that use them embed the values at compile time and
            /// keep the old text until rebuilt. Each value is its property name in lower case, for
            /// example OMRMARKNUM is "omrmarknum".
            /// </summary>
            public const string OMRMARKNUM = "omrmarknum";

            public const string OMRNUM = "omrnum";

            public const string OMRMARKNAME = "omrmarkname";

            public const string OMRMARKTYPE = "omrmarktype";

            public const string ROWPOS = "rowpos";

            public const string COLUMNPOS = "columnpos";

            public const string MARKFLAGS = "markflags";

            public const string WASMIN = "wasmin";

            public const string WASMAX = "wasmax";

            public const string WASFLAG = "wasflag";

            public const string WASBITCOUNT = "wasbitcount";

            public const string PARENTMARK = "parentmark";

            public const string DIVERTCOUNT = "divertcount";

            public const string WASSTART = "wasstart";

            public const string STATICTEXT = "statictext";
        }
        /// <summary>
        /// The long fields start at 0. A zero _omrmarknum is the state SetMaxnumKey treats as a row
        /// that has no key yet.
        /// </summary>
        long _omrmarknum;
        long _omrnum;
        /// <summary>
        /// String fields start at the shared default string constant rather than null; _statictext
        /// below does the same.
        /// </summary>
        string _omrmarkname = Default.ONBASE_DEFAULT_STRING;
        long _omrmarktype;
        long _rowpos;
        long _columnpos;
        long _markflags;
        long _wasmin;
        long _wasmax;
        long _wasflag;
        long _wasbitcount;
        long _parentmark;
        long _divertcount;
        long _wasstart;
        string _statictext = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Cache for TableName; it stays null until TableName is first read.
        /// </summary>
        [NonSerialized]
        static string _tableName;

        /// <summary>
        /// Built once during type initialization. GetTableDefinition and every Columns member use
        /// this same instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <inheritdoc />
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the cached instance rather than calling initTableDef again, so every call on
            // every row yields the same definition object.
            return _tableDef;
        }

        /// <summary>
        /// System-generated, unique ID number
        /// </summary>
        public long omrmarknum
        {
            get
            {
                return _omrmarknum;
            }
            set
            {
                // Every property setter in this class writes through the inherited
                // setFieldIfDifferent helper rather than assigning its field directly.
                setFieldIfDifferent(ref _omrmarknum, value);
            }
        }

        /// <summary>
        /// Parent omr Number.
        /// </summary>
        public long omrnum
        {
            get
            {
                return _omrnum;
            }
            set
            {
                setFieldIfDifferent(ref _omrnum, value);
            }
        }

        /// <summary>
        /// User-assigned OMR Mark name
        /// </summary>
        public string omrmarkname
        {
            get
            {
                return _omrmarkname;
            }
            set
            {
                setFieldIfDifferent(ref _omrmarkname, value);
            }
        }

        /// <summary>
        /// Constant specifying the type of OMR detection used for the mark
        /// </summary>
        public long omrmarktype
        {
            get
            {
                return _omrmarktype;
            }
            set
            {
                setFieldIfDifferent(ref _omrmarktype, value);
            }
        }

        /// <summary>
        /// Row location of the mark center or start (inches)
        /// </summary>
        public long rowpos
        {
            get
            {
                return _rowpos;
            }
            set
            {
                setFieldIfDifferent(ref _rowpos, value);
            }
        }

        /// <summary>
        /// Column location of the mark center or start (inches)
        /// </summary>
        public long columnpos
        {
            get
            {
                return _columnpos;
            }
            set
            {
                setFieldIfDifferent(ref _columnpos, value);
            }
        }

        /// <summary>
        /// OMR Mark flags
        /// </summary>
        public long markflags
        {
            get
            {
                return _markflags;
            }
            set
            {
                setFieldIfDifferent(ref _markflags, value);
            }
        }

        /// <summary>
        /// Copy of wasmin field from Mark Notes
        /// </summary>
        public long wasmin
        {
            get
            {
                return _wasmin;
            }
            set
            {
                setFieldIfDifferent(ref _wasmin, value);
            }
        }

        /// <summary>
        /// Copy of wasmax field from Mark Notes
        /// </summary>
        public long wasmax
        {
            get
            {
                return _wasmax;
            }
            set
            {
                setFieldIfDifferent(ref _wasmax, value);
            }
        }

        /// <summary>
        /// Copy of wasflag field from Mark Notes
        /// </summary>
        public long wasflag
        {
            get
            {
                return _wasflag;
            }
            set
            {
                setFieldIfDifferent(ref _wasflag, value);
            }
        }

        /// <summary>
        /// Copy of wasbitcount field from Mark Notes
        /// </summary>
        public long wasbitcount
        {
            get
            {
                return _wasbitcount;
            }
            set
            {
                setFieldIfDifferent(ref _wasbitcount, value);
            }
        }

        /// <summary>
        /// ID of the parent omr mark (child marks underneath parent marks).
        /// </summary>
        public long parentmark
        {
            get
            {
                return _parentmark;
            }
            set
            {
                setFieldIfDifferent(ref _parentmark, value);
            }
        }

        /// <summary>
        /// Divert count of the mark
        /// </summary>
        public long divertcount
        {
            get
            {
                return _divertcount;
            }
            set
            {
                setFieldIfDifferent(ref _divertcount, value);
            }
        }

        /// <summary>
        /// Copy of wasstart field from Mark Notes
        /// </summary>
        public long wasstart
        {
            get
            {
                return _wasstart;
            }
            set
            {
                setFieldIfDifferent(ref _wasstart, value);
            }
        }

        /// <summary>
        /// Static text description for the mark
        /// </summary>
        public string statictext
        {
            get
            {
                return _statictext;
            }
            set
            {
                setFieldIfDifferent(ref _statictext, value);
            }
        }
        
        /// <summary>
        /// The name of the omrmark table in the database
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // typeof(omrmark).Name yields "omrmark", the same table name that initTableDef
                    // passes to TableDefinition. The check is unsynchronized, so concurrent first
                    // reads may each assign, but they all store the same string.
                    _tableName = typeof(omrmark).Name;
                }
                return _tableName;
            }
        }

        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda passes each field by ref. Any access through these references reaches the
            // field storage itself, not the property setters or setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                // Field types match column kinds: long fields pair with IntegerColumn members, and
                // _omrmarkname and _statictext pair with CharColumn members.
                objectMapper.MapColumn(ref _omrmarknum, Columns.OMRMARKNUM);
                objectMapper.MapColumn(ref _omrnum, Columns.OMRNUM);
                objectMapper.MapColumn(ref _omrmarkname, Columns.OMRMARKNAME);
                objectMapper.MapColumn(ref _omrmarktype, Columns.OMRMARKTYPE);
                objectMapper.MapColumn(ref _rowpos, Columns.ROWPOS);
                objectMapper.MapColumn(ref _columnpos, Columns.COLUMNPOS);
                objectMapper.MapColumn(ref _markflags, Columns.MARKFLAGS);
                objectMapper.MapColumn(ref _wasmin, Columns.WASMIN);
                objectMapper.MapColumn(ref _wasmax, Columns.WASMAX);
                objectMapper.MapColumn(ref _wasflag, Columns.WASFLAG);
                objectMapper.MapColumn(ref _wasbitcount, Columns.WASBITCOUNT);
                objectMapper.MapColumn(ref _parentmark, Columns.PARENTMARK);
                objectMapper.MapColumn(ref _divertcount, Columns.DIVERTCOUNT);
                objectMapper.MapColumn(ref _wasstart, Columns.WASSTART);
                objectMapper.MapColumn(ref _statictext, Columns.STATICTEXT);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero stands for "no key yet". A nonzero omrmarknum, whether loaded or set by a
            // caller, is left as it is, and once the key holds a nonzero value, later calls change
            // nothing.
            if(omrmarknum == 0)
            {
                // The generated key is assigned through the property, so it passes through
                // setFieldIfDifferent like any other write. dataSourceName is handed to the
                // generator unchanged.
                omrmarknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OmrMarkNum);
            }
        }

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds a new TableDefinition and new column and index arrays on every call. The class
        /// calls it once, to fill _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only omrmarknum is marked primary and given a nonzero MaxNumKey, and no column is an
            // identity column. The char columns are limited to 30 characters for omrmarkname and
            // 255 for statictext. Property holds each backing field's name as a plain string, so
            // renaming a field does not update it.
            ColumnDefinition[] columns =  
                {new ColumnDefinition(ColumnNames.OMRMARKNUM, DataType.Integer) { Property = "_omrmarknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 249 },
                 new ColumnDefinition(ColumnNames.OMRNUM, DataType.Integer) { Property = "_omrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.OMRMARKNAME, DataType.Char, 30) { Property = "_omrmarkname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.OMRMARKTYPE, DataType.Integer) { Property = "_omrmarktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.ROWPOS, DataType.Integer) { Property = "_rowpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.COLUMNPOS, DataType.Integer) { Property = "_columnpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.MARKFLAGS, DataType.Integer) { Property = "_markflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.WASMIN, DataType.Integer) { Property = "_wasmin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.WASMAX, DataType.Integer) { Property = "_wasmax", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.WASFLAG, DataType.Integer) { Property = "_wasflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.WASBITCOUNT, DataType.Integer) { Property = "_wasbitcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.PARENTMARK, DataType.Integer) { Property = "_parentmark", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.DIVERTCOUNT, DataType.Integer) { Property = "_divertcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.WASSTART, DataType.Integer) { Property = "_wasstart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.STATICTEXT, DataType.Char, 255) { Property = "_statictext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } };

               
            // Indexes refer to columns by array position: omrmark1 covers columns[0] (omrmarknum)
            // and omrmark2 covers columns[1] (omrnum), so reordering the array above changes what
            // they index. Neither index sets IsUnique here.
            return new TableDefinition("omrmark", columns, 
                new [] {new IndexDefinition("omrmark1", new [] {columns[0]}, DbSpace.Default), new IndexDefinition("omrmark2", new [] {columns[1]}, DbSpace.Default) },
                DbSpace.Default, typeof(omrmark), "dranerel"); 
        }
    }
}
