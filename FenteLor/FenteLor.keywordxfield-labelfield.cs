/*
 * Defines six persisted row types, each a sealed DataObject with private backing fields,
 * properties whose setters call setFieldIfDifferent with the property name, and one static
 * TableDefinition built by initTableDef. A nested Columns class creates typed column objects from
 * that shared definition, InitializeColumns binds each backing field to its column object by
 * reference, and ColumnNames repeats the name strings as constants. SetMaxnumKey is the only place
 * a key is produced, and only ksupdatedocjob and kwmergejob produce one, drawing a legacy key when
 * their number is still zero. The other four tables take every key value from the caller.
 */
using System;
using Meldanix.Data;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// Each instance is one keywordxfield row holding a keyword number, a field name and an item
    /// type number, all supplied by the caller, since SetMaxnumKey is empty and every column has
    /// MaxNumKey 0.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class keywordxfield : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Numeric fields are 64-bit longs that start at zero, while their column definitions
        /// declare DataType.Integer.
        /// </summary>
        private long _keywordnum;
        /// <summary>
        /// String fields start at the shared default string rather than null.
        /// </summary>
        private string _fieldname = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Item type number for the row; like keywordnum it has no default beyond zero and is never
        /// filled in by this class.
        /// </summary>
        private long _itemtypenum;
        /// <summary>
        /// Cache behind TableName; it stays null until the getter is first read and is never reset
        /// afterwards.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Every instance returns the same static definition, so all rows of this type share one
        /// schema object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The third argument to setFieldIfDifferent is the property name as a plain string, which
        /// the compiler does not check against the property itself.
        /// </summary>
        public long keywordnum
        {
            get
            {
                return this._keywordnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._keywordnum, value, "keywordnum");
            }
        }
        /// <summary>
        /// No length check happens in this class; the 11 character limit exists only in the column
        /// definition built by initTableDef.
        /// </summary>
        public string fieldname
        {
            get
            {
                return this._fieldname;
            }
            set
            {
                this.setFieldIfDifferent(ref this._fieldname, value, "fieldname");
            }
        }
        /// <summary>
        /// Set by the caller; nothing in this class derives or validates the item type number.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// The name is built from the type name on first use, so it equals the table name given in
        /// initTableDef only while the class and the table share a name. Renaming the class changes
        /// this value.
        /// </summary>
        static public string TableName
        {
            // If two threads read this first at the same moment, each may build the name, but both
            // store the same string, so the result does not change.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(keywordxfield).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field to its column by reference, so reads and
            // writes go straight to the fields and skip the property setters.
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    // Adding a column takes six matching edits: a backing field, a property, a
                    // Columns entry, a ColumnNames constant, a ColumnDefinition in initTableDef
                    // and a MapColumn line here.
                    objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                    objectMapper.MapColumn(ref _fieldname, Columns.FIELDNAME);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                }
            );
        }
        /// <summary>
        /// This table has no generated key, so there is nothing to assign before insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false like every class in this file, even though this class has no key to
        /// generate at all.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The name strings below are literals rather than references to ColumnNames, so renaming a
        /// column means editing both places as well as initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These column objects read _tableDef from the outer class. That static field is
            /// initialized when the outer type is first used, so _tableDef is already built when
            /// this class first runs.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keywordnum", _tableDef);
            /// <summary>
            /// Each column object's type follows the DataType of its definition: Char columns
            /// become CharColumn and Integer columns become IntegerColumn.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FIELDNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fieldname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the map action and the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYWORDNUM, FIELDNAME, ITEMTYPENUM });
        }

        /// <summary>
        /// These names must stay equal to the strings passed to the column objects and the column
        /// definitions above.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYWORDNUM = "keywordnum";
            public const string FIELDNAME = "fieldname";
            public const string ITEMTYPENUM = "itemtypenum";
        }

        /// <summary>
        /// Runs once, from the static _tableDef initializer, and builds three column definitions,
        /// an empty index list, the Dranerel space and the owning type.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _keywordnumColumn = new Meldanix.Data.ColumnDefinition("keywordnum", Meldanix.Data.DataType.Integer);
            // Property must name the backing field exactly, since it is given as a string and not
            // checked by the compiler.
            _keywordnumColumn.Property = "_keywordnum";
            // keywordnum is not marked primary, so no column of this table is a key in the
            // definition.
            _keywordnumColumn.IsPrimary = false;
            // No column in this file is marked as identity, so every key value comes either from
            // the caller or from SetMaxnumKey.
            _keywordnumColumn.IsIdentity = false;
            // MaxNumKey is zero on every column of the file except the primary key columns that
            // SetMaxnumKey fills, in ksupdatedocjob and kwmergejob.
            _keywordnumColumn.MaxNumKey = 0;

            // The field name column holds at most 11 characters.
            Meldanix.Data.ColumnDefinition _fieldnameColumn = new Meldanix.Data.ColumnDefinition("fieldname", Meldanix.Data.DataType.Char, 11);
            _fieldnameColumn.Property = "_fieldname";
            _fieldnameColumn.IsPrimary = false;
            _fieldnameColumn.IsIdentity = false;
            _fieldnameColumn.MaxNumKey = 0;

            // itemtypenum gets the same Integer settings as keywordnum: not primary, not identity,
            // no MaxNumKey.
            Meldanix.Data.ColumnDefinition _itemtypenumColumn = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            _itemtypenumColumn.Property = "_itemtypenum";
            _itemtypenumColumn.IsPrimary = false;
            _itemtypenumColumn.IsIdentity = false;
            _itemtypenumColumn.MaxNumKey = 0;

            // No column is primary and no index is defined, so this definition does not stop
            // duplicate keyword, field and item type rows.
            return new Meldanix.Data.TableDefinition("keywordxfield", new Meldanix.Data.ColumnDefinition[]
            {
                _keywordnumColumn,
                _fieldnameColumn,
                _itemtypenumColumn
            }, 
            new Meldanix.Data.IndexDefinition[] {  }, Meldanix.Data.DbSpace.Dranerel, typeof(keywordxfield), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// A new instance keeps its field initializer values, so numbers start at 0 and strings at
        /// the shared default string.
        /// </summary>
        public keywordxfield()
        {
        }

        /// <summary>
        /// This field is declared last but is set up during static initialization, before any
        /// instance or column object can read it. NonSerialized keeps the shared definition out of
        /// each serialized row.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}

namespace FenteLor
{
    /// <summary>
    /// One row per document update job, keyed by ksupdatedocjobnum, which SetMaxnumKey draws while
    /// it is still zero; keysettablenum and primaryvalue are plain data set by the caller.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class ksupdatedocjob : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Zero is the not-yet-assigned marker that SetMaxnumKey tests, so zero cannot serve as a
        /// real job number here.
        /// </summary>
        private long _ksupdatedocjobnum;
        /// <summary>
        /// Set by the caller; this class never fills or checks it.
        /// </summary>
        private long _keysettablenum;
        /// <summary>
        /// Starts at the shared default string and is limited to 255 characters by its column
        /// definition, not by this field.
        /// </summary>
        private string _primaryvalue = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName, null until the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all ksupdatedocjob instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// SetMaxnumKey writes through this property, so a generated key reaches the field by the
        /// same setFieldIfDifferent path as a caller write.
        /// </summary>
        public long ksupdatedocjobnum
        {
            get
            {
                return this._ksupdatedocjobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._ksupdatedocjobnum, value, "ksupdatedocjobnum");
            }
        }
        /// <summary>
        /// Stored as a long but declared as an Integer column in initTableDef.
        /// </summary>
        public long keysettablenum
        {
            get
            {
                return this._keysettablenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._keysettablenum, value, "keysettablenum");
            }
        }
        /// <summary>
        /// The setter passes the string on unchanged; the 255 character limit lives only in the
        /// column definition.
        /// </summary>
        public string primaryvalue
        {
            get
            {
                return this._primaryvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref this._primaryvalue, value, "primaryvalue");
            }
        }

        /// <summary>
        /// Yields "ksupdatedocjob", the same text initTableDef passes as the table name, only as
        /// long as the class and table names stay equal.
        /// </summary>
        static public string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ksupdatedocjob).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the three backing fields by reference, in the same order as the column
        /// definitions.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this instance, so each call of the map action reads
            // and writes this object's own fields.
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _ksupdatedocjobnum, Columns.KSUPDATEDOCJOBNUM);
                    objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref _primaryvalue, Columns.PRIMARYVALUE);
                }
            );
        }
        /// <summary>
        /// A job number of zero is treated as not yet assigned, so only then is one drawn from the
        /// legacy generator; a number set by the caller is kept as is. Every call on an unnumbered
        /// row draws a fresh number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // For a new row the number is 0, so a key is drawn; if the caller had already set 42,
            // the test fails and 42 is kept.
            if (ksupdatedocjobnum == 0)
            {
                // The data source name is passed through unchanged, together with the LegacyKeys
                // member for this table.
                ksupdatedocjobnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.KSUpdateDocJobNum );
            }
        }
        /// <summary>
        /// Returns false; the key is still drawn in SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Column objects are created from literal names and the shared _tableDef of the outer
        /// class.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn KSUPDATEDOCJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ksupdatedocjobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysettablenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PRIMARYVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("primaryvalue", _tableDef);
            /// <summary>
            /// Lists the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KSUPDATEDOCJOBNUM, KEYSETTABLENUM, PRIMARYVALUE });
        }

        /// <summary>
        /// These constants must match the literals used in Columns and initTableDef, since nothing
        /// links them.
        /// </summary>
        public static class ColumnNames
        {
            public const string KSUPDATEDOCJOBNUM = "ksupdatedocjobnum";
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string PRIMARYVALUE = "primaryvalue";
        }

        /// <summary>
        /// Builds the three column schema once, with an empty index list and the DataManager table
        /// space rather than Dranerel.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _ksupdatedocjobnumColumn = new Meldanix.Data.ColumnDefinition("ksupdatedocjobnum", Meldanix.Data.DataType.Integer);
            // Names the backing field that the definition maps this column to.
            _ksupdatedocjobnumColumn.Property = "_ksupdatedocjobnum";
            // The single primary key column; IsIdentity is false, so its value comes from
            // SetMaxnumKey, not from the database.
            _ksupdatedocjobnumColumn.IsPrimary = true;
            _ksupdatedocjobnumColumn.IsIdentity = false;
            // This is the only column in this table with a nonzero MaxNumKey, and it is the
            // primary key column that SetMaxnumKey fills in.
            _ksupdatedocjobnumColumn.MaxNumKey = 267;

            // Plain Integer column with no key role.
            Meldanix.Data.ColumnDefinition _keysettablenumColumn = new Meldanix.Data.ColumnDefinition("keysettablenum", Meldanix.Data.DataType.Integer);
            _keysettablenumColumn.Property = "_keysettablenum";
            _keysettablenumColumn.IsPrimary = false;
            _keysettablenumColumn.IsIdentity = false;
            _keysettablenumColumn.MaxNumKey = 0;

            // The primary value column holds at most 255 characters.
            Meldanix.Data.ColumnDefinition _primaryvalueColumn = new Meldanix.Data.ColumnDefinition("primaryvalue", Meldanix.Data.DataType.Char, 255);
            _primaryvalueColumn.Property = "_primaryvalue";
            _primaryvalueColumn.IsPrimary = false;
            _primaryvalueColumn.IsIdentity = false;
            _primaryvalueColumn.MaxNumKey = 0;

            // The column array order here is the same order used by Columns.All and the map
            // action.
            return new Meldanix.Data.TableDefinition("ksupdatedocjob", new Meldanix.Data.ColumnDefinition[]
            {
                _ksupdatedocjobnumColumn,
                _keysettablenumColumn,
                _primaryvalueColumn
            }, 
            new Meldanix.Data.IndexDefinition[] {  }, Meldanix.Data.DbSpace.DataManager, typeof(ksupdatedocjob), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// New rows start with job number 0, which SetMaxnumKey replaces before insert.
        /// </summary>
        public ksupdatedocjob()
        {
        }

        /// <summary>
        /// Built during static initialization of this class, before any instance or the Columns
        /// class can read it.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}

namespace FenteLor
{
    /// <summary>
    /// One row per keyword merge job, keyed by kwmergejobnum, holding a key type number, an old
    /// value and its replacement.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class kwmergejob : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Zero means not yet assigned; SetMaxnumKey draws a number only while this is zero.
        /// </summary>
        private long _kwmergejobnum;
        /// <summary>
        /// Set by the caller; never filled or checked in this class.
        /// </summary>
        private long _keytypenum;
        /// <summary>
        /// Starts at the shared default string; the column allows up to 255 characters.
        /// </summary>
        private string _oldvalue = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at the shared default string; its column allows only 250 characters.
        /// </summary>
        private string _newvalue = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName, null until first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all kwmergejob instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The same number is stored as kwmergejobnum in kwmergevalue rows, which add no key of
        /// their own.
        /// </summary>
        public long kwmergejobnum
        {
            get
            {
                return this._kwmergejobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._kwmergejobnum, value, "kwmergejobnum");
            }
        }
        /// <summary>
        /// Stored as a long and declared as an Integer column.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
        }
        /// <summary>
        /// The setter stores the string as given; any length limit comes only from the column
        /// definition.
        /// </summary>
        public string oldvalue
        {
            get
            {
                return this._oldvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref this._oldvalue, value, "oldvalue");
            }
        }
        /// <summary>
        /// The setter stores the string as given; its 250 character column matches the newvalue
        /// width of kwmergevalue.
        /// </summary>
        public string newvalue
        {
            get
            {
                return this._newvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref this._newvalue, value, "newvalue");
            }
        }

        /// <summary>
        /// Built from the type name, so it reads "kwmergejob" while the class keeps that name.
        /// </summary>
        static public string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(kwmergejob).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds four backing fields by reference, in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    // The primary key field is mapped first, matching its position in the column
                    // definitions.
                    objectMapper.MapColumn(ref _kwmergejobnum, Columns.KWMERGEJOBNUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _oldvalue, Columns.OLDVALUE);
                    objectMapper.MapColumn(ref _newvalue, Columns.NEWVALUE);
                }
            );
        }
        /// <summary>
        /// A merge job number of zero is treated as not yet assigned, so only then is one drawn
        /// from the legacy generator; a number already set by the caller is never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new merge job with kwmergejobnum 0 gets a drawn number here; every later call
            // finds it nonzero and does nothing.
            if (kwmergejobnum == 0)
            {
                // Assigning through the property runs setFieldIfDifferent; writing the field
                // directly would skip that call.
                kwmergejobnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.KWMergeJobNum );
            }
        }
        /// <summary>
        /// Returns false, as in every class of this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Four column objects, one per column definition, created from literals and the shared
        /// _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn KWMERGEJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("kwmergejobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn OLDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("oldvalue", _tableDef);
            public static readonly Meldanix.Data.CharColumn NEWVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("newvalue", _tableDef);
            /// <summary>
            /// Lists the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KWMERGEJOBNUM, KEYTYPENUM, OLDVALUE, NEWVALUE });
        }

        /// <summary>
        /// Constants that repeat the four literal column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string KWMERGEJOBNUM = "kwmergejobnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string OLDVALUE = "oldvalue";
            public const string NEWVALUE = "newvalue";
        }

        /// <summary>
        /// Builds four column definitions with an empty index list in the DataManager table space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _kwmergejobnumColumn = new Meldanix.Data.ColumnDefinition("kwmergejobnum", Meldanix.Data.DataType.Integer);
            _kwmergejobnumColumn.Property = "_kwmergejobnum";
            // The only primary key column; IsIdentity is false, so the number comes from
            // SetMaxnumKey or the caller.
            _kwmergejobnumColumn.IsPrimary = true;
            _kwmergejobnumColumn.IsIdentity = false;
            // This is the only column in this table with a nonzero MaxNumKey, and it is the
            // primary key column that SetMaxnumKey fills in.
            _kwmergejobnumColumn.MaxNumKey = 268;

            // Plain Integer column with no key role.
            Meldanix.Data.ColumnDefinition _keytypenumColumn = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
            _keytypenumColumn.Property = "_keytypenum";
            _keytypenumColumn.IsPrimary = false;
            _keytypenumColumn.IsIdentity = false;
            _keytypenumColumn.MaxNumKey = 0;

            // oldvalue allows 255 characters while newvalue allows 250.
            Meldanix.Data.ColumnDefinition _oldvalueColumn = new Meldanix.Data.ColumnDefinition("oldvalue", Meldanix.Data.DataType.Char, 255);
            // Maps the 255 character old value column to _oldvalue.
            _oldvalueColumn.Property = "_oldvalue";
            _oldvalueColumn.IsPrimary = false;
            _oldvalueColumn.IsIdentity = false;
            _oldvalueColumn.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _newvalueColumn = new Meldanix.Data.ColumnDefinition("newvalue", Meldanix.Data.DataType.Char, 250);
            // Maps the 250 character new value column to _newvalue.
            _newvalueColumn.Property = "_newvalue";
            _newvalueColumn.IsPrimary = false;
            _newvalueColumn.IsIdentity = false;
            _newvalueColumn.MaxNumKey = 0;

            // With no index, kwmergejobnum as primary key is the only way this definition tells
            // rows apart.
            return new Meldanix.Data.TableDefinition("kwmergejob", new Meldanix.Data.ColumnDefinition[]
            {
                _kwmergejobnumColumn,
                _keytypenumColumn,
                _oldvalueColumn,
                _newvalueColumn
            }, 
            new Meldanix.Data.IndexDefinition[] {  }, Meldanix.Data.DbSpace.DataManager, typeof(kwmergejob), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// New rows start with merge job number 0.
        /// </summary>
        public kwmergejob()
        {
        }

        /// <summary>
        /// Built during static initialization, before any instance or Columns field reads it.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}

namespace FenteLor
{
    /// <summary>
    /// Holds replacement values per merge job: several rows may share one kwmergejobnum, each with
    /// a key type number and a new value, and unlike kwmergejob there is no oldvalue column.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class kwmergevalue : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Set by the caller; SetMaxnumKey never touches it, so a row left at 0 is stored with job
        /// number 0.
        /// </summary>
        private long _kwmergejobnum;
        /// <summary>
        /// Key type number for this value row, set by the caller.
        /// </summary>
        private long _keytypenum;
        /// <summary>
        /// Starts at the shared default string; its column allows 250 characters.
        /// </summary>
        private string _newvalue = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName, null until first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all kwmergevalue instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Not a generated key here; the caller copies it from the owning merge job.
        /// </summary>
        public long kwmergejobnum
        {
            get
            {
                return this._kwmergejobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._kwmergejobnum, value, "kwmergejobnum");
            }
        }
        /// <summary>
        /// Stored as a long and declared as an Integer column.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
        }
        /// <summary>
        /// The setter stores the string as given; the 250 character limit is only in the column
        /// definition.
        /// </summary>
        public string newvalue
        {
            get
            {
                return this._newvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref this._newvalue, value, "newvalue");
            }
        }

        /// <summary>
        /// Built from the type name, so it reads "kwmergevalue" while the class keeps that name.
        /// </summary>
        static public string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(kwmergevalue).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds three backing fields by reference, in definition order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _kwmergejobnum, Columns.KWMERGEJOBNUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _newvalue, Columns.NEWVALUE);
                }
            );
        }
        /// <summary>
        /// No key is generated here; the merge job number is set by the caller and is the number
        /// drawn for a kwmergejob row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, although this class never generates a key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Three column objects, created from literal names and the shared _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn KWMERGEJOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("kwmergejobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn NEWVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("newvalue", _tableDef);
            /// <summary>
            /// Lists the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KWMERGEJOBNUM, KEYTYPENUM, NEWVALUE });
        }

        /// <summary>
        /// Constants that repeat the literal column names used above.
        /// </summary>
        public static class ColumnNames
        {
            public const string KWMERGEJOBNUM = "kwmergejobnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string NEWVALUE = "newvalue";
        }

        /// <summary>
        /// Builds three column definitions and one index on kwmergejobnum, all in the DataManager
        /// table space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _kwmergejobnumColumn = new Meldanix.Data.ColumnDefinition("kwmergejobnum", Meldanix.Data.DataType.Integer);
            _kwmergejobnumColumn.Property = "_kwmergejobnum";
            // This table has no primary key, so several value rows may share one merge job number.
            _kwmergejobnumColumn.IsPrimary = false;
            // Not identity, so the database does not assign this value either.
            _kwmergejobnumColumn.IsIdentity = false;
            _kwmergejobnumColumn.MaxNumKey = 0;

            // Plain Integer column with no key role.
            Meldanix.Data.ColumnDefinition _keytypenumColumn = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
            _keytypenumColumn.Property = "_keytypenum";
            _keytypenumColumn.IsPrimary = false;
            _keytypenumColumn.IsIdentity = false;
            _keytypenumColumn.MaxNumKey = 0;

            // Width 250 matches the newvalue column of kwmergejob.
            Meldanix.Data.ColumnDefinition _newvalueColumn = new Meldanix.Data.ColumnDefinition("newvalue", Meldanix.Data.DataType.Char, 250);
            // Maps the 250 character column to _newvalue.
            _newvalueColumn.Property = "_newvalue";
            _newvalueColumn.IsPrimary = false;
            _newvalueColumn.IsIdentity = false;
            _newvalueColumn.MaxNumKey = 0;

            // Rows here are looked up by merge job number, so this index covers only that column.
            Meldanix.Data.IndexDefinition _kwmergevalue1 = new Meldanix.Data.IndexDefinition("kwmergevalue1", new Meldanix.Data.ColumnDefinition[]{
                _kwmergejobnumColumn
            }, Meldanix.Data.DbSpace.DataManager);

            // IsUnique is not set on kwmergevalue1, whereas the archive table's index sets it to
            // true.
            return new Meldanix.Data.TableDefinition("kwmergevalue", new Meldanix.Data.ColumnDefinition[]
            {
                _kwmergejobnumColumn,
                _keytypenumColumn,
                _newvalueColumn
            }, 
            new Meldanix.Data.IndexDefinition[]{
                _kwmergevalue1
            }, Meldanix.Data.DbSpace.DataManager, typeof(kwmergevalue), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// New rows start with merge job number 0, which nothing in this class replaces.
        /// </summary>
        public kwmergevalue()
        {
        }

        /// <summary>
        /// Built during static initialization, before any instance or Columns field reads it.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}

namespace FenteLor
{
    /// <summary>
    /// One line of text per job and sequence number; jobnum and seqnum together form the key and
    /// the caller supplies both.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class labelentries : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Set by the caller; SetMaxnumKey leaves it untouched.
        /// </summary>
        private long _jobnum;
        /// <summary>
        /// Not assigned anywhere in this class, so a caller adding entries picks distinct numbers
        /// per job, for example 1, 2 and 3 for three lines of job 7.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Starts at the shared default string; the column allows 250 characters.
        /// </summary>
        private string _labeltext = ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache for TableName, null until first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all labelentries instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Half of the two column primary key.
        /// </summary>
        public long jobnum
        {
            get
            {
                return this._jobnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._jobnum, value, "jobnum");
            }
        }
        /// <summary>
        /// The other half of the key; two entries of one job with the same seqnum would collide on
        /// the primary key.
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// The setter stores the text as given; no length check happens here.
        /// </summary>
        public string labeltext
        {
            get
            {
                return this._labeltext;
            }
            set
            {
                this.setFieldIfDifferent(ref this._labeltext, value, "labeltext");
            }
        }

        /// <summary>
        /// Built from the type name, so it reads "labelentries" while the class keeps that name.
        /// </summary>
        static public string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(labelentries).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the two key fields first and the text last, matching the definition order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _labeltext, Columns.LABELTEXT);
                }
            );
        }
        /// <summary>
        /// Both key columns are supplied by the caller, so nothing is generated before insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, although this class never generates a key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Three column objects, created from literal names and the shared _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn JOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("jobnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn LABELTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("labeltext", _tableDef);
            /// <summary>
            /// Lists the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JOBNUM, SEQNUM, LABELTEXT });
        }

        /// <summary>
        /// Constants that repeat the literal column names used above.
        /// </summary>
        public static class ColumnNames
        {
            public const string JOBNUM = "jobnum";
            public const string SEQNUM = "seqnum";
            public const string LABELTEXT = "labeltext";
        }

        /// <summary>
        /// Builds three column definitions and one index, all in the Dranerel table space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _jobnumColumn = new Meldanix.Data.ColumnDefinition("jobnum", Meldanix.Data.DataType.Integer);
            _jobnumColumn.Property = "_jobnum";
            // Together with seqnum this forms a two column primary key, so one job can hold many
            // entries as long as their sequence numbers differ.
            _jobnumColumn.IsPrimary = true;
            // Not identity, so the job number always comes from the caller.
            _jobnumColumn.IsIdentity = false;
            _jobnumColumn.MaxNumKey = 0;

            // Second primary key column; IsPrimary is set to true on both jobnum and seqnum.
            Meldanix.Data.ColumnDefinition _seqnumColumn = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            _seqnumColumn.Property = "_seqnum";
            _seqnumColumn.IsPrimary = true;
            _seqnumColumn.IsIdentity = false;
            _seqnumColumn.MaxNumKey = 0;

            // The label text column allows 250 characters.
            Meldanix.Data.ColumnDefinition _labeltextColumn = new Meldanix.Data.ColumnDefinition("labeltext", Meldanix.Data.DataType.Char, 250);
            _labeltextColumn.Property = "_labeltext";
            _labeltextColumn.IsPrimary = false;
            _labeltextColumn.IsIdentity = false;
            _labeltextColumn.MaxNumKey = 0;

            // This index covers jobnum alone, for reading all entries of a job; uniqueness of the
            // pair comes from the primary key.
            Meldanix.Data.IndexDefinition _labelentries1 = new Meldanix.Data.IndexDefinition("labelentries1", new Meldanix.Data.ColumnDefinition[]{
                _jobnumColumn
            }, Meldanix.Data.DbSpace.Dranerel);

            // The index array holds only labelentries1; IsUnique is not set on it.
            return new Meldanix.Data.TableDefinition("labelentries", new Meldanix.Data.ColumnDefinition[]
            {
                _jobnumColumn,
                _seqnumColumn,
                _labeltextColumn
            }, 
            new Meldanix.Data.IndexDefinition[]{
                _labelentries1
            }, Meldanix.Data.DbSpace.Dranerel, typeof(labelentries), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// New rows start with jobnum and seqnum both 0.
        /// </summary>
        public labelentries()
        {
        }

        /// <summary>
        /// Built during static initialization, before any instance or Columns field reads it.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}

namespace FenteLor
{
    /// <summary>
    /// One field of a label, keyed by label number and sequence number, carrying an integer of
    /// flags and a text of up to 250 characters.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class labelfield : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Set by the caller; SetMaxnumKey leaves it untouched.
        /// </summary>
        private long _labelnum;
        /// <summary>
        /// Set by the caller; each field of one label needs its own value, since labelnum and
        /// seqnum form the key.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// Starts at 0, meaning no bits set.
        /// </summary>
        private long _labelfieldflags;
        /// <summary>
        /// Starts at the shared default string.
        /// </summary>
        private string _labeltext = ONBASE_DEFAULT_STRING;
        private static string _tableName;
        /// <summary>
        /// Returns the single static definition shared by all labelfield instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Half of the two column primary key.
        /// </summary>
        public long labelnum
        {
            get
            {
                return this._labelnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._labelnum, value, "labelnum");
            }
        }
        /// <summary>
        /// The other half of the key, assigned only by the caller.
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        /// <summary>
        /// The setter stores the whole integer, so a caller changing one flag reads the value,
        /// combines the bits and writes the full result back.
        /// </summary>
        public long labelfieldflags
        {
            get
            {
                return this._labelfieldflags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._labelfieldflags, value, "labelfieldflags");
            }
        }
        /// <summary>
        /// The setter stores the text as given; the 250 character limit is only in the column
        /// definition.
        /// </summary>
        public string labeltext
        {
            get
            {
                return this._labeltext;
            }
            set
            {
                this.setFieldIfDifferent(ref this._labeltext, value, "labeltext");
            }
        }

        /// <summary>
        /// Built from the type name, so it reads "labelfield" while the class keeps that name.
        /// </summary>
        static public string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(labelfield).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds four backing fields by reference, in the same order as the column definitions.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _labelnum, Columns.LABELNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _labelfieldflags, Columns.LABELFIELDFLAGS);
                    objectMapper.MapColumn(ref _labeltext, Columns.LABELTEXT);
                }
            );
        }
        /// <summary>
        /// Both key columns are supplied by the caller, so nothing is generated before insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, although this class never generates a key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Four column objects, created from literal names and the shared _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn LABELNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("labelnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LABELFIELDFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("labelfieldflags", _tableDef);
            public static readonly Meldanix.Data.CharColumn LABELTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("labeltext", _tableDef);
            /// <summary>
            /// Lists the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LABELNUM, SEQNUM, LABELFIELDFLAGS, LABELTEXT });
        }

        /// <summary>
        /// Constants that repeat the literal column names used above.
        /// </summary>
        public static class ColumnNames
        {
            public const string LABELNUM = "labelnum";
            public const string SEQNUM = "seqnum";
            public const string LABELFIELDFLAGS = "labelfieldflags";
            public const string LABELTEXT = "labeltext";
        }

        /// <summary>
        /// Builds four column definitions and one two column index, all in the Dranerel table
        /// space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition _labelnumColumn = new Meldanix.Data.ColumnDefinition("labelnum", Meldanix.Data.DataType.Integer);
            _labelnumColumn.Property = "_labelnum";
            // Together with seqnum this forms a two column primary key, so one label can hold many
            // fields as long as their sequence numbers differ.
            _labelnumColumn.IsPrimary = true;
            // Not identity, so the label number always comes from the caller.
            _labelnumColumn.IsIdentity = false;
            _labelnumColumn.MaxNumKey = 0;

            // Second primary key column; IsPrimary is set to true on both labelnum and seqnum.
            Meldanix.Data.ColumnDefinition _seqnumColumn = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            _seqnumColumn.Property = "_seqnum";
            _seqnumColumn.IsPrimary = true;
            _seqnumColumn.IsIdentity = false;
            _seqnumColumn.MaxNumKey = 0;

            // Flags are stored as a plain integer; this mapping gives the bits no meaning.
            Meldanix.Data.ColumnDefinition _labelfieldflagsColumn = new Meldanix.Data.ColumnDefinition("labelfieldflags", Meldanix.Data.DataType.Integer);
            _labelfieldflagsColumn.Property = "_labelfieldflags";
            _labelfieldflagsColumn.IsPrimary = false;
            _labelfieldflagsColumn.IsIdentity = false;
            _labelfieldflagsColumn.MaxNumKey = 0;

            // The label text column allows 250 characters, the same width as in labelentries.
            Meldanix.Data.ColumnDefinition _labeltextColumn = new Meldanix.Data.ColumnDefinition("labeltext", Meldanix.Data.DataType.Char, 250);
            _labeltextColumn.Property = "_labeltext";
            _labeltextColumn.IsPrimary = false;
            _labeltextColumn.IsIdentity = false;
            _labeltextColumn.MaxNumKey = 0;

            // The index lists labelnum before seqnum, in the same order as the primary key
            // columns.
            Meldanix.Data.IndexDefinition _labelfield1 = new Meldanix.Data.IndexDefinition("labelfield1", new Meldanix.Data.ColumnDefinition[]{
                _labelnumColumn,
                _seqnumColumn
            }, Meldanix.Data.DbSpace.Dranerel);

            // labelfield1 covers the same two columns as the primary key; IsUnique is not set on
            // it.
            return new Meldanix.Data.TableDefinition("labelfield", new Meldanix.Data.ColumnDefinition[]
            {
                _labelnumColumn,
                _seqnumColumn,
                _labelfieldflagsColumn,
                _labeltextColumn
            }, 
            new Meldanix.Data.IndexDefinition[]{
                _labelfield1
            }, Meldanix.Data.DbSpace.Dranerel, typeof(labelfield), "dranerel");
        } // end of initializing table definition object

        /// <summary>
        /// New rows start with labelnum, seqnum and flags all 0.
        /// </summary>
        public labelfield()
        {
        }

        /// <summary>
        /// Built during static initialization, before any instance or Columns field reads it.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}
