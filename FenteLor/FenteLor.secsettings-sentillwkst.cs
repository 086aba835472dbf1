/*
 * Declares five persisted record types, each a sealed Meldanix.Data.DataObject that describes one
 * database table. Each class builds its table definition once, during static initialization,
 * through initTableDef. That method reads TableName, which is the class name, so renaming a class
 * renames its table. The nested Columns class then creates typed column handles against that
 * definition, and InitializeColumns binds each private field by reference to its handle so the
 * mapper can load and store rows. Property setters pass every write through setFieldIfDifferent
 * together with the matching ColumnNames constant. Only securitylog and securityquestionset define
 * a primary key, and both fill it from a legacy key generator in SetMaxnumKey while it is still 0.
 */
namespace FenteLor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Json;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using Meldanix.Data;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// A one-column record holding a single Int64 flags value. The table has no primary key and no
    /// indexes and sits in DbSpace.DataCrit, so SetMaxnumKey has nothing to generate.
    /// </summary>
    [System.Serializable()]
    public sealed class secsettings : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Returns the shared static definition rather than building a new one, so every
        /// secsettings instance reports the same table, columns and storage space.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Set by initTableDef when the class is first initialized. The Columns handles below read
        /// secsettings._tableDef, and that access runs this initializer before any handle is
        /// created.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Stored in an Int column. New instances start at 0 because the field has no initializer.
        /// </summary>
        private System.Int64 _flags;


        /// <summary>
        /// The "flags" literal passed to Create must stay equal to ColumnNames.FLAGS and to the
        /// name given to the ColumnDefinition in initTableDef. Otherwise the handle names a column
        /// the definition does not contain.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", secsettings._tableDef);

            /// <summary>
            /// All wraps the handles in the same order as the column array in initTableDef. Keep
            /// the two lists aligned when adding a column.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FLAGS });
        }

        /// <summary>
        /// The setter and initTableDef use these constants, while Columns repeats the same text as
        /// literals, so a rename has to touch both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string FLAGS = "flags";
        }


        public System.Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // The write goes through setFieldIfDifferent with the column name instead of
                // assigning _flags directly. This hands the base class both the new value and the
                // column it belongs to.
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>
        /// Has no initializer on purpose. TableName is first read inside initTableDef while
        /// _tableDef is being initialized, and static initializers run in textual order, so an
        /// initializer on this later field would run afterwards and overwrite the cached value.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Fills the cache lazily on first read. For this class the result is
                // "secsettings", which becomes the table name passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(secsettings).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback rather than mapping at once. Inside it the mapper gets _flags
            // by reference, so values it writes land directly in the field without going through
            // the property setter.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because the only column is neither primary nor identity, so there is no key
        /// value to draw.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds a one-element column array. Property holds the backing field's name as a string
        /// and must be edited by hand if _flags is renamed. MaxNumKey is 0 because the column is
        /// not a key.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[1];
            columns[0] = new ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Int);
            columns[0].Property = "_flags";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The empty IndexDefinition array means the table gets no indexes. The table itself is
            // placed in DbSpace.DataCrit.
            return new Meldanix.Data.TableDefinition(TableName, columns, new IndexDefinition[] {
        }, Meldanix.Data.DbSpace.DataCrit, typeof(secsettings), "dranerel");
        }

        /// <summary>
        /// Leaves _flags at 0. The table definition is static and already built by the time any
        /// instance exists.
        /// </summary>
        public secsettings()
        {
        }
    }

    /// <summary>
    /// A ten-column log row keyed by securitylognum, which is both primary and identity. It carries
    /// three non-unique indexes that all end in logdate. Both the table and its indexes use
    /// DbSpace.Default, unlike the other four tables here, which use DataCrit.
    /// </summary>
    [System.Serializable()]
    public sealed class securitylog : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key column. The value 0 marks a row whose key has not been assigned yet, and
        /// SetMaxnumKey tests for exactly that value.
        /// </summary>
        private System.Int64 _securitylognum;

        private System.Int64 _usernum;

        private System.Int64 _registernum;

        /// <summary>
        /// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME rather than the DateTime
        /// type's default, so a row saved without setting logdate stores that shared constant.
        /// </summary>
        private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Mapped to a Char column of length 200. It starts at the shared default string instead of
        /// null.
        /// </summary>
        private System.String _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private System.Int64 _actionnum;

        private System.Int64 _subactionnum;

        private System.Int64 _extrainfo1;

        private System.Int64 _severityflag;

        private System.Int64 _tracelvl;


        public static class Columns
        {
            /// <summary>
            /// Every handle here names its column with a literal that must match the ColumnNames
            /// constant of the same name and the matching ColumnDefinition.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SECURITYLOGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("securitylognum", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", securitylog._tableDef);

            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("logdate", securitylog._tableDef);

            public static readonly Meldanix.Data.CharColumn MESSAGETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("messagetext", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actionnum", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("subactionnum", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extrainfo1", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("severityflag", securitylog._tableDef);

            public static readonly Meldanix.Data.IntegerColumn TRACELVL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tracelvl", securitylog._tableDef);

            /// <summary>
            /// All lists the ten handles in the same order as the columns array: key, usernum,
            /// registernum, logdate, messagetext, then the five remaining integers.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECURITYLOGNUM, USERNUM, REGISTERNUM, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, EXTRAINFO1, SEVERITYFLAG, TRACELVL });
        }

        public static class ColumnNames
        {
            public const string SECURITYLOGNUM = "securitylognum";

            public const string USERNUM = "usernum";

            public const string REGISTERNUM = "registernum";

            public const string LOGDATE = "logdate";

            public const string MESSAGETEXT = "messagetext";

            public const string ACTIONNUM = "actionnum";

            public const string SUBACTIONNUM = "subactionnum";

            public const string EXTRAINFO1 = "extrainfo1";

            public const string SEVERITYFLAG = "severityflag";

            public const string TRACELVL = "tracelvl";
        }


        public System.Int64 securitylognum
        {
            get
            {
                return _securitylognum;
            }
            set
            {
                // Routing the write through setFieldIfDifferent, rather than assigning directly,
                // lets SetMaxnumKey set the key through this same path.
                setFieldIfDifferent(ref _securitylognum, value, ColumnNames.SECURITYLOGNUM);
            }
        }

        public System.Int64 usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }

        public System.Int64 registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
            }
        }

        public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, ColumnNames.LOGDATE);
            }
        }

        public System.String messagetext
        {
            get
            {
                return _messagetext;
            }
            set
            {
                setFieldIfDifferent(ref _messagetext, value, ColumnNames.MESSAGETEXT);
            }
        }

        public System.Int64 actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, ColumnNames.ACTIONNUM);
            }
        }

        public System.Int64 subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, ColumnNames.SUBACTIONNUM);
            }
        }

        public System.Int64 extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo1, value, ColumnNames.EXTRAINFO1);
            }
        }

        public System.Int64 severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, ColumnNames.SEVERITYFLAG);
            }
        }

        public System.Int64 tracelvl
        {
            get
            {
                return _tracelvl;
            }
            set
            {
                setFieldIfDifferent(ref _tracelvl, value, ColumnNames.TRACELVL);
            }
        }
        /// <summary>
        /// A null cache with no initializer. It is filled during static initialization by
        /// initTableDef's call to TableName.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Produces "securitylog", the name passed to TableDefinition.
                    _tableName = typeof(securitylog).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The callback binds ten fields in the definition's column order, each by reference to
            // its own handle. Adding a column therefore takes six matching edits: a field, a
            // property, a Columns handle, a ColumnNames constant, a ColumnDefinition and a
            // MapColumn line here.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _securitylognum, Columns.SECURITYLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
            });
        }

        /// <summary>
        /// Draws a key only while securitylognum is still 0. For example, a fresh securitylog()
        /// starts at 0, so the first call stores whatever GenerateLegacyKey returns for
        /// dataSourceName and LegacyKeys.SecurityLogNum. A second call then sees a nonzero value
        /// and keeps it, and a row whose caller already set 42 also keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (securitylognum == 0)
            {
                // Assigns through the property, so the new key passes through setFieldIfDifferent
                // like any other write.
                securitylognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecurityLogNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array order must follow the field and MapColumn order. The index definitions
            // below also pick columns by position in this array.
            ColumnDefinition[] columns = new ColumnDefinition[10];
            columns[0] = new ColumnDefinition(ColumnNames.SECURITYLOGNUM, Meldanix.Data.DataType.Int);
            columns[0].Property = "_securitylognum";
            // Column 0 is the only primary and identity column, and the only one with a nonzero
            // MaxNumKey.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = true;
            columns[0].MaxNumKey = 174;
            columns[1] = new ColumnDefinition(ColumnNames.USERNUM, Meldanix.Data.DataType.Int);
            columns[1].Property = "_usernum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.REGISTERNUM, Meldanix.Data.DataType.Int);
            columns[2].Property = "_registernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.LOGDATE, Meldanix.Data.DataType.DateTime);
            columns[3].Property = "_logdate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // The third argument sets the Char length to 200. Numeric and date columns take no
            // length.
            columns[4] = new ColumnDefinition(ColumnNames.MESSAGETEXT, Meldanix.Data.DataType.Char, 200);
            columns[4].Property = "_messagetext";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition(ColumnNames.ACTIONNUM, Meldanix.Data.DataType.Int);
            columns[5].Property = "_actionnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.SUBACTIONNUM, Meldanix.Data.DataType.Int);
            columns[6].Property = "_subactionnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition(ColumnNames.EXTRAINFO1, Meldanix.Data.DataType.Int);
            columns[7].Property = "_extrainfo1";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition(ColumnNames.SEVERITYFLAG, Meldanix.Data.DataType.Int);
            columns[8].Property = "_severityflag";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition(ColumnNames.TRACELVL, Meldanix.Data.DataType.Int);
            columns[9].Property = "_tracelvl";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Index columns are taken by array position, so reordering the columns would quietly
            // change what each index covers. securitylog1 is logdate (columns[3]) alone,
            // securitylog2 is usernum then logdate, and securitylog3 is actionnum then logdate.
            // None of the three is marked unique.
            IndexDefinition[] newIndexes = new IndexDefinition[3];
            newIndexes[0] = new IndexDefinition("securitylog1", new ColumnDefinition[] {
            columns[3]}, Meldanix.Data.DbSpace.Default);
            newIndexes[1] = new IndexDefinition("securitylog2", new ColumnDefinition[] {
            columns[1],
            columns[3]}, Meldanix.Data.DbSpace.Default);
            newIndexes[2] = new IndexDefinition("securitylog3", new ColumnDefinition[] {
            columns[5],
            columns[3]}, Meldanix.Data.DbSpace.Default);
            // Both the table and all three indexes use DbSpace.Default.
            return new Meldanix.Data.TableDefinition(TableName
                        , columns, newIndexes, Meldanix.Data.DbSpace.Default, typeof(securitylog), "dranerel");
        }

        /// <summary>
        /// Leaves the integers at 0 and logdate and messagetext at their shared defaults. A fresh
        /// instance therefore always takes the key-generation branch of SetMaxnumKey.
        /// </summary>
        public securitylog()
        {
        }
    }

    /// <summary>
    /// A seven-column record keyed by secquestionsetnum. The key is primary but not identity, and
    /// it has its own unique index. The table and the index are both placed in DbSpace.DataCrit.
    /// </summary>
    [System.Serializable()]
    public sealed class securityquestionset : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key. The value 0 means not yet assigned, which is the case SetMaxnumKey fills.
        /// </summary>
        private System.Int64 _secquestionsetnum;

        /// <summary>
        /// Mapped to a Char column of length 50, starting at the shared default string.
        /// </summary>
        private System.String _secquestionsetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// numconfig, numrequired, sectype, flags and numallowedfails are plain Int columns.
        /// Nothing in this class relates their values to one another.
        /// </summary>
        private System.Int64 _numconfig;

        private System.Int64 _numrequired;

        private System.Int64 _sectype;

        private System.Int64 _flags;

        private System.Int64 _numallowedfails;


        public static class Columns
        {
            /// <summary>
            /// The literals must match ColumnNames and the names used in initTableDef. All, below,
            /// keeps the definition's column order.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SECQUESTIONSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("secquestionsetnum", securityquestionset._tableDef);

            public static readonly Meldanix.Data.CharColumn SECQUESTIONSETNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("secquestionsetname", securityquestionset._tableDef);

            public static readonly Meldanix.Data.IntegerColumn NUMCONFIG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numconfig", securityquestionset._tableDef);

            public static readonly Meldanix.Data.IntegerColumn NUMREQUIRED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numrequired", securityquestionset._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SECTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sectype", securityquestionset._tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", securityquestionset._tableDef);

            public static readonly Meldanix.Data.IntegerColumn NUMALLOWEDFAILS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("numallowedfails", securityquestionset._tableDef);

            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECQUESTIONSETNUM, SECQUESTIONSETNAME, NUMCONFIG, NUMREQUIRED, SECTYPE, FLAGS, NUMALLOWEDFAILS });
        }

        public static class ColumnNames
        {
            public const string SECQUESTIONSETNUM = "secquestionsetnum";

            public const string SECQUESTIONSETNAME = "secquestionsetname";

            public const string NUMCONFIG = "numconfig";

            public const string NUMREQUIRED = "numrequired";

            public const string SECTYPE = "sectype";

            public const string FLAGS = "flags";

            public const string NUMALLOWEDFAILS = "numallowedfails";
        }


        public System.Int64 secquestionsetnum
        {
            get
            {
                return _secquestionsetnum;
            }
            set
            {
                // Writes pass through setFieldIfDifferent with the key column's name, the same
                // path SetMaxnumKey uses when it stores a generated key.
                setFieldIfDifferent(ref _secquestionsetnum, value, ColumnNames.SECQUESTIONSETNUM);
            }
        }

        public System.String secquestionsetname
        {
            get
            {
                return _secquestionsetname;
            }
            set
            {
                setFieldIfDifferent(ref _secquestionsetname, value, ColumnNames.SECQUESTIONSETNAME);
            }
        }

        public System.Int64 numconfig
        {
            get
            {
                return _numconfig;
            }
            set
            {
                setFieldIfDifferent(ref _numconfig, value, ColumnNames.NUMCONFIG);
            }
        }

        public System.Int64 numrequired
        {
            get
            {
                return _numrequired;
            }
            set
            {
                setFieldIfDifferent(ref _numrequired, value, ColumnNames.NUMREQUIRED);
            }
        }

        public System.Int64 sectype
        {
            get
            {
                return _sectype;
            }
            set
            {
                setFieldIfDifferent(ref _sectype, value, ColumnNames.SECTYPE);
            }
        }

        public System.Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        public System.Int64 numallowedfails
        {
            get
            {
                return _numallowedfails;
            }
            set
            {
                setFieldIfDifferent(ref _numallowedfails, value, ColumnNames.NUMALLOWEDFAILS);
            }
        }
        /// <summary>
        /// Cached lazily because initTableDef reads it during static initialization. It has no
        /// initializer, so nothing resets the cached value afterwards.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Produces "securityquestionset" as the table name.
                    _tableName = typeof(securityquestionset).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all seven fields by reference in the column order of initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _secquestionsetnum, Columns.SECQUESTIONSETNUM);
                objectMapper.MapColumn(ref _secquestionsetname, Columns.SECQUESTIONSETNAME);
                objectMapper.MapColumn(ref _numconfig, Columns.NUMCONFIG);
                objectMapper.MapColumn(ref _numrequired, Columns.NUMREQUIRED);
                objectMapper.MapColumn(ref _sectype, Columns.SECTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _numallowedfails, Columns.NUMALLOWEDFAILS);
            });
        }

        /// <summary>
        /// Uses the same zero check as securitylog but draws from LegacyKeys.SecQuestionSetNum. A
        /// set created with secquestionsetnum 0 gets a generated key, while one given 7 keeps 7 and
        /// is not renumbered.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (secquestionsetnum == 0)
            {
                secquestionsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecQuestionSetNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // A seven-column array. Only column 0 is primary, and only it carries a nonzero
            // MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition(ColumnNames.SECQUESTIONSETNUM, Meldanix.Data.DataType.Int);
            columns[0].Property = "_secquestionsetnum";
            columns[0].IsPrimary = true;
            // Not marked identity, unlike securitylognum, so the key value comes from SetMaxnumKey
            // or from the caller.
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 702;
            // The name column's third argument sets its Char length to 50.
            columns[1] = new ColumnDefinition(ColumnNames.SECQUESTIONSETNAME, Meldanix.Data.DataType.Char, 50);
            columns[1].Property = "_secquestionsetname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.NUMCONFIG, Meldanix.Data.DataType.Int);
            columns[2].Property = "_numconfig";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.NUMREQUIRED, Meldanix.Data.DataType.Int);
            columns[3].Property = "_numrequired";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(ColumnNames.SECTYPE, Meldanix.Data.DataType.Int);
            columns[4].Property = "_sectype";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Int);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.NUMALLOWEDFAILS, Meldanix.Data.DataType.Int);
            columns[6].Property = "_numallowedfails";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // The single index covers only the key column. IsUnique is set after construction, so
            // it must stay after the IndexDefinition call that creates newIndexes[0].
            IndexDefinition[] newIndexes = new IndexDefinition[1];
            newIndexes[0] = new IndexDefinition("securityquestionset1", new ColumnDefinition[] {
            columns[0]}, Meldanix.Data.DbSpace.DataCrit);
            newIndexes[0].IsUnique = true;
            // Both the table and its index use DbSpace.DataCrit.
            return new Meldanix.Data.TableDefinition(TableName
                        , columns, newIndexes, Meldanix.Data.DbSpace.DataCrit, typeof(securityquestionset), "dranerel");
        }

        /// <summary>
        /// Leaves every integer at 0 and the name at the shared default string.
        /// </summary>
        public securityquestionset()
        {
        }
    }

    /// <summary>
    /// A two-column record pairing an Int keytypenum with a contextname of up to 100 characters. It
    /// has no primary key, no indexes and no key generation.
    /// </summary>
    [System.Serializable()]
    public sealed class sentillkeywords : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// A plain Int column. It is not primary, so several rows may hold the same value as far as
        /// this definition goes.
        /// </summary>
        private System.Int64 _keytypenum;

        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private System.String _contextname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;


        public static class Columns
        {
            /// <summary>
            /// Both literals must stay equal to the ColumnNames constants and the names in
            /// initTableDef. All keeps keytypenum first.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", sentillkeywords._tableDef);

            public static readonly Meldanix.Data.CharColumn CONTEXTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contextname", sentillkeywords._tableDef);

            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { KEYTYPENUM, CONTEXTNAME });
        }

        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";

            public const string CONTEXTNAME = "contextname";
        }


        public System.Int64 keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
            }
        }

        public System.String contextname
        {
            get
            {
                return _contextname;
            }
            set
            {
                setFieldIfDifferent(ref _contextname, value, ColumnNames.CONTEXTNAME);
            }
        }
        /// <summary>
        /// Filled lazily during initTableDef, giving the table name "sentillkeywords".
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(sentillkeywords).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the two fields by reference in definition order.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _contextname, Columns.CONTEXTNAME);
            });
        }

        /// <summary>
        /// Empty because neither column is a primary or identity key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Two columns. contextname is given Char length 100, and neither column is primary or
            // carries a MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition(ColumnNames.KEYTYPENUM, Meldanix.Data.DataType.Int);
            columns[0].Property = "_keytypenum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.CONTEXTNAME, Meldanix.Data.DataType.Char, 100);
            columns[1].Property = "_contextname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The empty index array means no indexes are created. The table goes in
            // DbSpace.DataCrit.
            return new Meldanix.Data.TableDefinition(TableName
                        , columns, new IndexDefinition[] {
        }, Meldanix.Data.DbSpace.DataCrit, typeof(sentillkeywords), "dranerel");
        }

        /// <summary>
        /// Fields keep their initial values: 0 and the shared default string.
        /// </summary>
        public sentillkeywords()
        {
        }
    }

    /// <summary>
    /// A two-column record pairing registernum with cqnum. Both are plain Int columns, and the
    /// table has no primary key and no indexes.
    /// </summary>
    [System.Serializable()]
    public sealed class sentillwkst : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Shares its column name with securitylog.registernum. Nothing in these definitions links
        /// the two tables.
        /// </summary>
        private System.Int64 _registernum;

        private System.Int64 _cqnum;


        public static class Columns
        {
            /// <summary>
            /// Both literals must match ColumnNames and the names used in initTableDef, and All
            /// keeps registernum before cqnum.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", sentillwkst._tableDef);

            public static readonly Meldanix.Data.IntegerColumn CQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cqnum", sentillwkst._tableDef);

            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REGISTERNUM, CQNUM });
        }

        public static class ColumnNames
        {
            public const string REGISTERNUM = "registernum";

            public const string CQNUM = "cqnum";
        }


        public System.Int64 registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
            }
        }

        public System.Int64 cqnum
        {
            get
            {
                return _cqnum;
            }
            set
            {
                setFieldIfDifferent(ref _cqnum, value, ColumnNames.CQNUM);
            }
        }
        /// <summary>
        /// Lazily cached during initTableDef, so the table is named "sentillwkst".
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(sentillwkst).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each field by reference with its handle, in the same order as the column
            // array.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
            });
        }

        /// <summary>
        /// Empty because the table has no key column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Both columns are Int. Neither is primary or identity, and both have MaxNumKey 0.
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition(ColumnNames.REGISTERNUM, Meldanix.Data.DataType.Int);
            columns[0].Property = "_registernum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.CQNUM, Meldanix.Data.DataType.Int);
            columns[1].Property = "_cqnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // No indexes. The table is placed in DbSpace.DataCrit, like secsettings and
            // sentillkeywords.
            return new Meldanix.Data.TableDefinition(TableName
                        , columns, new IndexDefinition[] {
        }, Meldanix.Data.DbSpace.DataCrit, typeof(sentillwkst), "dranerel");
        }

        /// <summary>
        /// Leaves both fields at 0.
        /// </summary>
        public sentillwkst()
        {
        }
    }
}
