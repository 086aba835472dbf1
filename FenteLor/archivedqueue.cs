/*
 * Maps one row of the archivedqueue table to an object with 22 backing fields, one per column, and
 * properties that read them and write through setFieldIfDifferent from the DataObject base. The
 * static initTableDef builds the column and index schema once, in the initializer of _tableDef.
 * The nested Columns class then creates typed column handles against that definition, so _tableDef
 * exists before any handle does. InitializeColumns ties each backing field to its handle through a
 * map action, which lets the mapper read and write the fields directly by reference. Each column
 * name is written out as the same string literal in Columns, ColumnNames, the setters and
 * initTableDef.
 */
namespace FenteLor
{
    [global::System.Serializable]
    public sealed class archivedqueue : global::Meldanix.Data.DataObject
    {
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Typed column handles for building queries. Reading any member runs this class's static
        /// initializer, which reads _tableDef and so forces the outer class's static initializer to
        /// run first. initTableDef uses only its own local ColumnDefinition objects and never
        /// touches Columns, so that order has no cycle.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from a column name and _tableDef. The literal here equals the
            /// name of the matching ColumnDefinition in initTableDef, and the generic argument
            /// follows its DataType: Integer gives IntegerColumn, Char gives CharColumn and
            /// DateTime gives DateTimeColumn.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BATCHNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn QUEUENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("queuenum", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn QUEUENAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("queuename", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn BATCHNAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("batchname", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn STATUS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("status", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn TMPDISKGROUPNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("tmpdiskgroupnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn TMPLOGICALPLTTRNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("tmplogicalplttrnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn DISKGROUPNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn LOGICALPLATTERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("logicalplatternum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn DATESTARTED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("datestarted", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn DATEENDED = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("dateended", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn NUMBERDOCUMENTS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("numberdocuments", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn ARCHIVEFLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("archiveflags", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn BITMAPNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("bitmapnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn ICONNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("iconnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn LASTUSEDPLATTER = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("lastusedplatter", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn TOTALPAGES = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("totalpages", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn PRINTEDDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("printeddate", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn TOTALDOCUMENTS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("totaldocuments", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn BATCHFLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("batchflags", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn REGISTERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("registernum", _tableDef);

            /// <summary>
            /// Lists all 22 handles in the same order as the cols array in initTableDef. All is
            /// built from this explicit array, not from _tableDef, so a new column needs an entry
            /// here as well as its own handle.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
            {
                BATCHNUM,
                QUEUENUM,
                QUEUENAME,
                BATCHNAME,
                STATUS,
                TMPDISKGROUPNUM,
                TMPLOGICALPLTTRNUM,
                DISKGROUPNUM,
                LOGICALPLATTERNUM,
                USERNUM,
                DATESTARTED,
                DATEENDED,
                NUMBERDOCUMENTS,
                ARCHIVEFLAGS,
                BITMAPNUM,
                ICONNUM,
                LASTUSEDPLATTER,
                TOTALPAGES,
                PRINTEDDATE,
                TOTALDOCUMENTS,
                BATCHFLAGS,
                REGISTERNUM
            });
        }

        /// <summary>
        /// Repeats the column names as compile-time constants, which can be used where a constant
        /// is required, such as attribute arguments or switch cases. They have no link to
        /// _tableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            public const string QUEUENUM = "queuenum";
            public const string QUEUENAME = "queuename";
            public const string BATCHNAME = "batchname";
            public const string STATUS = "status";
            public const string TMPDISKGROUPNUM = "tmpdiskgroupnum";
            public const string TMPLOGICALPLTTRNUM = "tmplogicalplttrnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string USERNUM = "usernum";
            public const string DATESTARTED = "datestarted";
            public const string DATEENDED = "dateended";
            public const string NUMBERDOCUMENTS = "numberdocuments";
            public const string ARCHIVEFLAGS = "archiveflags";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string LASTUSEDPLATTER = "lastusedplatter";
            public const string TOTALPAGES = "totalpages";
            public const string PRINTEDDATE = "printeddate";
            public const string TOTALDOCUMENTS = "totaldocuments";
            public const string BATCHFLAGS = "batchflags";
            public const string REGISTERNUM = "registernum";
        }

        /// <summary>
        /// Int64 fields start at 0 until the mapper or a setter fills them. Every Integer column is
        /// held as Int64.
        /// </summary>
        private global::System.Int64 _batchnum;
        private global::System.Int64 _queuenum;
        /// <summary>
        /// String fields start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than null. A
        /// new object therefore reads that value for queuename and batchname until one is assigned.
        /// </summary>
        private global::System.String _queuename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private global::System.String _batchname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private global::System.Int64 _status;
        private global::System.Int64 _tmpdiskgroupnum;
        private global::System.Int64 _tmplogicalplttrnum;
        private global::System.Int64 _diskgroupnum;
        private global::System.Int64 _logicalplatternum;
        private global::System.Int64 _usernum;
        /// <summary>
        /// The three DateTime fields (datestarted, dateended and printeddate) start at
        /// ONBASE_DEFAULT_DATETIME rather than default(DateTime).
        /// </summary>
        private global::System.DateTime _datestarted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private global::System.DateTime _dateended = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private global::System.Int64 _numberdocuments;
        private global::System.Int64 _archiveflags;
        private global::System.Int64 _bitmapnum;
        private global::System.Int64 _iconnum;
        private global::System.Int64 _lastusedplatter;
        private global::System.Int64 _totalpages;
        private global::System.DateTime _printeddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private global::System.Int64 _totaldocuments;
        private global::System.Int64 _batchflags;
        private global::System.Int64 _registernum;
        /// <summary>
        /// Cache for TableName. It stays null until the first read of that property.
        /// </summary>
        private static global::System.String _tableName;
        /// <summary>
        /// Hands the base class the shared schema built by initTableDef. Every instance returns the
        /// same object.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Getters return the backing field. The setter never assigns the field itself; it passes
        /// the field by reference to setFieldIfDifferent, so only that base method can change it.
        /// </summary>
        public global::System.Int64 batchnum
        {
            get { return _batchnum; }
            // The third argument is the column name, identical to the ColumnDefinition name and
            // the ColumnNames constant. Every setter below has the same shape, each with its own
            // field and name.
            set { this.setFieldIfDifferent<global::System.Int64>(ref _batchnum, value, "batchnum"); }
        }
        public global::System.Int64 queuenum
        {
            get { return _queuenum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _queuenum, value, "queuenum"); }
        }
        /// <summary>
        /// The setter passes on whatever value it is given, null included. The 100-character length
        /// from initTableDef is not checked at this point.
        /// </summary>
        public global::System.String queuename
        {
            get { return _queuename; }
            set { this.setFieldIfDifferent<global::System.String>(ref _queuename, value, "queuename"); }
        }
        public global::System.String batchname
        {
            get { return _batchname; }
            set { this.setFieldIfDifferent<global::System.String>(ref _batchname, value, "batchname"); }
        }
        public global::System.Int64 status
        {
            get { return _status; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _status, value, "status"); }
        }
        public global::System.Int64 tmpdiskgroupnum
        {
            get { return _tmpdiskgroupnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _tmpdiskgroupnum, value, "tmpdiskgroupnum"); }
        }
        public global::System.Int64 tmplogicalplttrnum
        {
            get { return _tmplogicalplttrnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _tmplogicalplttrnum, value, "tmplogicalplttrnum"); }
        }
        public global::System.Int64 diskgroupnum
        {
            get { return _diskgroupnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _diskgroupnum, value, "diskgroupnum"); }
        }
        public global::System.Int64 logicalplatternum
        {
            get { return _logicalplatternum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _logicalplatternum, value, "logicalplatternum"); }
        }
        public global::System.Int64 usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// DateTime values are passed through unchanged. No time zone or range conversion happens
        /// in this class.
        /// </summary>
        public global::System.DateTime datestarted
        {
            get { return _datestarted; }
            set { this.setFieldIfDifferent<global::System.DateTime>(ref _datestarted, value, "datestarted"); }
        }
        public global::System.DateTime dateended
        {
            get { return _dateended; }
            set { this.setFieldIfDifferent<global::System.DateTime>(ref _dateended, value, "dateended"); }
        }
        public global::System.Int64 numberdocuments
        {
            get { return _numberdocuments; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _numberdocuments, value, "numberdocuments"); }
        }
        public global::System.Int64 archiveflags
        {
            get { return _archiveflags; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _archiveflags, value, "archiveflags"); }
        }
        public global::System.Int64 bitmapnum
        {
            get { return _bitmapnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _bitmapnum, value, "bitmapnum"); }
        }
        public global::System.Int64 iconnum
        {
            get { return _iconnum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _iconnum, value, "iconnum"); }
        }
        public global::System.Int64 lastusedplatter
        {
            get { return _lastusedplatter; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _lastusedplatter, value, "lastusedplatter"); }
        }
        public global::System.Int64 totalpages
        {
            get { return _totalpages; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _totalpages, value, "totalpages"); }
        }
        public global::System.DateTime printeddate
        {
            get { return _printeddate; }
            set { this.setFieldIfDifferent<global::System.DateTime>(ref _printeddate, value, "printeddate"); }
        }
        public global::System.Int64 totaldocuments
        {
            get { return _totaldocuments; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _totaldocuments, value, "totaldocuments"); }
        }
        public global::System.Int64 batchflags
        {
            get { return _batchflags; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _batchflags, value, "batchflags"); }
        }
        public global::System.Int64 registernum
        {
            get { return _registernum; }
            set { this.setFieldIfDifferent<global::System.Int64>(ref _registernum, value, "registernum"); }
        }

        /// <summary>
        /// Lazily caches typeof(archivedqueue).Name. That is the class name "archivedqueue", the
        /// same text as the table name given to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                // There is no lock. If two threads see null at the same time, both assign the same
                // string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(archivedqueue).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that pairs each backing field with its Columns handle. The mapper
        /// receives the fields by reference, so values it writes land in the fields directly and
        /// bypass the property setters and setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The delegate captures this, so it maps the fields of the instance that registered
            // it. It also reads Columns, and that read forces _tableDef to exist.
            builder.SetMapAction(delegate (global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // The lines follow the order of the cols array, with one line for each of the 22
                // columns in initTableDef. A field left out here would never be handed to the
                // mapper.
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                objectMapper.MapColumn(ref _queuename, Columns.QUEUENAME);
                objectMapper.MapColumn(ref _batchname, Columns.BATCHNAME);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _tmpdiskgroupnum, Columns.TMPDISKGROUPNUM);
                objectMapper.MapColumn(ref _tmplogicalplttrnum, Columns.TMPLOGICALPLTTRNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _datestarted, Columns.DATESTARTED);
                objectMapper.MapColumn(ref _dateended, Columns.DATEENDED);
                objectMapper.MapColumn(ref _numberdocuments, Columns.NUMBERDOCUMENTS);
                objectMapper.MapColumn(ref _archiveflags, Columns.ARCHIVEFLAGS);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _lastusedplatter, Columns.LASTUSEDPLATTER);
                objectMapper.MapColumn(ref _totalpages, Columns.TOTALPAGES);
                objectMapper.MapColumn(ref _printeddate, Columns.PRINTEDDATE);
                objectMapper.MapColumn(ref _totaldocuments, Columns.TOTALDOCUMENTS);
                objectMapper.MapColumn(ref _batchflags, Columns.BATCHFLAGS);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
            });
        }

        /// <summary>
        /// This override is empty, so calling it changes no field and sets no key value from the
        /// named data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Reports standard key generation to the base. Together with the empty SetMaxnumKey and a
        /// MaxNumKey of 0 on every column, this class sets up no key numbering of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds the schema in three steps. First come 22 ColumnDefinition entries, then five
        /// IndexDefinition entries that refer to those entries by array slot. Last is the
        /// TableDefinition that binds the table name, columns, indexes, storage space and the
        /// archivedqueue type.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // The array size equals the number of columns assigned below. Each entry names its
            // column and DataType, plus a length for Char columns. Property holds the backing
            // field's name as a string, so renaming a field means changing that string too.
            global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[22];
            cols[0] = new global::Meldanix.Data.ColumnDefinition("batchnum", global::Meldanix.Data.DataType.Integer);
            cols[0].Property = "_batchnum";
            // batchnum is the only column marked primary. Every column has IsIdentity false and
            // MaxNumKey 0, so none is an identity column.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new global::Meldanix.Data.ColumnDefinition("queuenum", global::Meldanix.Data.DataType.Integer);
            cols[1].Property = "_queuenum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            // Char columns carry a length: 100 for queuename and 200 for batchname.
            cols[2] = new global::Meldanix.Data.ColumnDefinition("queuename", global::Meldanix.Data.DataType.Char, 100);
            cols[2].Property = "_queuename";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new global::Meldanix.Data.ColumnDefinition("batchname", global::Meldanix.Data.DataType.Char, 200);
            cols[3].Property = "_batchname";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new global::Meldanix.Data.ColumnDefinition("status", global::Meldanix.Data.DataType.Integer);
            cols[4].Property = "_status";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new global::Meldanix.Data.ColumnDefinition("tmpdiskgroupnum", global::Meldanix.Data.DataType.Integer);
            cols[5].Property = "_tmpdiskgroupnum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new global::Meldanix.Data.ColumnDefinition("tmplogicalplttrnum", global::Meldanix.Data.DataType.Integer);
            cols[6].Property = "_tmplogicalplttrnum";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new global::Meldanix.Data.ColumnDefinition("diskgroupnum", global::Meldanix.Data.DataType.Integer);
            cols[7].Property = "_diskgroupnum";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            cols[8] = new global::Meldanix.Data.ColumnDefinition("logicalplatternum", global::Meldanix.Data.DataType.Integer);
            cols[8].Property = "_logicalplatternum";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            cols[9] = new global::Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.Integer);
            cols[9].Property = "_usernum";
            cols[9].IsPrimary = false;
            cols[9].IsIdentity = false;
            cols[9].MaxNumKey = 0;
            // The DateTime columns sit at slots 10, 11 and 18: datestarted, dateended and
            // printeddate.
            cols[10] = new global::Meldanix.Data.ColumnDefinition("datestarted", global::Meldanix.Data.DataType.DateTime);
            cols[10].Property = "_datestarted";
            cols[10].IsPrimary = false;
            cols[10].IsIdentity = false;
            cols[10].MaxNumKey = 0;
            cols[11] = new global::Meldanix.Data.ColumnDefinition("dateended", global::Meldanix.Data.DataType.DateTime);
            cols[11].Property = "_dateended";
            cols[11].IsPrimary = false;
            cols[11].IsIdentity = false;
            cols[11].MaxNumKey = 0;
            cols[12] = new global::Meldanix.Data.ColumnDefinition("numberdocuments", global::Meldanix.Data.DataType.Integer);
            cols[12].Property = "_numberdocuments";
            cols[12].IsPrimary = false;
            cols[12].IsIdentity = false;
            cols[12].MaxNumKey = 0;
            cols[13] = new global::Meldanix.Data.ColumnDefinition("archiveflags", global::Meldanix.Data.DataType.Integer);
            cols[13].Property = "_archiveflags";
            cols[13].IsPrimary = false;
            cols[13].IsIdentity = false;
            cols[13].MaxNumKey = 0;
            cols[14] = new global::Meldanix.Data.ColumnDefinition("bitmapnum", global::Meldanix.Data.DataType.Integer);
            cols[14].Property = "_bitmapnum";
            cols[14].IsPrimary = false;
            cols[14].IsIdentity = false;
            cols[14].MaxNumKey = 0;
            cols[15] = new global::Meldanix.Data.ColumnDefinition("iconnum", global::Meldanix.Data.DataType.Integer);
            cols[15].Property = "_iconnum";
            cols[15].IsPrimary = false;
            cols[15].IsIdentity = false;
            cols[15].MaxNumKey = 0;
            cols[16] = new global::Meldanix.Data.ColumnDefinition("lastusedplatter", global::Meldanix.Data.DataType.Integer);
            cols[16].Property = "_lastusedplatter";
            cols[16].IsPrimary = false;
            cols[16].IsIdentity = false;
            cols[16].MaxNumKey = 0;
            cols[17] = new global::Meldanix.Data.ColumnDefinition("totalpages", global::Meldanix.Data.DataType.Integer);
            cols[17].Property = "_totalpages";
            cols[17].IsPrimary = false;
            cols[17].IsIdentity = false;
            cols[17].MaxNumKey = 0;
            cols[18] = new global::Meldanix.Data.ColumnDefinition("printeddate", global::Meldanix.Data.DataType.DateTime);
            cols[18].Property = "_printeddate";
            cols[18].IsPrimary = false;
            cols[18].IsIdentity = false;
            cols[18].MaxNumKey = 0;
            cols[19] = new global::Meldanix.Data.ColumnDefinition("totaldocuments", global::Meldanix.Data.DataType.Integer);
            cols[19].Property = "_totaldocuments";
            cols[19].IsPrimary = false;
            cols[19].IsIdentity = false;
            cols[19].MaxNumKey = 0;
            cols[20] = new global::Meldanix.Data.ColumnDefinition("batchflags", global::Meldanix.Data.DataType.Integer);
            cols[20].Property = "_batchflags";
            cols[20].IsPrimary = false;
            cols[20].IsIdentity = false;
            cols[20].MaxNumKey = 0;
            cols[21] = new global::Meldanix.Data.ColumnDefinition("registernum", global::Meldanix.Data.DataType.Integer);
            cols[21].Property = "_registernum";
            cols[21].IsPrimary = false;
            cols[21].IsIdentity = false;
            cols[21].MaxNumKey = 0;
            // Indexes refer to entries of cols by slot: 0 is batchnum, 1 is queuenum, 4 is status,
            // 9 is usernum and 21 is registernum. Inserting or reordering a column therefore
            // shifts which columns these indexes cover.
            global::Meldanix.Data.IndexDefinition[] idxs = new global::Meldanix.Data.IndexDefinition[5];
            // Unique on status, then batchnum. For example, the pair status 2 with batchnum 15 may
            // appear only once. Because batchnum alone is the primary key, this index is unique
            // whenever the primary key is. Leading with status lets lookups by status alone use
            // it.
            idxs[0] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueue1",
                new global::Meldanix.Data.ColumnDefinition[] { cols[4], cols[0], },
                global::Meldanix.Data.DbSpace.Index);
            idxs[0].IsUnique = true;
            // Uses the same two columns in the opposite order, led by batchnum. IsUnique is not
            // set on this index or on the three after it.
            idxs[1] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueue2",
                new global::Meldanix.Data.ColumnDefinition[] { cols[0], cols[4], },
                global::Meldanix.Data.DbSpace.Index);
            // Single-column index on usernum, the entry at cols[9].
            idxs[2] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueue3",
                new global::Meldanix.Data.ColumnDefinition[] { cols[9], },
                global::Meldanix.Data.DbSpace.Index);
            // queuenum, then status. A search by queuenum alone, or by queuenum with status, can
            // use its leading columns.
            idxs[3] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueue4",
                new global::Meldanix.Data.ColumnDefinition[] { cols[1], cols[4], },
                global::Meldanix.Data.DbSpace.Index);
            // queuenum, then registernum, the last column at cols[21].
            idxs[4] = new global::Meldanix.Data.IndexDefinition(
                "archivedqueue5",
                new global::Meldanix.Data.ColumnDefinition[] { cols[1], cols[21], },
                global::Meldanix.Data.DbSpace.Index);
            // The table and all five indexes use DbSpace.Index. The type argument ties the
            // definition back to this class.
            return new global::Meldanix.Data.TableDefinition(
                "archivedqueue",
                cols,
                idxs,
                global::Meldanix.Data.DbSpace.Index,
                typeof(FenteLor.archivedqueue),
                "dranerel"
            );
        }
    }
}
