using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// emrdocument data object class. 
    /// </summary>
    [Serializable]
    public sealed class emrdocument : DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.emrdocument"/> class. 
        /// </summary>
        public emrdocument() : base()
        {
            
        }

        /// <summary>
        /// Table definition for the emrdocument object instance. 
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the table definition for the object instance. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> for the object instance. </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the one static definition built at type load, so nothing here
            // is per-row.
            return _tableDef;
        }

        /// <summary>
        /// Collection of database column instances for the emrdocument class. 
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// itemnum <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// patientlast <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTLAST = DatabaseColumn.Create<CharColumn>("patientlast", _tableDef);
            /// <summary>
            /// patientfirst <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTFIRST = DatabaseColumn.Create<CharColumn>("patientfirst", _tableDef);
            /// <summary>
            /// patientmiddle <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTMIDDLE = DatabaseColumn.Create<CharColumn>("patientmiddle", _tableDef);
            /// <summary>
            /// patientid <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTID = DatabaseColumn.Create<CharColumn>("patientid", _tableDef);
            /// <summary>
            /// patientchart <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTCHART = DatabaseColumn.Create<CharColumn>("patientchart", _tableDef);
            /// <summary>
            /// patientdob <see cref="Meldanix.Data.DateTimeColumn"/> instance. 
            /// </summary>
            public static readonly DateTimeColumn PATIENTDOB = DatabaseColumn.Create<DateTimeColumn>("patientdob", _tableDef);
            /// <summary>
            /// patientssn <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PATIENTSSN = DatabaseColumn.Create<CharColumn>("patientssn", _tableDef);
            /// <summary>
            /// providerlist <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn PROVIDERLIST = DatabaseColumn.Create<CharColumn>("providerlist", _tableDef);
            /// <summary>
            /// carelocation <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn CARELOCATION = DatabaseColumn.Create<CharColumn>("carelocation", _tableDef);
            /// <summary>
            /// clinicdate <see cref="Meldanix.Data.DateTimeColumn"/> instance. 
            /// </summary>
            public static readonly DateTimeColumn CLINICDATE = DatabaseColumn.Create<DateTimeColumn>("clinicdate", _tableDef);
            /// <summary>
            /// doctypecomment <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn DOCTYPECOMMENT = DatabaseColumn.Create<CharColumn>("doctypecomment", _tableDef);
            /// <summary>
            /// gencomment <see cref="Meldanix.Data.VarcharColumn"/> instance. 
            /// </summary>
            public static readonly VarcharColumn GENCOMMENT = DatabaseColumn.Create<VarcharColumn>("gencomment", _tableDef);
            /// <summary>
            /// archiveflags <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn ARCHIVEFLAGS = DatabaseColumn.Create<IntegerColumn>("archiveflags", _tableDef);
            /// <summary>
            /// iscompleted <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn ISCOMPLETED = DatabaseColumn.Create<IntegerColumn>("iscompleted", _tableDef);
            /// <summary>
            /// datecompleted <see cref="Meldanix.Data.DateTimeColumn"/> instance. 
            /// </summary>
            public static readonly DateTimeColumn DATECOMPLETED = DatabaseColumn.Create<DateTimeColumn>("datecompleted", _tableDef);
            /// <summary>
            /// completeorder <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn COMPLETEORDER = DatabaseColumn.Create<CharColumn>("completeorder", _tableDef);

            /// <summary>
            /// All column instance. 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, PATIENTLAST, PATIENTFIRST, PATIENTMIDDLE, PATIENTID, PATIENTCHART, PATIENTDOB, PATIENTSSN, PROVIDERLIST, CARELOCATION, CLINICDATE, DOCTYPECOMMENT, GENCOMMENT, ARCHIVEFLAGS, ISCOMPLETED, DATECOMPLETED, COMPLETEORDER });
        }

        /// <summary>
        /// Collection of column names for the emrdocument class. 
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// itemnum Column Name. 
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// patientlast Column Name. 
            /// </summary>
            public const string PATIENTLAST = "patientlast";
            /// <summary>
            /// patientfirst Column Name. 
            /// </summary>
            public const string PATIENTFIRST = "patientfirst";
            /// <summary>
            /// patientmiddle Column Name. 
            /// </summary>
            public const string PATIENTMIDDLE = "patientmiddle";
            /// <summary>
            /// patientid Column Name. 
            /// </summary>
            public const string PATIENTID = "patientid";
            /// <summary>
            /// patientchart Column Name. 
            /// </summary>
            public const string PATIENTCHART = "patientchart";
            /// <summary>
            /// patientdob Column Name. 
            /// </summary>
            public const string PATIENTDOB = "patientdob";
            /// <summary>
            /// patientssn Column Name. 
            /// </summary>
            public const string PATIENTSSN = "patientssn";
            /// <summary>
            /// providerlist Column Name. 
            /// </summary>
            public const string PROVIDERLIST = "providerlist";
            /// <summary>
            /// carelocation Column Name. 
            /// </summary>
            public const string CARELOCATION = "carelocation";
            /// <summary>
            /// clinicdate Column Name. 
            /// </summary>
            public const string CLINICDATE = "clinicdate";
            /// <summary>
            /// doctypecomment Column Name. 
            /// </summary>
            public const string DOCTYPECOMMENT = "doctypecomment";
            /// <summary>
            /// gencomment Column Name. 
            /// </summary>
            public const string GENCOMMENT = "gencomment";
            /// <summary>
            /// archiveflags Column Name. 
            /// </summary>
            public const string ARCHIVEFLAGS = "archiveflags";
            /// <summary>
            /// iscompleted Column Name. 
            /// </summary>
            public const string ISCOMPLETED = "iscompleted";
            /// <summary>
            /// datecompleted Column Name. 
            /// </summary>
            public const string DATECOMPLETED = "datecompleted";
            /// <summary>
            /// completeorder Column Name. 
            /// </summary>
            public const string COMPLETEORDER = "completeorder";
        }

        /// <summary>
        /// The key column. It is primary but not identity, its MaxNumKey is 0 and SetMaxnumKey does
        /// nothing, so the caller must set a value before insert.
        /// </summary>
        private long _itemnum;

        /// <summary>
        /// Gets or sets the itemnum value. 
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set
            {
                // Writes go through setFieldIfDifferent with the column name rather than assigning
                // the field directly, so the base class is told which column the value belongs to.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// String fields start at the shared default string, not null, so a new unsaved row already
        /// holds a value for every text column.
        /// </summary>
        private string _patientlast = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientlast value. 
        /// </summary>
        public string patientlast
        {
            get { return _patientlast; }
            set
            {
                setFieldIfDifferent(ref _patientlast, value, "patientlast");
            }
        }

        private string _patientfirst = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientfirst value. 
        /// </summary>
        public string patientfirst
        {
            get { return _patientfirst; }
            set
            {
                setFieldIfDifferent(ref _patientfirst, value, "patientfirst");
            }
        }

        private string _patientmiddle = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientmiddle value. 
        /// </summary>
        public string patientmiddle
        {
            get { return _patientmiddle; }
            set
            {
                setFieldIfDifferent(ref _patientmiddle, value, "patientmiddle");
            }
        }

        private string _patientid = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientid value. 
        /// </summary>
        public string patientid
        {
            get { return _patientid; }
            set
            {
                setFieldIfDifferent(ref _patientid, value, "patientid");
            }
        }

        private string _patientchart = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientchart value. 
        /// </summary>
        public string patientchart
        {
            get { return _patientchart; }
            set
            {
                setFieldIfDifferent(ref _patientchart, value, "patientchart");
            }
        }

        /// <summary>
        /// Date fields start at the shared default date rather than DateTime.MinValue, so an unset
        /// date is distinguishable only by comparing against that default.
        /// </summary>
        private DateTime _patientdob = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets or sets the patientdob value. 
        /// </summary>
        public DateTime patientdob
        {
            get { return _patientdob; }
            set
            {
                setFieldIfDifferent(ref _patientdob, value, "patientdob");
            }
        }

        private string _patientssn = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the patientssn value. 
        /// </summary>
        public string patientssn
        {
            get { return _patientssn; }
            set
            {
                setFieldIfDifferent(ref _patientssn, value, "patientssn");
            }
        }

        private string _providerlist = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the providerlist value. 
        /// </summary>
        public string providerlist
        {
            get { return _providerlist; }
            set
            {
                setFieldIfDifferent(ref _providerlist, value, "providerlist");
            }
        }

        private string _carelocation = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the carelocation value. 
        /// </summary>
        public string carelocation
        {
            get { return _carelocation; }
            set
            {
                setFieldIfDifferent(ref _carelocation, value, "carelocation");
            }
        }

        private DateTime _clinicdate = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets or sets the clinicdate value. 
        /// </summary>
        public DateTime clinicdate
        {
            get { return _clinicdate; }
            set
            {
                setFieldIfDifferent(ref _clinicdate, value, "clinicdate");
            }
        }

        private string _doctypecomment = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the doctypecomment value. 
        /// </summary>
        public string doctypecomment
        {
            get { return _doctypecomment; }
            set
            {
                setFieldIfDifferent(ref _doctypecomment, value, "doctypecomment");
            }
        }

        /// <summary>
        /// The column is declared as a CLOB of up to 64,000 characters, which is why Columns
        /// exposes it as a VarcharColumn while the other text fields are CharColumn.
        /// </summary>
        private string _gencomment = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the gencomment value. 
        /// </summary>
        public string gencomment
        {
            get { return _gencomment; }
            set
            {
                setFieldIfDifferent(ref _gencomment, value, "gencomment");
            }
        }

        /// <summary>
        /// No initializer, so a new row carries 0 here until a caller sets bits.
        /// </summary>
        private long _archiveflags;

        /// <summary>
        /// Gets or sets the archiveflags value. 
        /// </summary>
        public long archiveflags
        {
            get { return _archiveflags; }
            set
            {
                setFieldIfDifferent(ref _archiveflags, value, "archiveflags");
            }
        }

        /// <summary>
        /// Held as a long and stored as NumericInt, so completion is a number rather than a bool; a
        /// new row starts at 0.
        /// </summary>
        private long _iscompleted;

        /// <summary>
        /// Gets or sets the iscompleted value. 
        /// </summary>
        public long iscompleted
        {
            get { return _iscompleted; }
            set
            {
                setFieldIfDifferent(ref _iscompleted, value, "iscompleted");
            }
        }

        private DateTime _datecompleted = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Gets or sets the datecompleted value. 
        /// </summary>
        public DateTime datecompleted
        {
            get { return _datecompleted; }
            set
            {
                setFieldIfDifferent(ref _datecompleted, value, "datecompleted");
            }
        }

        private string _completeorder = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the completeorder value. 
        /// </summary>
        public string completeorder
        {
            get { return _completeorder; }
            set
            {
                setFieldIfDifferent(ref _completeorder, value, "completeorder");
            }
        }

        /// <summary>
        /// Filled on first read from the class name, which must stay equal to the "emrdocument"
        /// string passed to TableDefinition.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gets the db table name associated with the object. 
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads racing here both write the same string, so the lazy fill needs no
                // lock.
                if (_tableName == null)
                {
                    _tableName = typeof(emrdocument).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the table and column definitions associated with emrdocument class. 
        /// </summary>
        /// <param name="builder">The <see cref="Meldanix.Data.DatabaseColumnBuilder"/> instance to use. </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets each backing field by ref, so it reads and writes the fields
            // directly and bypasses setFieldIfDifferent. Every column in Columns.All needs a line
            // here, or that column is never loaded or saved.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _patientlast, Columns.PATIENTLAST);
                objectMapper.MapColumn(ref _patientfirst, Columns.PATIENTFIRST);
                objectMapper.MapColumn(ref _patientmiddle, Columns.PATIENTMIDDLE);
                objectMapper.MapColumn(ref _patientid, Columns.PATIENTID);
                objectMapper.MapColumn(ref _patientchart, Columns.PATIENTCHART);
                objectMapper.MapColumn(ref _patientdob, Columns.PATIENTDOB);
                objectMapper.MapColumn(ref _patientssn, Columns.PATIENTSSN);
                objectMapper.MapColumn(ref _providerlist, Columns.PROVIDERLIST);
                objectMapper.MapColumn(ref _carelocation, Columns.CARELOCATION);
                objectMapper.MapColumn(ref _clinicdate, Columns.CLINICDATE);
                objectMapper.MapColumn(ref _doctypecomment, Columns.DOCTYPECOMMENT);
                objectMapper.MapColumn(ref _gencomment, Columns.GENCOMMENT);
                objectMapper.MapColumn(ref _archiveflags, Columns.ARCHIVEFLAGS);
                objectMapper.MapColumn(ref _iscompleted, Columns.ISCOMPLETED);
                objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
                objectMapper.MapColumn(ref _completeorder, Columns.COMPLETEORDER);
            });
        }

        /// <summary>
        /// Sets any [Key] columns that need values obtained from the _MAXNUM table. 
        /// </summary>
        /// <param name="dataSourceName">The data source the table is in. </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// Gets a value indicating whether the object has non-standard <c>INSERT</c> key values. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False keeps inserts on the standard key path, consistent with the caller-supplied
            // itemnum.
            get { return false; }
        }

        /// <summary>
        /// Initializes the emrdocument table definition for static construction. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> instance for the emrdocument table. </returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of columns defined below. A 17-slot array
            // with one definition missing would leave a null entry in the table definition.
            ColumnDefinition[] cols = new ColumnDefinition[17];

            // Property names the backing field by its exact name, so renaming _itemnum without
            // updating this string breaks the link between column and field.
            cols[0] = new ColumnDefinition("itemnum", DataType.NumericInt)
            {
                Property = "_itemnum"
                ,IsPrimary = true
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            // Lengths are in UTF-16 characters. For example, a 76-character last name exceeds this
            // 75-character column.
            cols[1] = new ColumnDefinition("patientlast", DataType.Utf16String, 75)
            {
                Property = "_patientlast"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[2] = new ColumnDefinition("patientfirst", DataType.Utf16String, 75)
            {
                Property = "_patientfirst"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            // The middle-name column is much narrower, at 20 characters, than the first and last
            // names at 75.
            cols[3] = new ColumnDefinition("patientmiddle", DataType.Utf16String, 20)
            {
                Property = "_patientmiddle"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[4] = new ColumnDefinition("patientid", DataType.Utf16String, 30)
            {
                Property = "_patientid"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[5] = new ColumnDefinition("patientchart", DataType.Utf16String, 40)
            {
                Property = "_patientchart"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[6] = new ColumnDefinition("patientdob", DataType.TimestampDate)
            {
                Property = "_patientdob"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            // Only 15 characters are allowed, so values with separators must fit in that width.
            cols[7] = new ColumnDefinition("patientssn", DataType.Utf16String, 15)
            {
                Property = "_patientssn"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            // The provider list is one 255-character string, not a related table, so every
            // provider on a document shares this single limit.
            cols[8] = new ColumnDefinition("providerlist", DataType.Utf16String, 255)
            {
                Property = "_providerlist"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[9] = new ColumnDefinition("carelocation", DataType.Utf16String, 75)
            {
                Property = "_carelocation"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[10] = new ColumnDefinition("clinicdate", DataType.TimestampDate)
            {
                Property = "_clinicdate"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[11] = new ColumnDefinition("doctypecomment", DataType.Utf16String, 255)
            {
                Property = "_doctypecomment"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            // The limit is written as 64_000, a C# digit separator, meaning 64000 characters.
            cols[12] = new ColumnDefinition("gencomment", DataType.Utf16StringClob, 64_000)
            {
                Property = "_gencomment"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[13] = new ColumnDefinition("archiveflags", DataType.NumericInt)
            {
                Property = "_archiveflags"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[14] = new ColumnDefinition("iscompleted", DataType.NumericInt)
            {
                Property = "_iscompleted"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[15] = new ColumnDefinition("datecompleted", DataType.TimestampDate)
            {
                Property = "_datecompleted"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[16] = new ColumnDefinition("completeorder", DataType.Utf16String, 100)
            {
                Property = "_completeorder"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };


            // The unique index on itemnum is the only thing shown that rejects a duplicate key;
            // with no generator, two callers choosing the same number will collide at insert.
            IndexDefinition[] indexes = new IndexDefinition[1];
    
            // The index refers to cols[0] by position, so reordering the column array would
            // silently index a different column.
            indexes[0] = new IndexDefinition("emrdocument1", new [] {cols[0]}, DbSpace.General) { IsUnique = true };
    
            // This table lives in the General space, unlike the two mapping tables, which use
            // DranerelIndex. The schema name "dranerel" is shared by all three.
            return new TableDefinition("emrdocument", cols, indexes, DbSpace.General, typeof(emrdocument), "dranerel");
        }
    }
}
