using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The cvswvnamedlayout metadata table stores unique 4096-byte blocks of data for WebSite Builder layouts. The cvswvnamedlayout metadata table, along with the cvswvnamedlayout cross reference table, store layout blocks. In order to conserve memory, WebSite Builder saves 4096-byte blocks of layout configuration data by reusing layout blocks. Multiple layouts that use these blocks reference the block&#39;s layout name. gd_fts_ignore modifiednum</summary>
    [System.Serializable()]
    public sealed class cvswvnamedlayout : DataObject
    {
        #region Column Definitions

        #region Column Native Field Declarations

        /// <summary>
        /// The primary key column for this table.docdbproperty LONG NOT NULL PRIMARY KEY,paneloption LONG PK.KEYnamelayoutid INT primary keyLEWN,specVersion,this key column is the primary reference for layout long object,odbc-managed yes,,fts nomarker
        /// </summary>
        private long _cvswvlayoutid;

        /// <summary>
        /// The layout name.docdbproperty vc(50),paneloption vc(50),nameobstorage LENS,nameLEWN,specVersion7.18.1.5,fts nomarker
        /// </summary>
        private string _layoutname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Foreign key to the obblob table, indicating where the blob object associated with this record can be found.docdbproperty LONG,nameLEWN,specVersion,foreign key objobject.num,fts nomarker
        /// </summary>
        private long _obblobnum;
        #endregion Column Native Field Declarations

        #region Properties

        /// <summary>
        /// The primary key column for this table.
        /// </summary>
        public long cvswvlayoutid
        {
            // The key is never assigned in this class. UseNonStandardKeyGeneration is true and
            // SetMaxnumKey is empty.
            get { return _cvswvlayoutid; }
            set { setFieldIfDifferent(ref _cvswvlayoutid, value, ColumnNames.CVSWVLAYOUTID); }
        }

        /// <summary>
        /// The layout name.
        /// </summary>
        public string layoutname
        {
            get { return _layoutname; }
            // Declared as Char 50. This name is the value other layouts use to refer to a block,
            // per the table comment.
            set { setFieldIfDifferent(ref _layoutname, value, ColumnNames.LAYOUTNAME); }
        }

        /// <summary>
        /// Foreign key to the obblob table, indicating where the blob object associated with this record can be found.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            // Holds a number of a row in another table. This class only stores it and never
            // resolves it.
            set { setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM); }
        }

        #endregion Properties
        #endregion Column Definitions

        #region Other Column Definition Members

        /// <summary>
        /// The name of the table as it appears in the database
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the structural definition of this table
        /// </summary>
        /// <returns>Meldanix.Data.TableDefinition</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // The returned definition is the static one shared across all cvswvnamedlayout
            // instances.
            return _tableDef;
        }

        /// <summary>
        /// Encapsulates the columns in the cvswvnamedlayout table.
        /// </summary>
        public static class Columns
        {
            /// <summary>The primary key column for this table.docdbproperty LONG NOT NULL PRIMARY KEY,paneloption LONG PK.KEYnamelayoutid INT primary keyLEWN,specVersion,this key column is the primary reference for layout long object,odbc-managed yes,,fts nomarker</summary>
            public readonly static IntegerColumn CVSWVLAYOUTID = DatabaseColumn.Create<IntegerColumn>("cvswvlayoutid", _tableDef);
            /// <summary>The layout name.docdbproperty vc(50),paneloption vc(50),nameobstorage LENS,nameLEWN,specVersion7.18.1.5,fts nomarker</summary>
            public readonly static CharColumn LAYOUTNAME = DatabaseColumn.Create<CharColumn>("layoutname", _tableDef);
            /// <summary>Foreign key to the obblob table, indicating where the blob object associated with this record can be found.docdbproperty LONG,nameLEWN,specVersion,foreign key objobject.num,fts nomarker</summary>
            public readonly static IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);

            /// <summary>
            /// All Columns of the cvswvnamedlayout table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CVSWVLAYOUTID, LAYOUTNAME, OBBLOBNUM });
        }

        /// <summary>
        /// These names must agree with the Columns entries and the initTableDef column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string CVSWVLAYOUTID = "cvswvlayoutid";
            public const string LAYOUTNAME = "layoutname";
            public const string OBBLOBNUM = "obblobnum";
        }

        #endregion Other Column Definition Members

        #region Methods

        /// <summary>
        /// Provides a Key/Value pair Map of the Member Variables as they relate
        /// to column names and the values associated with the columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Three fields are mapped in the order of Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _cvswvlayoutid, Columns.CVSWVLAYOUTID);
                objectMapper.MapColumn(ref _layoutname, Columns.LAYOUTNAME);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }

        /// <summary>
        /// This is empty because key generation for this table is declared non-standard below. The
        /// code here never fills cvswvlayoutid.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// True takes this table off the standard key path. This differs from zoneregexdata and
        /// zydbtable, which both return false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// The name of the table as it appears in the database.
        /// </summary>
        public static string TableName
        {
            get
            {
                // _tableName is declared before _tableDef, so it is still null when initTableDef
                // reads TableName during static initialization.
                if (_tableName == null)
                {
                    // cannot be initialized with other non-static members
                    _tableName = typeof(cvswvnamedlayout).Name;
                }

                // The table name is always the class name, "cvswvnamedlayout".
                return _tableName;
            }
        }

        #endregion Methods

        #region Native Comments
        /* Original Table Comment
        docdbproperty LONG NOT NULL PRIMARY KEY,paneloption LONG PK;docdbproperty vc(50),paneloption vc(50),nameobstorage LENS,nameLEWN,specVersion7.18.1.5,fts nomarker;docdbproperty LONG,nameLEWN,specVersion,foreign key objobject.num,fts nomarker
        The cvswvnamedlayout metadata table stores unique 4096-byte blocks of data for WebSite Builder layouts. The cvswvnamedlayout metadata table, along with the cvswvnamedlayout cross reference table, store layout blocks. In order to conserve memory, WebSite Builder saves 4096-byte blocks of layout configuration data by reusing layout blocks. Multiple layouts that use these blocks reference the block's layout name. gd_fts_ignore modifiednum
        nolex
        LENSuser
        LEWNuser
        LOCKdb
        TRNSuser;dba;dbsecurity
        VIEWuser
        */
        #endregion Native Comments

        #region Structural Table Definitions

        /// <summary>
        /// Contains the structure of this table and its columns for general access at runtime.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Used to initialize the shared TableDefinition object that contains the structural information for
        /// this legacy table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>
                columnDefs = new System.Collections.Generic.List<Meldanix.Data.ColumnDefinition>();
            System.Collections.Generic.List<Meldanix.Data.IndexDefinition>
                indices = new System.Collections.Generic.List<Meldanix.Data.IndexDefinition>();

            #region define columns
            // cvswvlayoutid
            var col = new Meldanix.Data.ColumnDefinition("cvswvlayoutid", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_cvswvlayoutid);
            col.IsPrimary = true;
            col.IsIdentity = false;
            // The primary key still has MaxNumKey 0, consistent with no standard key generation.
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // layoutname
            col = new Meldanix.Data.ColumnDefinition("layoutname", Meldanix.Data.DataType.Char, 50);
            col.Property = nameof(_layoutname);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);

            // obblobnum
            col = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.Integer);
            col.Property = nameof(_obblobnum);
            col.IsPrimary = false;
            col.IsIdentity = false;
            col.MaxNumKey = 0;
            columnDefs.Add(col);
            #endregion define columns

            #region define indices
            // This unique index on cvswvlayoutid, column position 0, backs the primary key.
            // layoutname has no index, so nothing here enforces unique names.
            var ind = new Meldanix.Data.IndexDefinition("cvswvnamedlayout1",
                new Meldanix.Data.ColumnDefinition[] { columnDefs[0] },
                Meldanix.Data.DbSpace.Data);
            ind.IsUnique = true;
            indices.Add(ind);           
            #endregion define indices

            // The table and its index are both in DbSpace.Data.
            return new Meldanix.Data.TableDefinition(TableName,
                columnDefs.ToArray(), indices.ToArray(),
                Meldanix.Data.DbSpace.Data,
                typeof(cvswvnamedlayout), "dranerel");
        }
        #endregion Structural Table Definitions
    }
}
