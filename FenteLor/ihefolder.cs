/*
 * Maps one row of the ihefolder table onto a serializable DataObject with eleven columns, built
 * the same way as the event log object. initTableDef builds a static definition that feeds Columns
 * and GetTableDefinition, InitializeColumns binds each field by ref, and SetMaxnumKey assigns the
 * key only while it is zero. Unlike the event log, all three indexes here are unique, so besides
 * the key, each iheuniqueid and each iheentryuuid can appear on at most one row.
 */
namespace FenteLor
{
    [System.Serializable]
    public sealed class ihefolder : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Typed handles built against the outer _tableDef; reading one first runs the outer static
        /// initializer, so the definition already exists.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn IHEREGISTRYOBJNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iheregistryobjnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn IHECOMMUNITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ihecommunitynum", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHEENTRYUUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("iheentryuuid", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHEUNIQUEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("iheuniqueid", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHELOGICALID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ihelogicalid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn IHEVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iheversion", _tableDef);
            public static readonly Meldanix.Data.CharColumn IHEPATIENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ihepatientid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn IHEAVAILABILITYSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iheavailabilitystatus", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn IHELIMITEDMETADATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ihelimitedmetadata", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn LASTMODIFIEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds all eleven handles in the same order as the definition array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { IHEREGISTRYOBJNUM,
                IHECOMMUNITYNUM, IHEENTRYUUID, IHEUNIQUEID, IHELOGICALID,
                IHEVERSION, IHEPATIENTID, IHEAVAILABILITYSTATUS, IHELIMITEDMETADATA,
                LASTMODIFIEDDATE, FLAGS });
        }

        /// <summary>
        /// Literal duplicates of the names in Columns and initTableDef, with nothing linking them;
        /// as consts they are compiled into callers.
        /// </summary>
        public static class ColumnNames
        {
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string IHEENTRYUUID = "iheentryuuid";
            public const string IHEUNIQUEID = "iheuniqueid";
            public const string IHELOGICALID = "ihelogicalid";
            public const string IHEVERSION = "iheversion";
            public const string IHEPATIENTID = "ihepatientid";
            public const string IHEAVAILABILITYSTATUS = "iheavailabilitystatus";
            public const string IHELIMITEDMETADATA = "ihelimitedmetadata";
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Returns the static definition that every instance shares.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }		
		
        /// <summary>
        /// As in the event log class, each getter returns its backing field and each setter hands
        /// the field by ref, the value and the nameof name to setFieldIfDifferent.
        /// </summary>
        public long iheregistryobjnum
        {
            get
            {
                return _iheregistryobjnum;
            }
            set
            {
                setFieldIfDifferent(ref _iheregistryobjnum, value, nameof(iheregistryobjnum));
            }
        }
        public long ihecommunitynum
        {
            get
            {
                return _ihecommunitynum;
            }
            set
            {
                setFieldIfDifferent(ref _ihecommunitynum, value, nameof(ihecommunitynum));
            }
        }
        /// <summary>
        /// Covered by the unique index ihefolder3, so no two rows may hold the same value.
        /// </summary>
        public string iheentryuuid
        {
            get
            {
                return _iheentryuuid;
            }
            set
            {
                setFieldIfDifferent(ref _iheentryuuid, value, nameof(iheentryuuid));
            }
        }
        /// <summary>
        /// Covered by the unique index ihefolder2; this applies even to the Common.Default starting
        /// value, so two unsaved folders left at that value would clash.
        /// </summary>
        public string iheuniqueid
        {
            get
            {
                return _iheuniqueid;
            }
            set
            {
                setFieldIfDifferent(ref _iheuniqueid, value, nameof(iheuniqueid));
            }
        }
        /// <summary>
        /// Unlike the two id columns above, no index covers this column, so several rows may share
        /// a value.
        /// </summary>
        public string ihelogicalid
        {
            get
            {
                return _ihelogicalid;
            }
            set
            {
                setFieldIfDifferent(ref _ihelogicalid, value, nameof(ihelogicalid));
            }
        }
        public long iheversion
        {
            get
            {
                return _iheversion;
            }
            set
            {
                setFieldIfDifferent(ref _iheversion, value, nameof(iheversion));
            }
        }
        public string ihepatientid
        {
            get
            {
                return _ihepatientid;
            }
            set
            {
                setFieldIfDifferent(ref _ihepatientid, value, nameof(ihepatientid));
            }
        }
        /// <summary>
        /// Stored as an INTEGER; this class defines no named values for it.
        /// </summary>
        public long iheavailabilitystatus
        {
            get
            {
                return _iheavailabilitystatus;
            }
            set
            {
                setFieldIfDifferent(ref _iheavailabilitystatus, value, nameof(iheavailabilitystatus));
            }
        }
        public long ihelimitedmetadata
        {
            get
            {
                return _ihelimitedmetadata;
            }
            set
            {
                setFieldIfDifferent(ref _ihelimitedmetadata, value, nameof(ihelimitedmetadata));
            }
        }
        /// <summary>
        /// Nothing in this class sets this automatically when other properties change; it holds
        /// only what a caller assigns.
        /// </summary>
        public System.DateTime lastmodifieddate
        {
            get
            {
                return _lastmodifieddate;
            }
            set
            {
                setFieldIfDifferent(ref _lastmodifieddate, value, nameof(lastmodifieddate));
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
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
        
        /// <summary>
        /// Lazily caches typeof(ihefolder).Name, giving "ihefolder", the same text as the literal
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ihefolder).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Defers the field bindings to a map action; each ref points at this instance's field
        /// through the captured this.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
                objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _iheentryuuid, Columns.IHEENTRYUUID);
                objectMapper.MapColumn(ref _iheuniqueid, Columns.IHEUNIQUEID);
                objectMapper.MapColumn(ref _ihelogicalid, Columns.IHELOGICALID);
                objectMapper.MapColumn(ref _iheversion, Columns.IHEVERSION);
                objectMapper.MapColumn(ref _ihepatientid, Columns.IHEPATIENTID);
                objectMapper.MapColumn(ref _iheavailabilitystatus, Columns.IHEAVAILABILITYSTATUS);
                objectMapper.MapColumn(ref _ihelimitedmetadata, Columns.IHELIMITEDMETADATA);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates a key from LegacyKeys.IHERegistryObjectNum only while iheregistryobjnum is 0,
        /// so keys already loaded or assigned are left alone and repeat calls are harmless.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (iheregistryobjnum == 0)
            {
                iheregistryobjnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERegistryObjectNum);
            }
        }
        /// <summary>
        /// Returns false unconditionally, the same as in the event log class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
		
        /// <summary>
        /// Numeric fields default to 0, and 0 in _iheregistryobjnum is what SetMaxnumKey reads as
        /// unassigned.
        /// </summary>
        private long _iheregistryobjnum;
        private long _ihecommunitynum;
        private long _iheversion;
        private long _iheavailabilitystatus;
        private long _ihelimitedmetadata;
        private long _flags;
        /// <summary>
        /// Text and date fields start from the shared Common.Default values rather than the CLR
        /// defaults.
        /// </summary>
        private string _iheentryuuid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _iheuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihelogicalid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihepatientid = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Builds eleven column definitions and three unique indexes. The table and every index use
        /// the same DbSpace member, and the table is owned by "dranerel". Only the key column is
        /// primary and carries a nonzero MaxNumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() 
        {
            // The indexes below refer to positions 0 (key), 2 (iheentryuuid) and 3 (iheuniqueid),
            // so reordering this array changes which columns they cover. The Property strings are
            // field names written as text.
            Meldanix.Data.ColumnDefinition[] tableColumnDefs = new Meldanix.Data.ColumnDefinition[11]{
                new Meldanix.Data.ColumnDefinition("iheregistryobjnum", Meldanix.Data.DataType.INTEGER) { Property = "_iheregistryobjnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1277 },
                new Meldanix.Data.ColumnDefinition("ihecommunitynum", Meldanix.Data.DataType.INTEGER) { Property = "_ihecommunitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("iheentryuuid", Meldanix.Data.DataType.CHAR, 80) { Property = "_iheentryuuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("iheuniqueid", Meldanix.Data.DataType.CHAR, 80) { Property = "_iheuniqueid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihelogicalid", Meldanix.Data.DataType.CHAR, 80) { Property = "_ihelogicalid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("iheversion", Meldanix.Data.DataType.INTEGER) { Property = "_iheversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihepatientid", Meldanix.Data.DataType.CHAR, 20) { Property = "_ihepatientid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("iheavailabilitystatus", Meldanix.Data.DataType.INTEGER) { Property = "_iheavailabilitystatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("ihelimitedmetadata", Meldanix.Data.DataType.INTEGER) { Property = "_ihelimitedmetadata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("lastmodifieddate", Meldanix.Data.DataType.DATE_TIME) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // All three indexes are unique, so an insert that repeats a key, an iheuniqueid or an
            // iheentryuuid already in the table is rejected.
            Meldanix.Data.IndexDefinition[] tableIndexDefs = new Meldanix.Data.IndexDefinition[3]{
                new Meldanix.Data.IndexDefinition("ihefolder1", new Meldanix.Data.ColumnDefinition[] {tableColumnDefs[0]}, Meldanix.Data.DbSpace.ONBASE){IsUnique= true},
                new Meldanix.Data.IndexDefinition("ihefolder2", new Meldanix.Data.ColumnDefinition[] {tableColumnDefs[3]}, Meldanix.Data.DbSpace.ONBASE){IsUnique = true},
                new Meldanix.Data.IndexDefinition("ihefolder3", new Meldanix.Data.ColumnDefinition[] {tableColumnDefs[2]}, Meldanix.Data.DbSpace.ONBASE){IsUnique = true},
            };
            return new Meldanix.Data.TableDefinition("ihefolder", tableColumnDefs, tableIndexDefs, Meldanix.Data.DbSpace.ONBASE, typeof(ihefolder), "dranerel");
        }
        private static string _tableName;
    }
}
