/*
 * Maps rows of the wdprocessfolder table: a numeric folder id that is the primary column, a
 * 255-character name, and created and modified dates. Setters pass changes to the base DataObject
 * along with their column name, and InitializeColumns lets the mapper fill the fields directly.
 * initTableDef builds the shared definition once, and the typed Columns objects are created from
 * it. SetMaxnumKey fills in the id from a legacy key generator while it is still 0, and a unique
 * index covers the id.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class wdprocessfolder : Meldanix.Data.DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// A value of 0 means no id yet; SetMaxnumKey relies on this to decide whether to generate
        /// one.
        /// </summary>
        private long _wdprocfoldernum;

        public long wdprocfoldernum
        {
            set {base.setFieldIfDifferent(ref _wdprocfoldernum, value, ColumnNames.WDPROCFOLDERNUM);}
            get {return _wdprocfoldernum;}
        }

        private string _procfoldername = Common.Default.ONBASE_DEFAULT_STRING;

        public string procfoldername
        {
            set {base.setFieldIfDifferent(ref _procfoldername, value, ColumnNames.PROCFOLDERNAME);}
            get {return _procfoldername;}
        }

        /// <summary>
        /// Both dates start at the shared default date, not at default(DateTime). Nothing in this
        /// class sets them automatically.
        /// </summary>
        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;

        public DateTime datecreated
        {
            set {base.setFieldIfDifferent(ref _datecreated, value, ColumnNames.DATECREATED);}
            get {return _datecreated;}
        }

        private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;

        public DateTime datemodified
        {
            set {base.setFieldIfDifferent(ref _datemodified, value, ColumnNames.DATEMODIFIED);}
            get {return _datemodified;}
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                // Set on first use to the class name, "wdprocessfolder".
                if (_tableName == null)
                {
                    _tableName = typeof(wdprocessfolder).Name;
                }
                return _tableName;
            }
        }

        public static class ColumnNames
        {
            public const string WDPROCFOLDERNUM = "wdprocfoldernum";
            public const string PROCFOLDERNAME = "procfoldername";
            public const string DATECREATED = "datecreated";
            public const string DATEMODIFIED = "datemodified";
        }

        /// <summary>
        /// These are built from _tableDef, so the outer type's static setup runs first;
        /// initTableDef must not read Columns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn WDPROCFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WDPROCFOLDERNUM, _tableDef);
            public static readonly CharColumn PROCFOLDERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROCFOLDERNAME, _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECREATED, _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WDPROCFOLDERNUM, PROCFOLDERNAME, DATECREATED, DATEMODIFIED });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing the fields by reference lets the mapper set them without using the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _wdprocfoldernum, Columns.WDPROCFOLDERNUM);
                objectMapper.MapColumn(ref _procfoldername, Columns.PROCFOLDERNAME);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
            });
        }
        /// <summary>
        /// Only an id of 0 is replaced. An object holding 0 gets a number from KeyGenerator for the
        /// given data source and the WDProcFolderNum legacy key. An object already holding, say,
        /// 42, or any negative value, keeps it. The new value is assigned through the property
        /// setter, so it passes through setFieldIfDifferent like any other assignment.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (wdprocfoldernum == 0)
            {
                wdprocfoldernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WDProcFolderNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                          			new ColumnDefinition(ColumnNames.WDPROCFOLDERNUM,
                            Meldanix.Data.DataType.Integer)
                        	{
                            // The only primary column and the only one with a nonzero MaxNumKey.
                            // Property must keep naming the private field.
                            Property = "_wdprocfoldernum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = (long)335,
                        	},
                          			new ColumnDefinition(ColumnNames.PROCFOLDERNAME,
                            Meldanix.Data.DataType.StringFixedLength, 255)
                        	{
                            Property = "_procfoldername",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.DATECREATED,
                            Meldanix.Data.DataType.DateTime)
                        	{
                            Property = "_datecreated",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.DATEMODIFIED,
                            Meldanix.Data.DataType.DateTime)
                        	{
                            Property = "_datemodified",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                        };
            // The unique index wdprocessfolder1 covers position 0, the primary id, so two rows
            // with the same wdprocfoldernum cannot both be stored.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                          				new IndexDefinition("wdprocessfolder1", new ColumnDefinition[]
                                                    { 
                                                      columnDefinitions[0], 
                                                    }, DbSpace.DbSpace8)
                        	{
                                IsUnique = (true),
                        	},
                        };
            // Uses the same space, DbSpace.DbSpace8, as its index.
            return new TableDefinition(TableName,
                            columnDefinitions, indexDefinitions,	Meldanix.Data.DbSpace.DbSpace8, typeof(wdprocessfolder), "dranerel");
        }
    }
}
