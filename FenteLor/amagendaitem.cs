/*
 * Maps one row of the amagendaitem table to an object. Each column has a backing field, a property
 * whose setter passes the value to setFieldIfDifferent with the column's name, a typed handle in
 * Columns and a ColumnDefinition built in initTableDef. The static _tableDef is built once, when
 * the type initializes, and is shared by GetTableDefinition, every handle in Columns and every
 * instance. InitializeColumns gives the data layer a map action that binds each backing field by
 * reference to its column. SetMaxnumKey fills the primary key from KeyGenerator only while it is
 * still zero.
 */
using System;
#pragma warning disable 1591

namespace FenteLor
{
    /// <summary>
    /// Instances are serializable, so every instance field below is part of the serialized state,
    /// including the defaulted strings and date near the end of the class.
    /// </summary>
    [Serializable]
    public sealed class amagendaitem : Meldanix.Data.DataObject
    {
        #region class impl

        /// <summary>
        /// Primary key of the row. Zero means no key has been given yet, and SetMaxnumKey checks
        /// for exactly that value.
        /// </summary>
        private long _agendaitemnum;

        /// <summary>
        /// Each setter passes the column name as a string literal that equals the matching
        /// ColumnNames constant. Renaming a column means changing the literal, the constant and the
        /// Property text in initTableDef together.
        /// </summary>
        public long agendaitemnum
        {
            get { return _agendaitemnum; }
            set { setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum"); }
        }

        private long _agendaitemtypenum;

        public long agendaitemtypenum
        {
            get { return _agendaitemtypenum; }
            set { setFieldIfDifferent(ref _agendaitemtypenum, value, "agendaitemtypenum"); }
        }

        private long _ammeetingtypenum;

        public long ammeetingtypenum
        {
            get { return _ammeetingtypenum; }
            set { setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum"); }
        }

        /// <summary>
        /// This property has no backing field next to it. _agendatitle, like _amminutes, _amnumber
        /// and _ameventtime, is declared near the end of the class with a default from
        /// FenteLor.Common.Default.
        /// </summary>
        public string agendatitle
        {
            get { return _agendatitle; }
            set { setFieldIfDifferent(ref _agendatitle, value, "agendatitle"); }
        }

        private long _status;

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }

        private long _submitter;

        public long submitter
        {
            get { return _submitter; }
            set { setFieldIfDifferent(ref _submitter, value, "submitter"); }
        }

        private long _closedsession;

        public long closedsession
        {
            get { return _closedsession; }
            set { setFieldIfDifferent(ref _closedsession, value, "closedsession"); }
        }

        private long _eformnum;

        public long eformnum
        {
            get { return _eformnum; }
            set { setFieldIfDifferent(ref _eformnum, value, "eformnum"); }
        }

        private long _flags;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private long _aiparentnum;

        public long aiparentnum
        {
            get { return _aiparentnum; }
            set { setFieldIfDifferent(ref _aiparentnum, value, "aiparentnum"); }
        }

        private long _tgttmeetingnum;

        public long tgttmeetingnum
        {
            get { return _tgttmeetingnum; }
            set { setFieldIfDifferent(ref _tgttmeetingnum, value, "tgttmeetingnum"); }
        }

        /// <summary>
        /// Backed by a String column of length 64000 and a VarcharColumn handle, unlike the Char
        /// columns used for agendatitle and amnumber.
        /// </summary>
        public string amminutes
        {
            get { return _amminutes; }
            set { setFieldIfDifferent(ref _amminutes, value, "amminutes"); }
        }

        /// <summary>
        /// Backed by a Char column of length 30 in initTableDef.
        /// </summary>
        public string amnumber
        {
            get { return _amnumber; }
            set { setFieldIfDifferent(ref _amnumber, value, "amnumber"); }
        }

        /// <summary>
        /// DateTime is a value type, so this never returns null. A new instance holds the default
        /// date from FenteLor.Common.Default until a value is set or mapped in.
        /// </summary>
        public DateTime ameventtime
        {
            get { return _ameventtime; }
            set { setFieldIfDifferent(ref _ameventtime, value, "ameventtime"); }
        }

        private long _issection;

        public long issection
        {
            get { return _issection; }
            set { setFieldIfDifferent(ref _issection, value, "issection"); }
        }

        private long _usergroupnum;

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        private long _mpeventpointnum;

        public long mpeventpointnum
        {
            get { return _mpeventpointnum; }
            set { setFieldIfDifferent(ref _mpeventpointnum, value, "mpeventpointnum"); }
        }

        private long _sourceagendaitemnum;

        public long sourceagendaitemnum
        {
            get { return _sourceagendaitemnum; }
            set { setFieldIfDifferent(ref _sourceagendaitemnum, value, "sourceagendaitemnum"); }
        }

        private long _ufformitemnum;

        public long ufformitemnum
        {
            get { return _ufformitemnum; }
            set { setFieldIfDifferent(ref _ufformitemnum, value, "ufformitemnum"); }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Only field initializers run here. A new instance therefore has zero in every long
        /// column, including the key, and the shared defaults in the three strings and the date.
        /// </summary>
        public amagendaitem()
        {
            // do nothing
        }

        #endregion
        #region TableName

        /// <summary>
        /// Filled on the first read of TableName and returned unchanged on every later read.
        /// </summary>
        private static string? _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(amagendaitem).Name yields "amagendaitem", the same text that
                    // initTableDef passes as a literal to TableDefinition. The two agree only
                    // while the class keeps that name.
                    _tableName = typeof(amagendaitem).Name;
                }

                return _tableName;
            }
        }

        #endregion
        #region Columns

        /// <summary>
        /// Each handle is created against the outer class's _tableDef. Reading that field runs
        /// amagendaitem's static initializer first, so _tableDef is already built when these
        /// handles initialize.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AGENDAITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AGENDAITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGENDAITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AGENDAITEMTYPENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMMEETINGTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AMMEETINGTYPENUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn AGENDATITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.AGENDATITLE, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SUBMITTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUBMITTER, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLOSEDSESSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CLOSEDSESSION, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EFORMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AIPARENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AIPARENTNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TGTTMEETINGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.TGTTMEETINGNUM, _tableDef);
            public static readonly Meldanix.Data.VarcharColumn AMMINUTES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.AMMINUTES, _tableDef);
            public static readonly Meldanix.Data.CharColumn AMNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.AMNUMBER, _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn AMEVENTTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.AMEVENTTIME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ISSECTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ISSECTION, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPEVENTPOINTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.MPEVENTPOINTNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SOURCEAGENDAITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SOURCEAGENDAITEMNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn UFFORMITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.UFFORMITEMNUM, _tableDef);

            /// <summary>
            /// Holds all nineteen handles in the same order as the table definition. A new column
            /// needs its handle added here as well, or All will not include it.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            [
                AGENDAITEMNUM,
                AGENDAITEMTYPENUM,
                AMMEETINGTYPENUM,
                AGENDATITLE,
                STATUS,
                SUBMITTER,
                CLOSEDSESSION,
                EFORMNUM,
                FLAGS,
                AIPARENTNUM,
                TGTTMEETINGNUM,
                AMMINUTES,
                AMNUMBER,
                AMEVENTTIME,
                ISSECTION,
                USERGROUPNUM,
                MPEVENTPOINTNUM,
                SOURCEAGENDAITEMNUM,
                UFFORMITEMNUM
            ]);
        }

        /// <summary>
        /// These are compile-time constants, so initTableDef can use them during static
        /// initialization without touching Columns or _tableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string AGENDAITEMNUM = "agendaitemnum";
            public const string AGENDAITEMTYPENUM = "agendaitemtypenum";
            public const string AMMEETINGTYPENUM = "ammeetingtypenum";
            public const string AGENDATITLE = "agendatitle";
            public const string STATUS = "status";
            public const string SUBMITTER = "submitter";
            public const string CLOSEDSESSION = "closedsession";
            public const string EFORMNUM = "eformnum";
            public const string FLAGS = "flags";
            public const string AIPARENTNUM = "aiparentnum";
            public const string TGTTMEETINGNUM = "tgttmeetingnum";
            public const string AMMINUTES = "amminutes";
            public const string AMNUMBER = "amnumber";
            public const string AMEVENTTIME = "ameventtime";
            public const string ISSECTION = "issection";
            public const string USERGROUPNUM = "usergroupnum";
            public const string MPEVENTPOINTNUM = "mpeventpointnum";
            public const string SOURCEAGENDAITEMNUM = "sourceagendaitemnum";
            public const string UFFORMITEMNUM = "ufformitemnum";
        }

        #endregion
        #region GetTableDefinition

        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // return the TableDefinition object for this type
            return _tableDef;
        }

        #endregion
        #region InitializeColumns

        /// <summary>
        /// Registers a callback rather than mapping at once. Each MapColumn call gets a reference
        /// to a backing field, so writes made through it change the field directly and do not go
        /// through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Data.ColumnBuilder object
            builder.SetMapAction(objectMapper =>
            {
                // fill in the object
                objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
                objectMapper.MapColumn(ref _agendaitemtypenum, Columns.AGENDAITEMTYPENUM);
                objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
                // The string fields are bound the same way as the long ones. A mapped value
                // replaces the default string set by the field initializer.
                objectMapper.MapColumn(ref _agendatitle, Columns.AGENDATITLE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _submitter, Columns.SUBMITTER);
                objectMapper.MapColumn(ref _closedsession, Columns.CLOSEDSESSION);
                objectMapper.MapColumn(ref _eformnum, Columns.EFORMNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _aiparentnum, Columns.AIPARENTNUM);
                objectMapper.MapColumn(ref _tgttmeetingnum, Columns.TGTTMEETINGNUM);
                objectMapper.MapColumn(ref _amminutes, Columns.AMMINUTES);
                objectMapper.MapColumn(ref _amnumber, Columns.AMNUMBER);
                // The DateTime field pairs with the DateTimeColumn handle and the
                // DataType.DateTime definition.
                objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
                objectMapper.MapColumn(ref _issection, Columns.ISSECTION);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _mpeventpointnum, Columns.MPEVENTPOINTNUM);
                objectMapper.MapColumn(ref _sourceagendaitemnum, Columns.SOURCEAGENDAITEMNUM);
                // This is the last of nineteen bindings, one for each column in Columns.All, in
                // the same order.
                objectMapper.MapColumn(ref _ufformitemnum, Columns.UFFORMITEMNUM);
            });
        }

        #endregion
        #region SetMaxnumKey

        /// <summary>
        /// Gives a key only when agendaitemnum is zero, so a row that already has a key keeps it.
        /// For example, a new item holding 0 gets whatever GenerateLegacyKey returns for
        /// LegacyKeys.AgendaItemNum on the named data source, while an item holding 52 stays at 52.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (agendaitemnum == 0)
            {
                // The key is assigned through the property, so it goes through setFieldIfDifferent
                // like any other change.
                agendaitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaItemNum);
            }
        }

        /// <summary>
        /// Fixed at false for this type. amagendaitemact overrides it the same way.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #endregion
        #region static InitDataModel()

        /// <summary>
        /// Builds the table metadata from nineteen column definitions and three indexes. It runs
        /// once, from the static _tableDef initializer. It uses only ColumnNames and never Columns,
        /// because Columns reads _tableDef, which is still null while this method runs.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // This is the only primary column and the only one with a nonzero MaxNumKey. Every
            // other definition below passes 0. Property holds the backing field's name as text, so
            // renaming the field means changing this string too.
            Meldanix.Data.ColumnDefinition agendaitemnum = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDAITEMNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_agendaitemnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 374,
            };
            Meldanix.Data.ColumnDefinition agendaitemtypenum = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDAITEMTYPENUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_agendaitemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition ammeetingtypenum = new Meldanix.Data.ColumnDefinition(ColumnNames.AMMEETINGTYPENUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_ammeetingtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Char of length 255, matching the CharColumn handle for AGENDATITLE.
            Meldanix.Data.ColumnDefinition agendatitle = new Meldanix.Data.ColumnDefinition(ColumnNames.AGENDATITLE, Meldanix.Data.DataType.Char, 255)
            {
                Property = "_agendatitle",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition status = new Meldanix.Data.ColumnDefinition(ColumnNames.STATUS, Meldanix.Data.DataType.Integer)
            {
                Property = "_status",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition submitter = new Meldanix.Data.ColumnDefinition(ColumnNames.SUBMITTER, Meldanix.Data.DataType.Integer)
            {
                Property = "_submitter",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition closedsession = new Meldanix.Data.ColumnDefinition(ColumnNames.CLOSEDSESSION, Meldanix.Data.DataType.Integer)
            {
                Property = "_closedsession",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition eformnum = new Meldanix.Data.ColumnDefinition(ColumnNames.EFORMNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_eformnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Integer)
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition aiparentnum = new Meldanix.Data.ColumnDefinition(ColumnNames.AIPARENTNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_aiparentnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition tgttmeetingnum = new Meldanix.Data.ColumnDefinition(ColumnNames.TGTTMEETINGNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_tgttmeetingnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // The only String column in the table, with length 64000. Its handle is a
            // VarcharColumn, while the Char columns use CharColumn.
            Meldanix.Data.ColumnDefinition amminutes = new Meldanix.Data.ColumnDefinition(ColumnNames.AMMINUTES, Meldanix.Data.DataType.String, 64000)
            {
                Property = "_amminutes",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Char of length 30, the shortest sized column here.
            Meldanix.Data.ColumnDefinition amnumber = new Meldanix.Data.ColumnDefinition(ColumnNames.AMNUMBER, Meldanix.Data.DataType.Char, 30)
            {
                Property = "_amnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition ameventtime = new Meldanix.Data.ColumnDefinition(ColumnNames.AMEVENTTIME, Meldanix.Data.DataType.DateTime)
            {
                Property = "_ameventtime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition issection = new Meldanix.Data.ColumnDefinition(ColumnNames.ISSECTION, Meldanix.Data.DataType.Integer)
            {
                Property = "_issection",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition usergroupnum = new Meldanix.Data.ColumnDefinition(ColumnNames.USERGROUPNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_usergroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition mpeventpointnum = new Meldanix.Data.ColumnDefinition(ColumnNames.MPEVENTPOINTNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_mpeventpointnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition sourceagendaitemnum = new Meldanix.Data.ColumnDefinition(ColumnNames.SOURCEAGENDAITEMNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_sourceagendaitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            Meldanix.Data.ColumnDefinition ufformitemnum = new Meldanix.Data.ColumnDefinition(ColumnNames.UFFORMITEMNUM, Meldanix.Data.DataType.Integer)
            {
                Property = "_ufformitemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Unique index on the primary key, so no two rows can share an agendaitemnum.
            Meldanix.Data.IndexDefinition amagendaitem1 = new Meldanix.Data.IndexDefinition("amagendaitem1", [ agendaitemnum ], Meldanix.Data.DbSpace.TableDataIndex)
            {
                IsUnique = true,
            };
            // Non-unique index on ammeetingtypenum, so many items can share one value.
            Meldanix.Data.IndexDefinition amagendaitem2 = new Meldanix.Data.IndexDefinition("amagendaitem2", [ ammeetingtypenum ], Meldanix.Data.DbSpace.TableDataIndex);
            // Non-unique index on ufformitemnum.
            Meldanix.Data.IndexDefinition amagendaitem3 = new Meldanix.Data.IndexDefinition("amagendaitem3", [ ufformitemnum ], Meldanix.Data.DbSpace.TableDataIndex);
            // The column list follows the same order as Columns.All and the map action. The table
            // and its three indexes all use DbSpace.TableDataIndex, and the final string argument
            // is passed as it stands.
            Meldanix.Data.TableDefinition t = new Meldanix.Data.TableDefinition("amagendaitem", [
                agendaitemnum,
                agendaitemtypenum,
                ammeetingtypenum,
                agendatitle,
                status,
                submitter,
                closedsession,
                eformnum,
                flags,
                aiparentnum,
                tgttmeetingnum,
                amminutes,
                amnumber,
                ameventtime,
                issection,
                usergroupnum,
                mpeventpointnum,
                sourceagendaitemnum,
                ufformitemnum,
            ],
            [
                amagendaitem1,
                amagendaitem2,
                amagendaitem3,
            ],
            Meldanix.Data.DbSpace.TableDataIndex, typeof(amagendaitem), "dranerel");
            return t;
        }

        #endregion

        /// <summary>
        /// Instance field initializers run before the constructor body, wherever they appear in the
        /// class, so these defaults are in place on every new instance before any property is read.
        /// </summary>
        private string _agendatitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _amminutes = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _amnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gives the date column the shared default instead of DateTime's own zero value.
        /// </summary>
        private System.DateTime _ameventtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        #region static _tableDef

        // initialize the table definition metadata object
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        #endregion
    }
}
