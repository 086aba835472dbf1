/*
 * Maps rows of the iheassociation table onto a serializable DataObject with eleven fields. A row
 * links a source to a target by number and by uuid string, and it also carries a community number,
 * an association type, an availability status, a creation date and flags. initTableDef builds the
 * table definition once, and every instance shares it through GetTableDefinition. The nested
 * Columns class builds its typed column objects from that definition. InitializeColumns registers
 * a delegate that binds each private field by reference to the matching column, in colList order.
 * SetMaxnumKey assigns the primary key from the legacy key generator only while it is zero.
 */
namespace FenteLor
{
    using System;
    
    using Meldanix.Data;

    #region Class iheassociation

    /// <summary>
    /// iheassociation data object. This object represents the properties and methods of a 
    /// iheassociation Table in the ASP Database.
    /// </summary>
    [Serializable()]
    public sealed class iheassociation: DataObject
    {
        /// <summary>
        /// The actual table definition object for the iheassociation Table
        /// in the ASP Database.
        /// </summary>
        [NonSerializedAttribute()]		
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key, and the only column with a nonzero MaxNumKey. Zero marks a row that has no
        /// key yet, and SetMaxnumKey checks for that.
        /// </summary>
        private long _iheregistryobjnum;
        /// <summary>
        /// Stored as a plain integer column. No index is declared on it.
        /// </summary>
        private long _ihecommunitynum;
        /// <summary>
        /// Declared as Char with length 80. The second index marks this column unique, so two rows
        /// can never share an association uuid.
        /// </summary>
        private string _iheassociationuuid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Each of the source and target numbers has its own index, and neither index is marked
        /// unique. This lets lookups run from either end of the link, and many rows may share a
        /// source or a target.
        /// </summary>
        private long _ihesourcenum;
        private long _ihetargetnum;
        /// <summary>
        /// The uuid forms of the source and target are also Char with length 80. No index covers
        /// them, so queries filtered on these columns cannot use an index declared here.
        /// </summary>
        private string _ihesourceuuid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihetargetuuid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The type and status are stored as plain integers. Their meaning is not defined in this
        /// class.
        /// </summary>
        private long _iheassociationtype;
        private long _iheavailabilitystatus;
        /// <summary>
        /// Starts at the shared default date constant, so a new object holds that value until a
        /// real date is set.
        /// </summary>
        private DateTime _creationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition, so every instance shares the same column and index
        /// metadata.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long iheregistryobjnum
        {
            get
            {
                return this._iheregistryobjnum;
            }
            set
            {
                // Each setter passes the backing field by reference, together with the column
                // name, to setFieldIfDifferent. That name string must match the column name in
                // initTableDef and ColumnNames.
                setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
            }
        }

        public long ihecommunitynum
        {
            get
            {
                return this._ihecommunitynum;
            }
            set
            {
                setFieldIfDifferent(ref this._ihecommunitynum, value, "ihecommunitynum");
            }
        }

        public string iheassociationuuid
        {
            get
            {
                return this._iheassociationuuid;
            }
            set
            {
                setFieldIfDifferent(ref this._iheassociationuuid, value, "iheassociationuuid");
            }
        }

        public long ihesourcenum
        {
            get
            {
                return this._ihesourcenum;
            }
            set
            {
                setFieldIfDifferent(ref this._ihesourcenum, value, "ihesourcenum");
            }
        }

        public long ihetargetnum
        {
            get
            {
                return this._ihetargetnum;
            }
            set
            {
                setFieldIfDifferent(ref this._ihetargetnum, value, "ihetargetnum");
            }
        }

        public string ihesourceuuid
        {
            get
            {
                return this._ihesourceuuid;
            }
            set
            {
                setFieldIfDifferent(ref this._ihesourceuuid, value, "ihesourceuuid");
            }
        }

        public string ihetargetuuid
        {
            get
            {
                return this._ihetargetuuid;
            }
            set
            {
                setFieldIfDifferent(ref this._ihetargetuuid, value, "ihetargetuuid");
            }
        }

        public long iheassociationtype
        {
            get
            {
                return this._iheassociationtype;
            }
            set
            {
                setFieldIfDifferent(ref this._iheassociationtype, value, "iheassociationtype");
            }
        }

        public long iheavailabilitystatus
        {
            get
            {
                return this._iheavailabilitystatus;
            }
            set
            {
                setFieldIfDifferent(ref this._iheavailabilitystatus, value, "iheavailabilitystatus");
            }
        }

        public DateTime creationdate
        {
            get
            {
                return this._creationdate;
            }
            set
            {
                // The DateTime field goes through the same setFieldIfDifferent path as the long
                // and string fields. It pairs with the DateTimeColumn in Columns.
                setFieldIfDifferent(ref this._creationdate, value, "creationdate");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // typeof(iheassociation).Name is the class name, which equals the table name
                    // passed to TableDefinition. The value is computed on the first read and then
                    // reused.
                    _tableName = typeof(iheassociation).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Assigns all property values to their corresponding database columns.
        /// </summary>
        /// <param name="builder">
        /// An object shared between DataObjects within a class hierarchy that aids in 
        /// referencing columns in queries.
        /// </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper runs this delegate later and reaches the fields through ref. The eleven
            // calls follow colList order, and each field must meet a column of its own type: long
            // with IntegerColumn, string with CharColumn, DateTime with DateTimeColumn.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
                objectMapper.MapColumn(ref this._ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref this._iheassociationuuid, Columns.IHEASSOCIATIONUUID);
                objectMapper.MapColumn(ref this._ihesourcenum, Columns.IHESOURCENUM);
                objectMapper.MapColumn(ref this._ihetargetnum, Columns.IHETARGETNUM);
                objectMapper.MapColumn(ref this._ihesourceuuid, Columns.IHESOURCEUUID);
                objectMapper.MapColumn(ref this._ihetargetuuid, Columns.IHETARGETUUID);
                objectMapper.MapColumn(ref this._iheassociationtype, Columns.IHEASSOCIATIONTYPE);
                objectMapper.MapColumn(ref this._iheavailabilitystatus, Columns.IHEAVAILABILITYSTATUS);
                objectMapper.MapColumn(ref this._creationdate, Columns.CREATIONDATE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so calling this on a loaded row or calling it twice
            // keeps the existing key. The generated value is written through the property setter.
            if ((this.iheregistryobjnum == 0))
            {
                this.iheregistryobjnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERegistryObjectNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public iheassociation(): base()
        {
        }

        /// <summary>
        /// A class that represents the columns in the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from _tableDef. Touching Columns therefore triggers
            /// the outer class's static initialization first, so the definition already exists.
            /// </summary>
            public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);
            public static readonly CharColumn IHEASSOCIATIONUUID = DatabaseColumn.Create<CharColumn>("iheassociationuuid", _tableDef);
            public static readonly IntegerColumn IHESOURCENUM = DatabaseColumn.Create<IntegerColumn>("ihesourcenum", _tableDef);
            public static readonly IntegerColumn IHETARGETNUM = DatabaseColumn.Create<IntegerColumn>("ihetargetnum", _tableDef);
            public static readonly CharColumn IHESOURCEUUID = DatabaseColumn.Create<CharColumn>("ihesourceuuid", _tableDef);
            public static readonly CharColumn IHETARGETUUID = DatabaseColumn.Create<CharColumn>("ihetargetuuid", _tableDef);
            public static readonly IntegerColumn IHEASSOCIATIONTYPE = DatabaseColumn.Create<IntegerColumn>("iheassociationtype", _tableDef);
            public static readonly IntegerColumn IHEAVAILABILITYSTATUS = DatabaseColumn.Create<IntegerColumn>("iheavailabilitystatus", _tableDef);
            public static readonly DateTimeColumn CREATIONDATE = DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds the eleven columns in the same order as colList, and it must be kept in
            /// step when a column is added or removed.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        IHEREGISTRYOBJNUM,
                        IHECOMMUNITYNUM,
                        IHEASSOCIATIONUUID,
                        IHESOURCENUM,
                        IHETARGETNUM,
                        IHESOURCEUUID,
                        IHETARGETUUID,
                        IHEASSOCIATIONTYPE,
                        IHEAVAILABILITYSTATUS,
                        CREATIONDATE,
                        FLAGS});
        }

        /// <summary>
        /// A class that contains constant string values representing column names in the table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the column-name strings used in Columns and initTableDef, so
            /// they must be changed together.
            /// </summary>
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string IHEASSOCIATIONUUID = "iheassociationuuid";
            public const string IHESOURCENUM = "ihesourcenum";
            public const string IHETARGETNUM = "ihetargetnum";
            public const string IHESOURCEUUID = "ihesourceuuid";
            public const string IHETARGETUUID = "ihetargetuuid";
            public const string IHEASSOCIATIONTYPE = "iheassociationtype";
            public const string IHEAVAILABILITYSTATUS = "iheavailabilitystatus";
            public const string CREATIONDATE = "creationdate";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled in below. Adding a column
            // means raising this count and also adding a field, a property, a MapColumn call, a
            // Columns entry and a ColumnNames constant.
            ColumnDefinition[] colList = new ColumnDefinition[11];
                 colList[0] = new ColumnDefinition("iheregistryobjnum", DataType.Integer);
                 colList[0].Property = "_iheregistryobjnum";
                 // The registry object number is the only primary column in this table.
                 colList[0].IsPrimary = true;
                 colList[0].IsIdentity = false;
                 colList[0].MaxNumKey = 1277;
                 colList[1] = new ColumnDefinition("ihecommunitynum", DataType.Integer);
                 colList[1].Property = "_ihecommunitynum";
                 colList[1].IsPrimary = false;
                 colList[1].IsIdentity = false;
                 colList[1].MaxNumKey = 0;
                 colList[2] = new ColumnDefinition("iheassociationuuid", DataType.Char, 80);
                 colList[2].Property = "_iheassociationuuid";
                 colList[2].IsPrimary = false;
                 colList[2].IsIdentity = false;
                 colList[2].MaxNumKey = 0;
                 colList[3] = new ColumnDefinition("ihesourcenum", DataType.Integer);
                 colList[3].Property = "_ihesourcenum";
                 colList[3].IsPrimary = false;
                 colList[3].IsIdentity = false;
                 colList[3].MaxNumKey = 0;
                 colList[4] = new ColumnDefinition("ihetargetnum", DataType.Integer);
                 colList[4].Property = "_ihetargetnum";
                 colList[4].IsPrimary = false;
                 colList[4].IsIdentity = false;
                 colList[4].MaxNumKey = 0;
                 colList[5] = new ColumnDefinition("ihesourceuuid", DataType.Char, 80);
                 colList[5].Property = "_ihesourceuuid";
                 colList[5].IsPrimary = false;
                 colList[5].IsIdentity = false;
                 colList[5].MaxNumKey = 0;
                 colList[6] = new ColumnDefinition("ihetargetuuid", DataType.Char, 80);
                 colList[6].Property = "_ihetargetuuid";
                 colList[6].IsPrimary = false;
                 colList[6].IsIdentity = false;
                 colList[6].MaxNumKey = 0;
                 colList[7] = new ColumnDefinition("iheassociationtype", DataType.Integer);
                 colList[7].Property = "_iheassociationtype";
                 colList[7].IsPrimary = false;
                 colList[7].IsIdentity = false;
                 colList[7].MaxNumKey = 0;
                 colList[8] = new ColumnDefinition("iheavailabilitystatus", DataType.Integer);
                 colList[8].Property = "_iheavailabilitystatus";
                 colList[8].IsPrimary = false;
                 colList[8].IsIdentity = false;
                 colList[8].MaxNumKey = 0;
                 // creationdate is the only DateTime column.
                 colList[9] = new ColumnDefinition("creationdate", DataType.DateTime);
                 colList[9].Property = "_creationdate";
                 colList[9].IsPrimary = false;
                 colList[9].IsIdentity = false;
                 colList[9].MaxNumKey = 0;
                 colList[10] = new ColumnDefinition("flags", DataType.Integer);
                 colList[10].Property = "_flags";
                 colList[10].IsPrimary = false;
                 colList[10].IsIdentity = false;
                 colList[10].MaxNumKey = 0;
                 // Four indexes: a unique one on the key, a unique one on the association uuid,
                 // and one each on the source and target numbers, which are not marked unique
                 // here.
                 IndexDefinition[] indexList = new IndexDefinition[4];
                 indexList[0] = new IndexDefinition("iheassociation1", new ColumnDefinition[] { colList[0] }, DbSpace.IndexSpace);
                 indexList[0].IsUnique = true;
                 indexList[1] = new IndexDefinition("iheassociation2", new ColumnDefinition[] { colList[2] }, DbSpace.IndexSpace);
                 indexList[1].IsUnique = true;
                 indexList[2] = new IndexDefinition("iheassociation3", new ColumnDefinition[] { colList[3] }, DbSpace.IndexSpace);
                 indexList[3] = new IndexDefinition("iheassociation4", new ColumnDefinition[] { colList[4] }, DbSpace.IndexSpace);

            // The table and all of its indexes use DbSpace.IndexSpace.
            return new TableDefinition("iheassociation", colList, indexList, DbSpace.IndexSpace, typeof (iheassociation), "dranerel");
        }
    }
    #endregion
}
