/*
 * Maps one row of the externalclient table to an object, in the same way as eacuserrequest.
 * initTableDef builds six column definitions and one unique index on the key, and stores them in
 * _tableDef. The nested Columns class binds typed column objects to that definition, and
 * InitializeColumns pairs each backing field with its column for the mapper. Properties write
 * through setFieldIfDifferent with the column name, and SetMaxnumKey draws a key from KeyGenerator
 * only while externalclientnum is 0.
 */
using System;
using Meldanix.Data;

#pragma warning disable 1591

namespace FenteLor {
    ///<summary>
    /// This represents the entity "externalclient".
    ///</summary>
    [Serializable]
    public sealed class externalclient : DataObject {
        
        #region Schema Definition
        /// <summary>
        /// Reading any entry first initializes the outer class's statics, so _tableDef is built
        /// before these columns bind to it. All lists the six columns in columnDef order.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn EXTERNALCLIENTNUM
                  = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
            public static readonly CharColumn EXTERNALCLIENTNAME
                  = DatabaseColumn.Create<CharColumn>("externalclientname", _tableDef);
            public static readonly IntegerColumn PORTALUSERGROUPNUM
                  = DatabaseColumn.Create<IntegerColumn>("portalusergroupnum", _tableDef);
            public static readonly IntegerColumn SUPERUSERGROUPNUM
                  = DatabaseColumn.Create<IntegerColumn>("superusergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS
                  = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn BILLINGTYPE
                  = DatabaseColumn.Create<IntegerColumn>("billingtype", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                EXTERNALCLIENTNUM, 
                EXTERNALCLIENTNAME, 
                PORTALUSERGROUPNUM, 
                SUPERUSERGROUPNUM, 
                FLAGS, 
                BILLINGTYPE
            });
        }
        
        /// <summary>
        /// Const strings matching the names in Columns, in the setters and in initTableDef. They
        /// are compiled into callers, so a rename reaches those callers only after they are
        /// rebuilt.
        /// </summary>
        public static class ColumnNames {
            public const string EXTERNALCLIENTNUM = "externalclientnum";
            public const string EXTERNALCLIENTNAME = "externalclientname";
            public const string PORTALUSERGROUPNUM = "portalusergroupnum";
            public const string SUPERUSERGROUPNUM = "superusergroupnum";
            public const string FLAGS = "flags";
            public const string BILLINGTYPE = "billingtype";
        }

        /// <summary>
        /// Returns the shared definition the Columns entries were created against.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #endregion

        #region Fields and Accessors

        /// <summary>
        /// Starts at 0, the value SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _externalclientnum;
        ///<summary>
        /// Primary key for ExternalClient table.
        ///</summary>
        public long externalclientnum {
            get { return _externalclientnum; }
            set { setFieldIfDifferent(ref _externalclientnum, value, "externalclientnum"); }
        }

        /// <summary>
        /// Declared as Char with length 50 in initTableDef, and starts from the shared default
        /// string, not null.
        /// </summary>
        private string _externalclientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        ///<summary>
        /// ExternalClient name.
        ///</summary>
        public string externalclientname {
            get { return _externalclientname; }
            set { setFieldIfDifferent(ref _externalclientname, value, "externalclientname"); }
        }

        private long _portalusergroupnum;
        ///<summary>
        /// PortalUserGroupNum that is associated with the ExternalClient.
        ///</summary>
        public long portalusergroupnum {
            get { return _portalusergroupnum; }
            set { setFieldIfDifferent(ref _portalusergroupnum, value, "portalusergroupnum"); }
        }

        private long _superusergroupnum;
        ///<summary>
        /// SuperUserGroupNum that is associated with the ExternalClients.
        ///</summary>
        public long superusergroupnum {
            get { return _superusergroupnum; }
            set { setFieldIfDifferent(ref _superusergroupnum, value, "superusergroupnum"); }
        }

        /// <summary>
        /// Holds a set of bits, per the summary below. Values add up, so flags 5 means 1 (edit
        /// order information) plus 4 (add users without approval). A single bit can be tested with
        /// a bitwise AND, for example (flags &amp; 8) != 0 for per order pricing.
        /// </summary>
        private long _flags;
        ///<summary>
        /// Flags associated with the ExternalClient 1:edit order information 2:edit shipping information 4:Add users without approval 8:Use per order pricing 16:confidential orders 32:configurable orders 64:Add external users to the same group on accounts that extclients have portal rights to 128:Upload documents without approval 256:Shows/Hides product catalog search box.
        ///</summary>
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Stored as a long, and this class gives its values no meaning.
        /// </summary>
        private long _billingtype;
        ///<summary>
        /// Field used to track billing status for the External Client.
        ///</summary>
        public long billingtype {
            get { return _billingtype; }
            set { setFieldIfDifferent(ref _billingtype, value, "billingtype"); }
        }

        #endregion

        #region Static Fields and Accessors

        private static string _tableName;
        ///<summary>
        /// The name of the table that this object represents.
        ///</summary>
        public static string TableName {
            // Caches typeof(externalclient).Name, which equals the "externalclient" table name
            // passed to TableDefinition. Renaming the class would change only this value.
            get {
                if (_tableName == null) {
                    _tableName = typeof (externalclient).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Column Initializing

        /// <summary>
        /// Binds the backing fields by ref, so whatever the mapper writes lands in them without
        /// going through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _externalclientnum, Columns.EXTERNALCLIENTNUM);
                objectMapper.MapColumn(ref _externalclientname, Columns.EXTERNALCLIENTNAME);
                objectMapper.MapColumn(ref _portalusergroupnum, Columns.PORTALUSERGROUPNUM);
                objectMapper.MapColumn(ref _superusergroupnum, Columns.SUPERUSERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _billingtype, Columns.BILLINGTYPE);
            });
        }

        #endregion

        #region Table Definition

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// A new object with externalclientnum 0 gets GenerateLegacyKey(dataSourceName,
        /// LegacyKeys.ExternalClientNum). Any nonzero key, such as 7, is left unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        	if (_externalclientnum == 0) {
        		externalclientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalClientNum);
        	}
        }
        
        /// <summary>
        /// Returns false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// The array length 6 matches the six columns filled. Only columnDef[0] is primary and
        /// carries a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDef = new ColumnDefinition[6]; 
            columnDef[0] = new ColumnDefinition("externalclientnum", DataType.Long);
            columnDef[0].Property = "_externalclientnum";
            columnDef[0].IsPrimary = true;
            columnDef[0].IsIdentity = false;
            columnDef[0].MaxNumKey = 845;
            columnDef[1] = new ColumnDefinition("externalclientname", DataType.Char, 50);
            columnDef[1].Property = "_externalclientname";
            columnDef[1].IsPrimary = false;
            columnDef[1].IsIdentity = false;
            columnDef[1].MaxNumKey = 0;
            columnDef[2] = new ColumnDefinition("portalusergroupnum", DataType.Long);
            columnDef[2].Property = "_portalusergroupnum";
            columnDef[2].IsPrimary = false;
            columnDef[2].IsIdentity = false;
            columnDef[2].MaxNumKey = 0;
            columnDef[3] = new ColumnDefinition("superusergroupnum", DataType.Long);
            columnDef[3].Property = "_superusergroupnum";
            columnDef[3].IsPrimary = false;
            columnDef[3].IsIdentity = false;
            columnDef[3].MaxNumKey = 0;
            columnDef[4] = new ColumnDefinition("flags", DataType.Long);
            columnDef[4].Property = "_flags";
            columnDef[4].IsPrimary = false;
            columnDef[4].IsIdentity = false;
            columnDef[4].MaxNumKey = 0;
            columnDef[5] = new ColumnDefinition("billingtype", DataType.Long);
            columnDef[5].Property = "_billingtype";
            columnDef[5].IsPrimary = false;
            columnDef[5].IsIdentity = false;
            columnDef[5].MaxNumKey = 0;

            // There is one index, externalclient1, which is unique and covers only the primary
            // key.
            IndexDefinition[] indexDef = new IndexDefinition[1];
            indexDef[0] = new IndexDefinition("externalclient1", new ColumnDefinition[] { columnDef[0]}, DbSpace.Index);
            indexDef[0].IsUnique = true;
            return new TableDefinition("externalclient", columnDef, indexDef, DbSpace.Table, typeof(externalclient), "dranerel");
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Fields keep their initializer values, so the key is 0 until set.
        /// </summary>
        public externalclient() {
        }

        #endregion
    }
}
#pragma warning restore 1591
