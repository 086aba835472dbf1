/*
 * Maps one row of the spsdocument table onto a serializable DataObject with eight fields, one per
 * column. A static TableDefinition, built once by initTableDef when the type is initialized,
 * describes the columns, the single index and the storage space. Every Columns entry is created
 * against that same definition. At runtime the base class reads the definition through
 * GetTableDefinition and binds the backing fields to the columns through the delegate registered
 * in InitializeColumns. SetMaxnumKey assigns a new spsdocnum when none has been set, and property
 * setters route changes through the base class instead of writing the fields directly.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable()]
    sealed public class spsdocument : DataObject
    {
        #region Columns
        /// <summary>
        /// Typed column handles for building queries, each created from its column name and the
        /// shared _tableDef. All bundles the eight handles in table order. Reading any of them
        /// first runs the outer type's static initializer, so _tableDef is already built when these
        /// handles are created.
        /// </summary>
        public static class Columns
        {	/// <summary>
            /// spsdocnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSDOCNUM = DatabaseColumn.Create<IntegerColumn>("spsdocnum", _tableDef);
            /// <summary>
            /// spsconfignum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("spsconfignum", _tableDef);
            /// <summary>
            /// spslistitemid (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSLISTITEMID = DatabaseColumn.Create<IntegerColumn>("spslistitemid", _tableDef);
            /// <summary>
            /// spsitemrev (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn SPSITEMREV = DatabaseColumn.Create<IntegerColumn>("spsitemrev", _tableDef);
            /// <summary>
            /// itemnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// filetypeext (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly CharColumn FILETYPEEXT = DatabaseColumn.Create<CharColumn>("filetypeext", _tableDef);
            /// <summary>
            /// flags (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// listitemuniqueid (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly CharColumn LISTITEMUNIQUEID = DatabaseColumn.Create<CharColumn>("listitemuniqueid", _tableDef);
            /// <summary>
            /// All
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public static readonly AllColumns All = DatabaseColumn.Create(SPSDOCNUM, SPSCONFIGNUM, SPSLISTITEMID, SPSITEMREV, ITEMNUM, FILETYPEEXT, FLAGS, LISTITEMUNIQUEID);
        }
        /// <summary>
        /// Compile-time constant names of the same eight columns. initTableDef uses these rather
        /// than Columns, so building the definition never touches the Columns fields. Those fields
        /// read _tableDef and would see it still null if they were reached during that build.
        /// </summary>
        public static class ColumnNames
        {	/// <summary>
            /// spsdocnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSDOCNUM = "spsdocnum";
            /// <summary>
            /// spsconfignum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSCONFIGNUM = "spsconfignum";
            /// <summary>
            /// spslistitemid (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSLISTITEMID = "spslistitemid";
            /// <summary>
            /// spsitemrev (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string SPSITEMREV = "spsitemrev";
            /// <summary>
            /// itemnum (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// filetypeext (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string FILETYPEEXT = "filetypeext";
            /// <summary>
            /// flags (integer)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string FLAGS = "flags";
            /// <summary>
            /// listitemuniqueid (character)
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707", Justification = "Auto-Generated Code")]
            public const string LISTITEMUNIQUEID = "listitemuniqueid";
        }
        #endregion //Columns

        #region GetTableDefinition

        /// <summary>
        /// Hands the base class the one shared static definition, so every instance reports the
        /// same columns and index.
        /// </summary>
        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Property Accessors

        /// <summary>
        /// Primary key, where 0 means no key has been assigned yet; that is the case SetMaxnumKey
        /// looks for. The setter passes the field by reference with its column name to
        /// setFieldIfDifferent in the base class.
        /// </summary>
        public long spsdocnum
        {
          get { return _spsdocnum; }
          set { base.setFieldIfDifferent(ref _spsdocnum, value, "spsdocnum"); }
        }

        public long spsconfignum
        {
          get { return _spsconfignum; }
          set { base.setFieldIfDifferent(ref _spsconfignum, value, "spsconfignum"); }
        }

        public long spslistitemid
        {
          get { return _spslistitemid; }
          set { base.setFieldIfDifferent(ref _spslistitemid, value, "spslistitemid"); }
        }

        public long spsitemrev
        {
          get { return _spsitemrev; }
          set { base.setFieldIfDifferent(ref _spsitemrev, value, "spsitemrev"); }
        }

        public long itemnum
        {
          get { return _itemnum; }
          set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// Bound to a character column declared with length 10 in initTableDef. It starts as the
        /// shared default string from Common.Default rather than null.
        /// </summary>
        public string filetypeext
        {
          get { return _filetypeext; }
          set { base.setFieldIfDifferent(ref _filetypeext, value, "filetypeext"); }
        }

        public long flags
        {
          get { return _flags; }
          set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Bound to a character column of length 36. It starts as the same default string as
        /// filetypeext.
        /// </summary>
        public string listitemuniqueid
        {
          get { return _listitemuniqueid; }
          set { base.setFieldIfDifferent(ref _listitemuniqueid, value, "listitemuniqueid"); }
        }

        #endregion

        #region TableName

        private static string _tableName;
        /// <summary>
        /// Returns the class name, computed on first read and cached in _tableName. It equals the
        /// "spsdocument" table name given to TableDefinition, so renaming the class would make the
        /// two differ.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Table Builder")]
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(spsdocument).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #region InitializeColumns
        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate passes each backing field by reference with its column handle, so the
            // mapper reads and writes the fields in place. A column added to the table must be
            // paired here, in Columns and in initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _spsdocnum, Columns.SPSDOCNUM);
                objectMapper.MapColumn(ref _spsconfignum, Columns.SPSCONFIGNUM);
                objectMapper.MapColumn(ref _spslistitemid, Columns.SPSLISTITEMID);
                objectMapper.MapColumn(ref _spsitemrev, Columns.SPSITEMREV);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _filetypeext, Columns.FILETYPEEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _listitemuniqueid, Columns.LISTITEMUNIQUEID);
            });
        }
        #endregion

        /// <summary>
        /// Draws a key from the legacy key generator for the given data source, but only while
        /// spsdocnum is still 0. A caller that already set a nonzero key keeps it, and a repeated
        /// call after generation does nothing. LegacyKeys.SPSDocNum is the same id recorded as
        /// MaxNumKey on the primary column in initTableDef.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (spsdocnum == 0)
            {
                this.spsdocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSDocNum);
            }
        }

        /// <summary>
        /// Reports false for this type, so the base class is not told to use non-standard key
        /// generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #region ClassFactory
        public spsdocument() { }
        #endregion //ClassFactory

        #region Definitions

        /// <summary>
        /// Builds the schema once: eight column definitions in the same order as Columns.All. Each
        /// is tied to its backing field by the field's name as a string, so renaming a private
        /// field without changing its Property string breaks that link.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[8];
            // Only spsdocnum is primary, and it is not an identity column. Its MaxNumKey carries
            // the legacy key id, while every other column here uses 0.
            colDefs[0] = new ColumnDefinition(ColumnNames.SPSDOCNUM, DataType.Integer);
            colDefs[0].Property = "_spsdocnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            colDefs[0].MaxNumKey = (int)LegacyKeys.SPSDocNum;
            colDefs[1] = new ColumnDefinition(ColumnNames.SPSCONFIGNUM, DataType.Integer);
            colDefs[1].Property = "_spsconfignum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition(ColumnNames.SPSLISTITEMID, DataType.Integer);
            colDefs[2].Property = "_spslistitemid";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition(ColumnNames.SPSITEMREV, DataType.Integer);
            colDefs[3].Property = "_spsitemrev";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer);
            colDefs[4].Property = "_itemnum";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            // Character columns take a third argument for their length: 10 here and 36 for
            // listitemuniqueid.
            colDefs[5] = new ColumnDefinition(ColumnNames.FILETYPEEXT, DataType.Char, (long) 10);
            colDefs[5].Property = "_filetypeext";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            colDefs[6] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer);
            colDefs[6].Property = "_flags";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;
            colDefs[7] = new ColumnDefinition(ColumnNames.LISTITEMUNIQUEID, DataType.Char, (long) 36);
            colDefs[7].Property = "_listitemuniqueid";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;

            // A single index, spsdocument1, covering just the primary column and placed in the
            // SemData space like the table.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("spsdocument1", new ColumnDefinition[] { colDefs[0] }, DbSpace.SemData);

            // The table name matches what TableName returns, and the type argument ties the
            // definition back to this class.
            return new TableDefinition("spsdocument", colDefs, idxDefs, DbSpace.SemData, typeof(spsdocument), "dranerel");
        }
        #endregion //Definitions

        #region Static Fields
        /// <summary>
        /// Set when the type is initialized, before any Columns handle is created, since those
        /// handles read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion //Static Fields

        #region Fields
        /// <summary>
        /// Numeric fields start at 0, the value SetMaxnumKey treats as "no key" for _spsdocnum.
        /// </summary>
        private long _spsdocnum;
        private long _spsconfignum;
        private long _spslistitemid;
        private long _spsitemrev;
        private long _itemnum;
        private long _flags;
        /// <summary>
        /// Both string fields start at the shared default string instead of null.
        /// </summary>
        private string _filetypeext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _listitemuniqueid = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion //Fields
    
    }
}    
