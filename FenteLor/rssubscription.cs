using System;
using System.Linq;

using Meldanix.Data;

namespace FenteLor
{
    #region Base Class
    /// <summary>
    /// A class which wraps the RSSubscription table in the database.
    /// <para />
    /// Fee Subscription (per account) for Recurring Service Clients
    /// <para />
    /// No remarks on this table
    /// </summary>
    #region Metadata
    /// <summary>
    /// FenteLor.rssubscription(sys:x = 'recurring service (rs) subscription table' , sys:t = 'rssubscription' , sys:js = 'rssubscription' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
    /// </summary>
    #endregion
    [Serializable]
    public sealed class rssubscription
        #region dataobj extends

        : Meldanix.Data.DataObject
        #endregion
    {
        #region Members

        #region feetypenum
        #region Metadata
        /// <summary>
        /// Part one of the two-column primary key; SetMaxnumKey generates nothing for this table,
        /// so the caller must set both key values before insert.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _feetypenum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Fee Type Reference
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY (Key 2 of 2)
        /// <para />
        /// FenteLor.rssubscription.feetypenum(sys:x = 'Fee Type Reference' , sys:t = 'feetypenum' , sys:ptr = 'common.LegacyKeys.feeTypeNum' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        feetypenum
        {
            // The getter reads the field directly, so reading never counts as a change.
            get { return _feetypenum; }
            // Writes go through setFieldIfDifferent with the column name rather than straight to
            // the field, so the base class sees the change. The name passed must match
            // ColumnNames.FEETYPENUM.
            set { setFieldIfDifferent<long>(ref _feetypenum, value, "feetypenum"); }
        }
        #endregion
        #endregion

        #region rsaccountnum
        #region Metadata
        /// <summary>
        /// Part two of the composite key. Along with feetypenum it identifies one subscription, so
        /// one account can hold one row per fee type.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _rsaccountnum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Accountnum for Recurring Svc account
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY (Key 1 of 2)
        /// <para />
        /// FenteLor.rssubscription.rsaccountnum(sys:x = 'Accountnum for Recurring Svc account' , sys:t = 'rsaccountnum' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        rsaccountnum
        {
            get { return _rsaccountnum; }
            // The string passed here must stay equal to ColumnNames.RSACCOUNTNUM.
            set { setFieldIfDifferent<long>(ref _rsaccountnum, value, "rsaccountnum"); }
        }
        #endregion
        #endregion

        #region datelastcharged
        #region Metadata
        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue, so an object that was
        /// never loaded or set holds the same value as other tables' default dates.
        /// </summary>
        private
        #region dataobj field
    
        System.DateTime  
        #endregion

        _datelastcharged = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Date last charged 
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rssubscription.datelastcharged(sys:x = 'Date last charged ' , sys:t = 'datelastcharged' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.DateTime  
            #region dataobj pout dbprop


        #endregion
        datelastcharged
        {
            get { return _datelastcharged; }
            // DateTime is a value type, so this compares values, not references.
            set { setFieldIfDifferent<System.DateTime>(ref _datelastcharged, value, "datelastcharged"); }
        }
        #endregion
        #endregion
        #endregion

        #region Table Definition

        #region Metadata
        /// <summary>
        /// Static fields are not part of an instance's serialized state. The table definition is
        /// rebuilt per process by initTableDef.
        /// </summary>
        [NonSerialized]
        #endregion
        private static TableDefinition _tableDef = initTableDef();

        #region Metadata
        /// <summary>
        /// Returns the schema metadata for this DataObject.
        /// <para />
        /// <para /><para />
        /// FenteLor.rssubscription(sys:x = 'recurring service (rs) subscription table' , sys:t = 'rssubscription' , sys:js = 'rssubscription' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion

        protected internal override TableDefinition GetTableDefinition() {
            // Every instance returns the same shared definition, so nothing may change it after
            // the type is initialized.
            return _tableDef;
        }
        #endregion

        #region Table/Class Name
        /// <summary>
        /// Filled on first read from the class name, which is why the class name has to match the
        /// table name.
        /// </summary>
        private static string _tableName = null;

        #region Metadata
        /// <summary>
        /// Name of the table represented by this object: rssubscription
        /// </summary>
        #endregion
        public static string TableName {
            get
            {
                // If two threads race here, both store the same string, so no lock is needed.
                if (_tableName == null) _tableName = typeof(rssubscription).Name;
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Used internally to initialize the various properties of this DataObject.
        /// Should not be called directly.
        /// </summary>
        #endregion

        #endregion
        #region dataobj proto

        protected override
            #region dataobj proto impl-proto
    
                    void  
            #endregion

        InitializeColumns(DatabaseColumnBuilder
            #region dataobj proto impl-args
    
                    builder  
            #endregion

            )
        {
            // This only registers the map action. The lambda runs later, when the mapper loads or
            // saves this object.
            builder
                #region dataobj build impl
    
                .SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    // Each field is passed by ref so the mapper can both read it and fill it.
                    // Every column in initTableDef needs a matching line here.
                    objectMapper.MapColumn(ref _feetypenum, Columns.FEETYPENUM);
                    objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
                    objectMapper.MapColumn(ref _datelastcharged, Columns.DATELASTCHARGED);
                })
        
                #endregion

                ;
        }
        #endregion
        #endregion

        #region SetMaxnumKey
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Support method for SetMaxnumKey.
        /// Generates any maxnum keys neccessary for insert this DataObject.
        /// <para />
        /// No remarks on this table
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName that this DataObject uses. This must be set so the maxnumkey serializer gets the right number.</param>
        #endregion
        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        #region UseNonStandardKeyGeneration
        #region Metadata
        /// <summary>
        /// Whether this data object uses non-standard key generation.
        /// </summary>
        #endregion
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region initTableDef

        internal
        #region dataobj proto-internal-static
        static
        #endregion
 TableDefinition initTableDef()
        {
            #region dataobj tabledef-init
            // Array positions matter. The settings below and any index definitions refer to
            // columns by position, so reordering this list means renumbering every columns[n].
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("feetypenum", DataType.Integer), new ColumnDefinition("rsaccountnum", DataType.Integer), new ColumnDefinition("datelastcharged", DataType.DateTime) };
            // Property must name the backing field exactly, not the public property.
            columns[0].Property = "_feetypenum";
            // With both columns marked primary, the key is (feetypenum, rsaccountnum). Neither
            // column is an identity or a generated key.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // MaxNumKey 0 means no key generator is tied to this column, which agrees with the
            // empty SetMaxnumKey.
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_rsaccountnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_datelastcharged";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // The index list is empty, so this table gets no separate indexes from this definition
            // beyond what its primary key implies.
            TableDefinition def = new TableDefinition("rssubscription", columns, new IndexDefinition[] {  }, DbSpace.Default, typeof(FenteLor.rssubscription), "dranerel");
            #endregion

            // This runs once, from the static initializer of _tableDef, before any Columns member
            // is created.
            return def;
        }
        #endregion // initTableDef

        /// <summary>
        /// Collection of columns to use for the 'rssubscription' table.
        /// </summary>
        public static class Columns {
            ///<summary>
            ///IntegerColumn for the 'feeTypeNum' column.
            ///</summary>
            public static readonly IntegerColumn FEETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FEETYPENUM, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'rsAccountNum' column.
            ///</summary>
            public static readonly IntegerColumn RSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSACCOUNTNUM, _tableDef);
            ///<summary>
            ///DateTimeColumn for the 'DateLastCharged' column.
            ///</summary>
            public static readonly DateTimeColumn DATELASTCHARGED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATELASTCHARGED, _tableDef);
            ///<summary>
            ///AllColumns for the 'rssubscription' table.  C# only!
            ///</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                FenteLor.rssubscription.Columns.FEETYPENUM,
                FenteLor.rssubscription.Columns.RSACCOUNTNUM,
                FenteLor.rssubscription.Columns.DATELASTCHARGED
            });
        }

        /// <summary>
        /// Collection of column names to use for the 'rssubscription' table.
        /// </summary>
        public static class ColumnNames {
            ///<summary>
            ///Column name for the 'feeTypeNum' column.
            ///</summary>
            public const string FEETYPENUM = "feetypenum";
            ///<summary>
            ///Column name for the 'rsAccountNum' column.
            ///</summary>
            public const string RSACCOUNTNUM = "rsaccountnum";
            ///<summary>
            ///Column name for the 'DateLastCharged' column.
            ///</summary>
            public const string DATELASTCHARGED = "datelastcharged";
        }
    }
    #endregion
}

namespace FenteLor
{
    #region Base Class
    /// <summary>
    /// A class which wraps the RSUnplatLandIndex table in the database.
    /// <para />
    /// The Unplatted Land Index table that tells us which Land and Section Location an unplatted parcel falls in.
    /// <para />
    /// No remarks on this table
    /// </summary>
    #region Metadata
    /// <summary>
    /// FenteLor.rsunplatlandindex(sys:x = 'Unplatted Land Index table' , sys:t = 'rsunplatlandindex' , sys:js = 'rsunplatlandindex' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
    /// </summary>
    #endregion
    [Serializable]
    public sealed class rsunplatlandindex
        #region dataobj extends

        : Meldanix.Data.DataObject
        #endregion
    {
        #region Members

        #region uplnum
        #region Metadata
        /// <summary>
        /// Single primary key. When it is left at 0, SetMaxnumKey fills it from the legacy key
        /// generator before insert.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _uplnum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Unique Primary key for rsUnplatLandIndex table
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.uplnum(sys:x = 'Unique Primary key for rsUnplatLandIndex table' , sys:t = 'uplnum' , sys:ptr = 'common.LegacyKeys.UplNum' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        uplnum
        {
            get { return _uplnum; }
            // Assigning a nonzero value before insert stops SetMaxnumKey from generating a key.
            set { setFieldIfDifferent<long>(ref _uplnum, value, "uplnum"); }
        }
        #endregion
        #endregion

        #region landsection
        #region Metadata
        /// <summary>
        /// Starts as the shared default string instead of null. Stored values are limited to 25
        /// characters by initTableDef.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _landsection = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Land Section Number
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.landsection(sys:x = 'Land Section Number' , sys:t = 'landsection' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        landsection
        {
            get { return _landsection; }
            set { setFieldIfDifferent<System.String>(ref _landsection, value, "landsection"); }
        }
        #endregion
        #endregion

        #region landtownship
        #region Metadata
        /// <summary>
        /// Limited to 25 characters by initTableDef.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _landtownship = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Land Township Number
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.landtownship(sys:x = 'Land Township Number' , sys:t = 'landtownship' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        landtownship
        {
            get { return _landtownship; }
            set { setFieldIfDifferent<System.String>(ref _landtownship, value, "landtownship"); }
        }
        #endregion
        #endregion

        #region landrange
        #region Metadata
        /// <summary>
        /// Limited to 25 characters by initTableDef.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _landrange = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Land Range Number
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.landrange(sys:x = 'Land Range Number' , sys:t = 'landrange' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        landrange
        {
            get { return _landrange; }
            set { setFieldIfDifferent<System.String>(ref _landrange, value, "landrange"); }
        }
        #endregion
        #endregion

        #region landsectloc
        #region Metadata
        /// <summary>
        /// Limited to 5 characters, far shorter than the other land columns.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _landsectloc = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Land Section Location
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.landsectloc(sys:x = 'Land Section Location' , sys:t = 'landsectloc' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        landsectloc
        {
            get { return _landsectloc; }
            set { setFieldIfDifferent<System.String>(ref _landsectloc, value, "landsectloc"); }
        }
        #endregion
        #endregion

        #region pldnum
        #region Metadata
        /// <summary>
        /// Leading column of index rsunplatlandindex2, so lookups that filter on pldnum first can
        /// use that index.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _pldnum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Plat Unique Primary key (in rsPlatLandUp and rsPlatLandUid tables)
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.pldnum(sys:x = 'Plat Unique Primary key (in rsPlatLandUp and rsPlatLandUid tables)' , sys:t = 'pldnum' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        pldnum
        {
            get { return _pldnum; }
            set { setFieldIfDifferent<long>(ref _pldnum, value, "pldnum"); }
        }
        #endregion
        #endregion

        #region seqnum
        #region Metadata
        /// <summary>
        /// Plain integer with no key generation. The caller supplies the value.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _seqnum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Rep Sequence Number (rsRepUpLand table PK) 11/99 - renamed from 'RepNum' to 'SeqNum' to match rs.Land object properties 
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsunplatlandindex.seqnum(sys:x = 'Rep Sequence Number (rsRepUpLand table PK)\n\n11/99 - renamed from 'RepNum' to 'SeqNum' to match rs.Land object properties ' , sys:t = 'seqnum' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
        }
        #endregion
        #endregion
        #endregion

        #region Table Definition

        #region Metadata
        [NonSerialized]
        #endregion
        private static TableDefinition _tableDef = initTableDef();

        #region Metadata
        /// <summary>
        /// Returns the schema metadata for this DataObject.
        /// <para />
        /// <para /><para />
        /// FenteLor.rsunplatlandindex(sys:x = 'Unplatted Land Index table' , sys:t = 'rsunplatlandindex' , sys:js = 'rsunplatlandindex' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion

        protected internal override TableDefinition GetTableDefinition() {
            // Shared, static definition. Instances must not modify it.
            return _tableDef;
        }
        #endregion

        #region Table/Class Name
        private static string _tableName = null;

        #region Metadata
        /// <summary>
        /// Name of the table represented by this object: rsunplatlandindex
        /// </summary>
        #endregion
        public static string TableName {
            get
            {
                // Gives "rsunplatlandindex". Renaming the class changes the table name this
                // returns.
                if (_tableName == null) _tableName = typeof(rsunplatlandindex).Name;
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Used internally to initialize the various properties of this DataObject.
        /// Should not be called directly.
        /// </summary>
        #endregion

        #endregion
        #region dataobj proto

        protected override
            #region dataobj proto impl-proto
    
                    void  
            #endregion

        InitializeColumns(DatabaseColumnBuilder
            #region dataobj proto impl-args
    
                    builder  
            #endregion

            )
        {
            // Seven map lines below correspond one-to-one with the seven column definitions.
            builder
                #region dataobj build impl
    
                .SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    // Mapping order follows the column array order in initTableDef. Keep the two
                    // lists aligned when adding a column.
                    objectMapper.MapColumn(ref _uplnum, Columns.UPLNUM);
                    objectMapper.MapColumn(ref _landsection, Columns.LANDSECTION);
                    objectMapper.MapColumn(ref _landtownship, Columns.LANDTOWNSHIP);
                    objectMapper.MapColumn(ref _landrange, Columns.LANDRANGE);
                    objectMapper.MapColumn(ref _landsectloc, Columns.LANDSECTLOC);
                    objectMapper.MapColumn(ref _pldnum, Columns.PLDNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                })
        
                #endregion

                ;
        }
        #endregion
        #endregion

        #region SetMaxnumKey
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Support method for SetMaxnumKey.
        /// Generates any maxnum keys neccessary for insert this DataObject.
        /// <para />
        /// No remarks on this table
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName that this DataObject uses. This must be set so the maxnumkey serializer gets the right number.</param>
        #endregion
        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means "not yet assigned". Only then is a key drawn, so calling this again on an
            // object that already has a key leaves the key unchanged.
            if (uplnum == 0)
            {
            #region dataobj maxnum-line

                // The data source name selects which key sequence is used. Passing the wrong one
                // can give a key from another database's sequence.
                long value = KeyGenerator.GenerateLegacyKey(
            #region dataobj maxnum-dsn
    dataSourceName
            #endregion
                , LegacyKeys.UplNum);
            #endregion

                // Set through the property, so the new key is recorded as a change like any other
                // assignment.
                uplnum = value;
            }
        }
        #endregion

        #region UseNonStandardKeyGeneration
        #region Metadata
        /// <summary>
        /// Whether this data object uses non-standard key generation.
        /// </summary>
        #endregion
        public override bool UseNonStandardKeyGeneration
        {
            // False means the base class uses its standard key path, which includes SetMaxnumKey
            // above.
            get { return false; }
        }
        #endregion

        #region initTableDef

        internal
        #region dataobj proto-internal-static
        static
        #endregion
 TableDefinition initTableDef()
        {
            #region dataobj tabledef-init
            // Lengths are fixed here: 25 for section, township and range, and 5 for the section
            // location. Index definitions below refer to these positions.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("uplnum", DataType.Integer), new ColumnDefinition("landsection", DataType.Char, 25), new ColumnDefinition("landtownship", DataType.Char, 25), new ColumnDefinition("landrange", DataType.Char, 25), new ColumnDefinition("landsectloc", DataType.Char, 5), new ColumnDefinition("pldnum", DataType.Integer), new ColumnDefinition("seqnum", DataType.Integer) };
            columns[0].Property = "_uplnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A nonzero MaxNumKey marks uplnum as the generated-key column. Every other column
            // keeps 0.
            columns[0].MaxNumKey = 414;
            columns[1].Property = "_landsection";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_landtownship";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_landrange";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_landsectloc";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5].Property = "_pldnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6].Property = "_seqnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            // rsunplatlandindex1 is unique on uplnum. rsunplatlandindex2 is not unique and runs
            // pldnum, section, township, range in that order. Its columns come from positions 5,
            // 1, 2 and 3, so they break if the column array is reordered.
            TableDefinition def = new TableDefinition("rsunplatlandindex", columns, new IndexDefinition[] { new IndexDefinition("rsunplatlandindex1", new ColumnDefinition[] { columns[0] }, DbSpace.Default)
            {IsUnique = true}, new IndexDefinition("rsunplatlandindex2", new ColumnDefinition[] { columns[5], columns[1], columns[2], columns[3] }, DbSpace.Default) }, DbSpace.Default, typeof(FenteLor.rsunplatlandindex), "dranerel");
            #endregion

            return def;
        }
        #endregion // initTableDef

        /// <summary>
        /// Collection of columns to use for the 'rsunplatlandindex' table.
        /// </summary>
        public static class Columns {
            ///<summary>
            ///IntegerColumn for the 'uplNum' column.
            ///</summary>
            public static readonly IntegerColumn UPLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UPLNUM, _tableDef);
            ///<summary>
            ///CharColumn for the 'landSection' column.
            ///</summary>
            public static readonly CharColumn LANDSECTION = DatabaseColumn.Create<CharColumn>(ColumnNames.LANDSECTION, _tableDef);
            ///<summary>
            ///CharColumn for the 'landTownship' column.
            ///</summary>
            public static readonly CharColumn LANDTOWNSHIP = DatabaseColumn.Create<CharColumn>(ColumnNames.LANDTOWNSHIP, _tableDef);
            ///<summary>
            ///CharColumn for the 'landRange' column.
            ///</summary>
            public static readonly CharColumn LANDRANGE = DatabaseColumn.Create<CharColumn>(ColumnNames.LANDRANGE, _tableDef);
            ///<summary>
            ///CharColumn for the 'landSectLoc' column.
            ///</summary>
            public static readonly CharColumn LANDSECTLOC = DatabaseColumn.Create<CharColumn>(ColumnNames.LANDSECTLOC, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'pldNum' column.
            ///</summary>
            public static readonly IntegerColumn PLDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PLDNUM, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'seqNum' column.
            ///</summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            ///<summary>
            ///AllColumns for the 'rsunplatlandindex' table.  C# only!
            ///</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                FenteLor.rsunplatlandindex.Columns.UPLNUM,
                FenteLor.rsunplatlandindex.Columns.LANDSECTION,
                FenteLor.rsunplatlandindex.Columns.LANDTOWNSHIP,
                FenteLor.rsunplatlandindex.Columns.LANDRANGE,
                FenteLor.rsunplatlandindex.Columns.LANDSECTLOC,
                FenteLor.rsunplatlandindex.Columns.PLDNUM,
                FenteLor.rsunplatlandindex.Columns.SEQNUM
            });
        }

        /// <summary>
        /// Collection of column names to use for the 'rsunplatlandindex' table.
        /// </summary>
        public static class ColumnNames {
            ///<summary>
            ///Column name for the 'uplNum' column.
            ///</summary>
            public const string UPLNUM = "uplnum";
            ///<summary>
            ///Column name for the 'landSection' column.
            ///</summary>
            public const string LANDSECTION = "landsection";
            ///<summary>
            ///Column name for the 'landTownship' column.
            ///</summary>
            public const string LANDTOWNSHIP = "landtownship";
            ///<summary>
            ///Column name for the 'landRange' column.
            ///</summary>
            public const string LANDRANGE = "landrange";
            ///<summary>
            ///Column name for the 'landSectLoc' column.
            ///</summary>
            public const string LANDSECTLOC = "landsectloc";
            ///<summary>
            ///Column name for the 'pldNum' column.
            ///</summary>
            public const string PLDNUM = "pldnum";
            ///<summary>
            ///Column name for the 'seqNum' column.
            ///</summary>
            public const string SEQNUM = "seqnum";
        }
    }
    #endregion
}

namespace FenteLor
{
    #region Base Class
    /// <summary>
    /// A class which wraps the RSUser table in the database.
    /// <para />
    /// RS Client User table
    /// <para />
    /// No remarks on this table
    /// </summary>
    #region Metadata
    /// <summary>
    /// FenteLor.rsuser(sys:x = 'RS Client User table' , sys:t = 'rsuser' , sys:js = 'rsuser' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
    /// </summary>
    #endregion
    [Serializable]
    public sealed class rsuser
        #region dataobj extends

        : Meldanix.Data.DataObject
        #endregion
    {
        #region Members

        #region usernum
        #region Metadata
        /// <summary>
        /// Sole primary key. It has no generator, so the caller must always supply it.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _usernum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// User/Contact.ID number
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY (Key)
        /// <para />
        /// FenteLor.rsuser.usernum(sys:x = 'User/Contact.ID number' , sys:t = 'usernum' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        #endregion
        #endregion

        #region rsaccesstype
        #region Metadata
        /// <summary>
        /// Holds access bits in one integer, so several kinds of access can be set at once. The bit
        /// meanings are not defined in this class.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _rsaccesstype;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Bits indicate type of access to Xsim
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.rsuser.rsaccesstype(sys:x = 'Bits indicate type of access to Xsim' , sys:t = 'rsaccesstype' , sys:ptr = '' , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        rsaccesstype
        {
            get { return _rsaccesstype; }
            // The whole bit mask is replaced in one step. To change one bit, read, modify and
            // write it back.
            set { setFieldIfDifferent<long>(ref _rsaccesstype, value, "rsaccesstype"); }
        }
        #endregion
        #endregion
        #endregion

        #region Table Definition

        #region Metadata
        [NonSerialized]
        #endregion
        private static TableDefinition _tableDef = initTableDef();

        #region Metadata
        /// <summary>
        /// Returns the schema metadata for this DataObject.
        /// <para />
        /// <para /><para />
        /// FenteLor.rsuser(sys:x = 'RS Client User table' , sys:t = 'rsuser' , sys:js = 'rsuser' , sys:dvt = 6 , sys:ds = 1 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #endregion

        #region Table/Class Name
        private static string _tableName = null;

        #region Metadata
        /// <summary>
        /// Name of the table represented by this object: rsuser
        /// </summary>
        #endregion
        public static string TableName {
            get
            {
                if (_tableName == null) _tableName = typeof(rsuser).Name;
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Used internally to initialize the various properties of this DataObject.
        /// Should not be called directly.
        /// </summary>
        #endregion

        #endregion
        #region dataobj proto

        protected override
            #region dataobj proto impl-proto
    
                    void  
            #endregion

        InitializeColumns(DatabaseColumnBuilder
            #region dataobj proto impl-args
    
                    builder  
            #endregion

            )
        {
            // Two map lines below correspond to the two columns in initTableDef.
            builder
                #region dataobj build impl
    
                .SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _rsaccesstype, Columns.RSACCESSTYPE);
                })
        
                #endregion

                ;
        }
        #endregion
        #endregion

        #region SetMaxnumKey
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Support method for SetMaxnumKey.
        /// Generates any maxnum keys neccessary for insert this DataObject.
        /// <para />
        /// No remarks on this table
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName that this DataObject uses. This must be set so the maxnumkey serializer gets the right number.</param>
        #endregion
        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        #region UseNonStandardKeyGeneration
        #region Metadata
        /// <summary>
        /// Whether this data object uses non-standard key generation.
        /// </summary>
        #endregion
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region initTableDef

        internal
        #region dataobj proto-internal-static
        static
        #endregion
 TableDefinition initTableDef()
        {
            #region dataobj tabledef-init
            // Both columns are integers. The array order is the one referenced by rsuser1.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usernum", DataType.Integer), new ColumnDefinition("rsaccesstype", DataType.Integer) };
            columns[0].Property = "_usernum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // MaxNumKey 0 agrees with the empty SetMaxnumKey. No key is generated for usernum.
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_rsaccesstype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // rsuser1 covers usernum only and is not flagged unique here, although usernum is
            // marked as the primary key.
            TableDefinition def = new TableDefinition("rsuser", columns, new IndexDefinition[] { new IndexDefinition("rsuser1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) }, DbSpace.Default, typeof(FenteLor.rsuser), "dranerel");
            #endregion

            return def;
        }
        #endregion // initTableDef

        /// <summary>
        /// Collection of columns to use for the 'rsuser' table.
        /// </summary>
        public static class Columns {
            ///<summary>
            ///IntegerColumn for the 'userNum' column.
            ///</summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'RSAccessType' column.
            ///</summary>
            public static readonly IntegerColumn RSACCESSTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSACCESSTYPE, _tableDef);
            ///<summary>
            ///AllColumns for the 'rsuser' table.  C# only!
            ///</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                FenteLor.rsuser.Columns.USERNUM,
                FenteLor.rsuser.Columns.RSACCESSTYPE
            });
        }

        /// <summary>
        /// Collection of column names to use for the 'rsuser' table.
        /// </summary>
        public static class ColumnNames {
            ///<summary>
            ///Column name for the 'userNum' column.
            ///</summary>
            public const string USERNUM = "usernum";
            ///<summary>
            ///Column name for the 'RSAccessType' column.
            ///</summary>
            public const string RSACCESSTYPE = "rsaccesstype";
        }
    }
    #endregion
}

namespace FenteLor
{
    #region Base Class
    /// <summary>
    /// A class which wraps the CVSFavorites table in the database.
    /// <para />
    /// Custom ViewStar Screens - table used to save user's Favorites.
    /// <para />
    /// No remarks on this table
    /// </summary>
    #region Metadata
    /// <summary>
    /// FenteLor.cvsfavorites(sys:x = 'Custom ViewStar Screens - table used to save user\'s Favorites' , sys:t = 'cvsfavorites' , sys:js = 'cvsfavorites' , sys:dvt = 6 , sys:ds = 8 , sys:usd = false , sys:ntk = false)
    /// </summary>
    #endregion
    [Serializable]
    public sealed class cvsfavorites
        #region dataobj extends

        : Meldanix.Data.DataObject
        #endregion
    {
        #region Members

        #region cvsfavoritenum
        #region Metadata
        /// <summary>
        /// Generated key. It stays 0 until SetMaxnumKey assigns it, or until the caller assigns it.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _cvsfavoritenum;
        #endregion
        #region dataobj field comment
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY (Key)
        /// <para />
        /// FenteLor.cvsfavorites.cvsfavoritenum(sys:t = 'cvsfavoritenum' , sys:ptr = 'common.LegacyKeys.cvsFavoriteNum' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        cvsfavoritenum
        {
            get { return _cvsfavoritenum; }
            set { setFieldIfDifferent<long>(ref _cvsfavoritenum, value, "cvsfavoritenum"); }
        }
        #endregion
        #endregion

        #region cvsgroupname
        #region Metadata
        /// <summary>
        /// Limited to 80 characters by initTableDef. Defaults to the shared default string, not
        /// null.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _cvsgroupname = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Name of Custom ViewStar screens group
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsfavorites.cvsgroupname(sys:x = 'Name of Custom ViewStar screens group' , sys:t = 'cvsgroupname' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        cvsgroupname
        {
            get { return _cvsgroupname; }
            set { setFieldIfDifferent<System.String>(ref _cvsgroupname, value, "cvsgroupname"); }
        }
        #endregion
        #endregion

        #region cvstitle
        #region Metadata
        /// <summary>
        /// Limited to 80 characters.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _cvstitle = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsfavorites.cvstitle(sys:t = 'cvstitle' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        cvstitle
        {
            get { return _cvstitle; }
            set { setFieldIfDifferent<System.String>(ref _cvstitle, value, "cvstitle"); }
        }
        #endregion
        #endregion

        #region cvsmoniker
        #region Metadata
        /// <summary>
        /// Limited to 80 characters.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _cvsmoniker = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Conducter aggregate moniker of Custom ViewStar Screens definition (folder/form name)
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsfavorites.cvsmoniker(sys:x = 'Conducter aggregate moniker of Custom ViewStar Screens definition (folder/form name)' , sys:t = 'cvsmoniker' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        cvsmoniker
        {
            get { return _cvsmoniker; }
            set { setFieldIfDifferent<System.String>(ref _cvsmoniker, value, "cvsmoniker"); }
        }
        #endregion
        #endregion

        #region usernum
        #region Metadata
        /// <summary>
        /// Indexed by cvsfavorites2, which is not unique, so one user can own many favorites.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _usernum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Who owns this favorite
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsfavorites.usernum(sys:x = 'Who owns this favorite' , sys:t = 'usernum' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        #endregion
        #endregion
        #endregion

        #region Table Definition

        #region Metadata
        /// <summary>
        /// Static, so it is not part of serialized instance data.
        /// </summary>
        [NonSerialized]
        #endregion
        private static TableDefinition _tableDef = initTableDef();

        #region Metadata
        /// <summary>
        /// Returns the schema metadata for this DataObject.
        /// <para />
        /// <para /><para />
        /// FenteLor.cvsfavorites(sys:x = 'Custom ViewStar Screens - table used to save user\'s Favorites' , sys:t = 'cvsfavorites' , sys:js = 'cvsfavorites' , sys:dvt = 6 , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion

        protected internal override TableDefinition GetTableDefinition() {
            // Shared definition. It places the table and its indexes in DbSpace.Sln, not in the
            // default space.
            return _tableDef;
        }
        #endregion

        #region Table/Class Name
        private static string _tableName = null;

        #region Metadata
        /// <summary>
        /// Name of the table represented by this object: cvsfavorites
        /// </summary>
        #endregion
        public static string TableName {
            get
            {
                if (_tableName == null) _tableName = typeof(cvsfavorites).Name;
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Used internally to initialize the various properties of this DataObject.
        /// Should not be called directly.
        /// </summary>
        #endregion

        #endregion
        #region dataobj proto

        protected override
            #region dataobj proto impl-proto
    
                    void  
            #endregion

        InitializeColumns(DatabaseColumnBuilder
            #region dataobj proto impl-args
    
                    builder  
            #endregion

            )
        {
            // Five map lines below correspond to the five column definitions.
            builder
                #region dataobj build impl
    
                .SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _cvsfavoritenum, Columns.CVSFAVORITENUM);
                    objectMapper.MapColumn(ref _cvsgroupname, Columns.CVSGROUPNAME);
                    objectMapper.MapColumn(ref _cvstitle, Columns.CVSTITLE);
                    objectMapper.MapColumn(ref _cvsmoniker, Columns.CVSMONIKER);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                })
        
                #endregion

                ;
        }
        #endregion
        #endregion

        #region SetMaxnumKey
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Support method for SetMaxnumKey.
        /// Generates any maxnum keys neccessary for insert this DataObject.
        /// <para />
        /// No remarks on this table
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName that this DataObject uses. This must be set so the maxnumkey serializer gets the right number.</param>
        #endregion
        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means unassigned. A key is generated only for new objects whose key is still
            // unset.
            if (cvsfavoritenum == 0)
            {
            #region dataobj maxnum-line

                // Keys come from the CVSFavoriteNum legacy sequence in the named data source.
                long value = KeyGenerator.GenerateLegacyKey(
            #region dataobj maxnum-dsn
    dataSourceName
            #endregion
                , LegacyKeys.CVSFavoriteNum);
            #endregion

                // Assigned through the property so the change is tracked.
                cvsfavoritenum = value;
            }
        }
        #endregion

        #region UseNonStandardKeyGeneration
        #region Metadata
        /// <summary>
        /// Whether this data object uses non-standard key generation.
        /// </summary>
        #endregion
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region initTableDef

        internal
        #region dataobj proto-internal-static
        static
        #endregion
 TableDefinition initTableDef()
        {
            #region dataobj tabledef-init
            // All three text columns hold up to 80 characters. usernum sits at position 4, which
            // cvsfavorites2 refers to.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("cvsfavoritenum", DataType.Integer), new ColumnDefinition("cvsgroupname", DataType.Char, 80), new ColumnDefinition("cvstitle", DataType.Char, 80), new ColumnDefinition("cvsmoniker", DataType.Char, 80), new ColumnDefinition("usernum", DataType.Integer) };
            columns[0].Property = "_cvsfavoritenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A nonzero MaxNumKey ties cvsfavoritenum to key generation. The other columns stay at
            // 0.
            columns[0].MaxNumKey = 485;
            columns[1].Property = "_cvsgroupname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_cvstitle";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_cvsmoniker";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_usernum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // Both indexes and the table use DbSpace.Sln. cvsfavorites1 is unique on the key and
            // cvsfavorites2 is not unique on usernum.
            TableDefinition def = new TableDefinition("cvsfavorites", columns, new IndexDefinition[] { new IndexDefinition("cvsfavorites1", new ColumnDefinition[] { columns[0] }, DbSpace.Sln)
            {IsUnique = true}, new IndexDefinition("cvsfavorites2", new ColumnDefinition[] { columns[4] }, DbSpace.Sln) }, DbSpace.Sln, typeof(FenteLor.cvsfavorites), "dranerel");
            #endregion

            return def;
        }
        #endregion // initTableDef

        /// <summary>
        /// Collection of columns to use for the 'cvsfavorites' table.
        /// </summary>
        public static class Columns {
            ///<summary>
            ///IntegerColumn for the 'cvsfavoriteNum' column.
            ///</summary>
            public static readonly IntegerColumn CVSFAVORITENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CVSFAVORITENUM, _tableDef);
            ///<summary>
            ///CharColumn for the 'cvsGroupName' column.
            ///</summary>
            public static readonly CharColumn CVSGROUPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CVSGROUPNAME, _tableDef);
            ///<summary>
            ///CharColumn for the 'cvsTitle' column.
            ///</summary>
            public static readonly CharColumn CVSTITLE = DatabaseColumn.Create<CharColumn>(ColumnNames.CVSTITLE, _tableDef);
            ///<summary>
            ///CharColumn for the 'cvsMoniker' column.
            ///</summary>
            public static readonly CharColumn CVSMONIKER = DatabaseColumn.Create<CharColumn>(ColumnNames.CVSMONIKER, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'userNum' column.
            ///</summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            ///<summary>
            ///AllColumns for the 'cvsfavorites' table.  C# only!
            ///</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                FenteLor.cvsfavorites.Columns.CVSFAVORITENUM,
                FenteLor.cvsfavorites.Columns.CVSGROUPNAME,
                FenteLor.cvsfavorites.Columns.CVSTITLE,
                FenteLor.cvsfavorites.Columns.CVSMONIKER,
                FenteLor.cvsfavorites.Columns.USERNUM
            });
        }

        /// <summary>
        /// Collection of column names to use for the 'cvsfavorites' table.
        /// </summary>
        public static class ColumnNames {
            ///<summary>
            ///Column name for the 'cvsfavoriteNum' column.
            ///</summary>
            public const string CVSFAVORITENUM = "cvsfavoritenum";
            ///<summary>
            ///Column name for the 'cvsGroupName' column.
            ///</summary>
            public const string CVSGROUPNAME = "cvsgroupname";
            ///<summary>
            ///Column name for the 'cvsTitle' column.
            ///</summary>
            public const string CVSTITLE = "cvstitle";
            ///<summary>
            ///Column name for the 'cvsMoniker' column.
            ///</summary>
            public const string CVSMONIKER = "cvsmoniker";
            ///<summary>
            ///Column name for the 'userNum' column.
            ///</summary>
            public const string USERNUM = "usernum";
        }
    }
    #endregion
}

namespace FenteLor
{
    #region Base Class
    /// <summary>
    /// A class which wraps the CVSUserOptions table in the database.
    /// <para />
    /// Stores CVS options for users.
    /// <para />
    /// DO NOT ADD ROWS TO THIS TABLE!
    /// </summary>
    #region Metadata
    /// <summary>
    /// FenteLor.cvsuseroptions(sys:x = 'Stores CVS options for users.' , sys:t = 'cvsuseroptions' , sys:js = 'cvsuseroptions' , sys:dvt = 6 , sys:ds = 8 , sys:usd = false , sys:ntk = false)
    /// </summary>
    #endregion
    [Serializable]
    public sealed class cvsuseroptions
        #region dataobj extends

        : Meldanix.Data.DataObject
        #endregion
    {
        #region Members

        #region usernum
        #region Metadata
        /// <summary>
        /// No column in this table is marked primary, so nothing here makes a row unique. One
        /// usernum can have many option rows.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _usernum;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// User or Group Num?
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.usernum(sys:x = 'User or Group Num?' , sys:t = 'usernum' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        #endregion
        #endregion

        #region optionname
        #region Metadata
        /// <summary>
        /// Limited to 20 characters by initTableDef.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _optionname = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Name of the options (like " The prompt window or not").
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.optionname(sys:x = 'Name of the options (like " The prompt window or not"). ' , sys:t = 'optionname' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        optionname
        {
            get { return _optionname; }
            set { setFieldIfDifferent<System.String>(ref _optionname, value, "optionname"); }
        }
        #endregion
        #endregion

        #region datatype
        #region Metadata
        /// <summary>
        /// Selects which value column applies: 0 for intoption, 1 for charoption, 2 for dateoption,
        /// as the column text states. The other two value columns keep whatever they hold.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _datatype;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Type of data in option - int(0), char(1), or date(2).
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.datatype(sys:x = 'Type of data in option - int(0), char(1), or date(2).' , sys:t = 'datatype' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        datatype
        {
            get { return _datatype; }
            set { setFieldIfDifferent<long>(ref _datatype, value, "datatype"); }
        }
        #endregion
        #endregion

        #region intoption
        #region Metadata
        /// <summary>
        /// Used when datatype is 0.
        /// </summary>
        private
        #region dataobj field
    
            long  
        #endregion

        _intoption;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Integer value of option.
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.intoption(sys:x = 'Integer value of option.' , sys:t = 'intoption' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public long  
            #region dataobj pout dbprop


        #endregion
        intoption
        {
            get { return _intoption; }
            set { setFieldIfDifferent<long>(ref _intoption, value, "intoption"); }
        }
        #endregion
        #endregion

        #region dateoption
        #region Metadata
        /// <summary>
        /// Used when datatype is 2. Otherwise it keeps the shared default date.
        /// </summary>
        private
        #region dataobj field
    
        System.DateTime  
        #endregion

        _dateoption = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Date value of option.
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.dateoption(sys:x = 'Date value of option.' , sys:t = 'dateoption' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.DateTime  
            #region dataobj pout dbprop


        #endregion
        dateoption
        {
            get { return _dateoption; }
            set { setFieldIfDifferent<System.DateTime>(ref _dateoption, value, "dateoption"); }
        }
        #endregion
        #endregion

        #region charoption
        #region Metadata
        /// <summary>
        /// Used when datatype is 1. Limited to 200 characters by initTableDef.
        /// </summary>
        private
        #region dataobj field
    
        System.String  
        #endregion

        _charoption = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region dataobj field comment
        /// <summary>
        /// Character value of option.
        /// </summary>
        #endregion
        #region dataobj dcf-isi


        #endregion
        #region dataobj pout

        #region Metadata
        /// <summary>
        /// PROPERTY
        /// <para />
        /// FenteLor.cvsuseroptions.charoption(sys:x = 'Character value of option.' , sys:t = 'charoption' , sys:ptr = '' , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion
        
        public System.String  
            #region dataobj pout dbprop


        #endregion
        charoption
        {
            get { return _charoption; }
            set { setFieldIfDifferent<System.String>(ref _charoption, value, "charoption"); }
        }
        #endregion
        #endregion
        #endregion

        #region Table Definition

        #region Metadata
        [NonSerialized]
        #endregion
        private static TableDefinition _tableDef = initTableDef();

        #region Metadata
        /// <summary>
        /// Returns the schema metadata for this DataObject.
        /// <para />
        /// <para /><para />
        /// FenteLor.cvsuseroptions(sys:x = 'Stores CVS options for users.' , sys:t = 'cvsuseroptions' , sys:js = 'cvsuseroptions' , sys:dvt = 6 , sys:ds = 8 , sys:usd = false , sys:ntk = false)
        /// </summary>
        #endregion

        protected internal override TableDefinition GetTableDefinition() {
            // Shared definition, placed in DbSpace.Sln.
            return _tableDef;
        }
        #endregion

        #region Table/Class Name
        private static string _tableName = null;

        #region Metadata
        /// <summary>
        /// Name of the table represented by this object: cvsuseroptions
        /// </summary>
        #endregion
        public static string TableName {
            get
            {
                if (_tableName == null) _tableName = typeof(cvsuseroptions).Name;
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Used internally to initialize the various properties of this DataObject.
        /// Should not be called directly.
        /// </summary>
        #endregion

        #endregion
        #region dataobj proto

        protected override
            #region dataobj proto impl-proto
    
                    void  
            #endregion

        InitializeColumns(DatabaseColumnBuilder
            #region dataobj proto impl-args
    
                    builder  
            #endregion

            )
        {
            // Six map lines below correspond to the six column definitions.
            builder
                #region dataobj build impl
    
                .SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _optionname, Columns.OPTIONNAME);
                    objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
                    objectMapper.MapColumn(ref _intoption, Columns.INTOPTION);
                    objectMapper.MapColumn(ref _dateoption, Columns.DATEOPTION);
                    objectMapper.MapColumn(ref _charoption, Columns.CHAROPTION);
                })
        
                #endregion

                ;
        }
        #endregion
        #endregion

        #region SetMaxnumKey
        #region dataobj cmt

        #region Metadata
        /// <summary>
        /// Support method for SetMaxnumKey.
        /// Generates any maxnum keys neccessary for insert this DataObject.
        /// <para />
        /// DO NOT ADD ROWS TO THIS TABLE!
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName that this DataObject uses. This must be set so the maxnumkey serializer gets the right number.</param>
        #endregion
        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        #region UseNonStandardKeyGeneration
        #region Metadata
        /// <summary>
        /// Whether this data object uses non-standard key generation.
        /// </summary>
        #endregion
        public override bool UseNonStandardKeyGeneration
        {
            // False keeps the standard key path. Here that path generates nothing, because
            // SetMaxnumKey is empty.
            get { return false; }
        }
        #endregion

        #region initTableDef

        internal
        #region dataobj proto-internal-static
        static
        #endregion
 TableDefinition initTableDef()
        {
            #region dataobj tabledef-init
            // Text limits are 20 characters for optionname and 200 for charoption. usernum at
            // position 0 is the only indexed column.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usernum", DataType.Integer), new ColumnDefinition("optionname", DataType.Char, 20), new ColumnDefinition("datatype", DataType.Integer), new ColumnDefinition("intoption", DataType.Integer), new ColumnDefinition("dateoption", DataType.DateTime), new ColumnDefinition("charoption", DataType.Char, 200) };
            columns[0].Property = "_usernum";
            // No column in this table sets IsPrimary, so the definition has no primary key.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_optionname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_datatype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_intoption";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_dateoption";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5].Property = "_charoption";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            // cvsuseroptions1 on usernum is not unique, which allows several options per user.
            // Table and index are both in DbSpace.Sln.
            TableDefinition def = new TableDefinition("cvsuseroptions", columns, new IndexDefinition[] { new IndexDefinition("cvsuseroptions1", new ColumnDefinition[] { columns[0] }, DbSpace.Sln) }, DbSpace.Sln, typeof(FenteLor.cvsuseroptions), "dranerel");
            #endregion

            return def;
        }
        #endregion // initTableDef

        /// <summary>
        /// Collection of columns to use for the 'cvsuseroptions' table.
        /// </summary>
        public static class Columns {
            ///<summary>
            ///IntegerColumn for the 'userNum' column.
            ///</summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            ///<summary>
            ///CharColumn for the 'optionName' column.
            ///</summary>
            public static readonly CharColumn OPTIONNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.OPTIONNAME, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'dataType' column.
            ///</summary>
            public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATATYPE, _tableDef);
            ///<summary>
            ///IntegerColumn for the 'intOption' column.
            ///</summary>
            public static readonly IntegerColumn INTOPTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INTOPTION, _tableDef);
            ///<summary>
            ///DateTimeColumn for the 'dateOption' column.
            ///</summary>
            public static readonly DateTimeColumn DATEOPTION = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEOPTION, _tableDef);
            ///<summary>
            ///CharColumn for the 'charOption' column.
            ///</summary>
            public static readonly CharColumn CHAROPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.CHAROPTION, _tableDef);
            ///<summary>
            ///AllColumns for the 'cvsuseroptions' table.  C# only!
            ///</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                FenteLor.cvsuseroptions.Columns.USERNUM,
                FenteLor.cvsuseroptions.Columns.OPTIONNAME,
                FenteLor.cvsuseroptions.Columns.DATATYPE,
                FenteLor.cvsuseroptions.Columns.INTOPTION,
                FenteLor.cvsuseroptions.Columns.DATEOPTION,
                FenteLor.cvsuseroptions.Columns.CHAROPTION
            });
        }

        /// <summary>
        /// Collection of column names to use for the 'cvsuseroptions' table.
        /// </summary>
        public static class ColumnNames {
            ///<summary>
            ///Column name for the 'userNum' column.
            ///</summary>
            public const string USERNUM = "usernum";
            ///<summary>
            ///Column name for the 'optionName' column.
            ///</summary>
            public const string OPTIONNAME = "optionname";
            ///<summary>
            ///Column name for the 'dataType' column.
            ///</summary>
            public const string DATATYPE = "datatype";
            ///<summary>
            ///Column name for the 'intOption' column.
            ///</summary>
            public const string INTOPTION = "intoption";
            ///<summary>
            ///Column name for the 'dateOption' column.
            ///</summary>
            public const string DATEOPTION = "dateoption";
            ///<summary>
            ///Column name for the 'charOption' column.
            ///</summary>
            public const string CHAROPTION = "charoption";
        }
    }
    #endregion
}
