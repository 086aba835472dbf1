/*
 * Maps one row of the doctypeoverlay table onto a serializable DataObject. The row holds 24
 * integer values, and itemtypenum, itrevnum and institution together form its primary key. The
 * static initTableDef builds the table definition once, when the type is first initialized, and
 * GetTableDefinition returns that one shared object. The nested Columns class wraps the same
 * definition as typed column objects. InitializeColumns registers a map action that binds each
 * backing field to its column by reference. The view, print and fax groups each carry a flags
 * value, an item number, four margins and a font number.
 */
using System;
using Meldanix.Data;

// ReSharper disable CheckNamespace
namespace FenteLor
// ReSharper restore CheckNamespace
{
    [Serializable]
    public sealed class doctypeoverlay : DataObject
    {
        #region Metadata
        /// <summary>
        /// Assigned by the static initializer before any instance or Columns field can read it.
        /// initTableDef reads only const names from ColumnNames and nameof results, so building
        /// this never depends on another static field of this class already being set.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Hands back the one shared definition rather than building a new one, so every call on
        /// every instance yields the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion Metadata
        
        #region Field Properties
        /// <summary>
        /// Backing fields for the 24 columns. The map action in InitializeColumns reads and writes
        /// them through ref, and initTableDef records these field names, not the property names, as
        /// each column's Property. Renaming a field therefore touches both places.
        /// </summary>
        private long _itemtypenum;
        private long _itrevnum;
        private long _institution;
        private long _viewflags;
        private long _viewitemnum;
        private long _viewleftmargin;
        private long _viewrightmargin;
        private long _viewtopmargin;
        private long _viewbottommargin;
        private long _viewfontnum;
        private long _printflags;
        private long _printitemnum;
        private long _prtleftmargin;
        private long _prtrightmargin;
        private long _prttopmargin;
        private long _prtbottommargin;
        private long _prtfontnum;
        private long _faxflags;
        private long _faxitemnum;
        private long _faxleftmargin;
        private long _faxrightmargin;
        private long _faxtopmargin;
        private long _faxbottommargin;
        private long _faxfontnum;

        /// <summary>
        /// Every setter routes through the base class's setFieldIfDifferent with the property's own
        /// name via nameof, and every getter returns the stored field. Values are full 64-bit longs
        /// with no range check in this class.
        /// </summary>
        public long itemtypenum
        {
            get => _itemtypenum;
            set => setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
        }
        
        public long itrevnum
        {
            get => _itrevnum;
            set => setFieldIfDifferent(ref _itrevnum, value, nameof(itrevnum));
        }
        
        public long institution
        {
            get => _institution;
            set => setFieldIfDifferent(ref _institution, value, nameof(institution));
        }
        
        /// <summary>
        /// First of the view settings: flags, item number, four margins and font number. The print
        /// group (printflags through prtfontnum) and the fax group repeat this same shape under
        /// their own prefixes.
        /// </summary>
        public long viewflags
        {
            get => _viewflags;
            set => setFieldIfDifferent(ref _viewflags, value, nameof(viewflags));
        }
        
        public long viewitemnum
        {
            get => _viewitemnum;
            set => setFieldIfDifferent(ref _viewitemnum, value, nameof(viewitemnum));
        }
        
        public long viewleftmargin
        {
            get => _viewleftmargin;
            set => setFieldIfDifferent(ref _viewleftmargin, value, nameof(viewleftmargin));
        }
        
        public long viewrightmargin
        {
            get => _viewrightmargin;
            set => setFieldIfDifferent(ref _viewrightmargin, value, nameof(viewrightmargin));
        }
        
        public long viewtopmargin
        {
            get => _viewtopmargin;
            set => setFieldIfDifferent(ref _viewtopmargin, value, nameof(viewtopmargin));
        }
        
        public long viewbottommargin
        {
            get => _viewbottommargin;
            set => setFieldIfDifferent(ref _viewbottommargin, value, nameof(viewbottommargin));
        }
        
        public long viewfontnum
        {
            get => _viewfontnum;
            set => setFieldIfDifferent(ref _viewfontnum, value, nameof(viewfontnum));
        }
        
        public long printflags
        {
            get => _printflags;
            set => setFieldIfDifferent(ref _printflags, value, nameof(printflags));
        }
        
        public long printitemnum
        {
            get => _printitemnum;
            set => setFieldIfDifferent(ref _printitemnum, value, nameof(printitemnum));
        }
        
        public long prtleftmargin
        {
            get => _prtleftmargin;
            set => setFieldIfDifferent(ref _prtleftmargin, value, nameof(prtleftmargin));
        }
        
        public long prtrightmargin
        {
            get => _prtrightmargin;
            set => setFieldIfDifferent(ref _prtrightmargin, value, nameof(prtrightmargin));
        }
        
        public long prttopmargin
        {
            get => _prttopmargin;
            set => setFieldIfDifferent(ref _prttopmargin, value, nameof(prttopmargin));
        }
        
        public long prtbottommargin
        {
            get => _prtbottommargin;
            set => setFieldIfDifferent(ref _prtbottommargin, value, nameof(prtbottommargin));
        }
        
        public long prtfontnum
        {
            get => _prtfontnum;
            set => setFieldIfDifferent(ref _prtfontnum, value, nameof(prtfontnum));
        }
        
        public long faxflags
        {
            get => _faxflags;
            set => setFieldIfDifferent(ref _faxflags, value, nameof(faxflags));
        }
        
        public long faxitemnum
        {
            get => _faxitemnum;
            set => setFieldIfDifferent(ref _faxitemnum, value, nameof(faxitemnum));
        }
        
        public long faxleftmargin
        {
            get => _faxleftmargin;
            set => setFieldIfDifferent(ref _faxleftmargin, value, nameof(faxleftmargin));
        }
        
        public long faxrightmargin
        {
            get => _faxrightmargin;
            set => setFieldIfDifferent(ref _faxrightmargin, value, nameof(faxrightmargin));
        }
        
        public long faxtopmargin
        {
            get => _faxtopmargin;
            set => setFieldIfDifferent(ref _faxtopmargin, value, nameof(faxtopmargin));
        }
        
        public long faxbottommargin
        {
            get => _faxbottommargin;
            set => setFieldIfDifferent(ref _faxbottommargin, value, nameof(faxbottommargin));
        }
        
        public long faxfontnum
        {
            get => _faxfontnum;
            set => setFieldIfDifferent(ref _faxfontnum, value, nameof(faxfontnum));
        }
        #endregion Field Properties
        
        #region DataObject Overrides

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Lazily caches the class name "doctypeoverlay", which equals the literal table name
        /// passed to TableDefinition in initTableDef. Renaming the class would change this value
        /// but not that literal. If two threads read it first at once, both may assign, but they
        /// assign the same string.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(doctypeoverlay).Name);

        /// <summary>
        /// Registers one map action instead of mapping immediately. The delegate captures this
        /// instance, so whenever it is invoked it maps this object's own fields. Because the mapper
        /// receives refs to the backing fields, reads and writes through it do not pass through the
        /// property setters or setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Every field here is a long and every column an IntegerColumn, so the compiler
                // cannot catch a pair matched to the wrong column. Each line must pair a field
                // with its own column, in step with the property and ColumnNames entries.
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _viewflags, Columns.VIEWFLAGS);
                objectMapper.MapColumn(ref _viewitemnum, Columns.VIEWITEMNUM);
                objectMapper.MapColumn(ref _viewleftmargin, Columns.VIEWLEFTMARGIN);
                objectMapper.MapColumn(ref _viewrightmargin, Columns.VIEWRIGHTMARGIN);
                objectMapper.MapColumn(ref _viewtopmargin, Columns.VIEWTOPMARGIN);
                objectMapper.MapColumn(ref _viewbottommargin, Columns.VIEWBOTTOMMARGIN);
                objectMapper.MapColumn(ref _viewfontnum, Columns.VIEWFONTNUM);
                objectMapper.MapColumn(ref _printflags, Columns.PRINTFLAGS);
                objectMapper.MapColumn(ref _printitemnum, Columns.PRINTITEMNUM);
                objectMapper.MapColumn(ref _prtleftmargin, Columns.PRTLEFTMARGIN);
                objectMapper.MapColumn(ref _prtrightmargin, Columns.PRTRIGHTMARGIN);
                objectMapper.MapColumn(ref _prttopmargin, Columns.PRTTOPMARGIN);
                objectMapper.MapColumn(ref _prtbottommargin, Columns.PRTBOTTOMMARGIN);
                objectMapper.MapColumn(ref _prtfontnum, Columns.PRTFONTNUM);
                objectMapper.MapColumn(ref _faxflags, Columns.FAXFLAGS);
                objectMapper.MapColumn(ref _faxitemnum, Columns.FAXITEMNUM);
                objectMapper.MapColumn(ref _faxleftmargin, Columns.FAXLEFTMARGIN);
                objectMapper.MapColumn(ref _faxrightmargin, Columns.FAXRIGHTMARGIN);
                objectMapper.MapColumn(ref _faxtopmargin, Columns.FAXTOPMARGIN);
                objectMapper.MapColumn(ref _faxbottommargin, Columns.FAXBOTTOMMARGIN);
                objectMapper.MapColumn(ref _faxfontnum, Columns.FAXFONTNUM);
            });
        }
        
        /// <summary>
        /// The body is empty, so calling this has no effect for this type. Every column is defined
        /// with IsIdentity false and MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }
        
        /// <summary>
        /// Reports false, so this type does not ask for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
        #endregion DataObject Overrides
        
        #region Columns
        /// <summary>
        /// Typed column objects built against the shared _tableDef. Reading any of them first runs
        /// this class's static initializer, which reads doctypeoverlay._tableDef and so forces the
        /// outer class's initializer to run first. This works because initTableDef never touches
        /// Columns. If it did, these columns would be created while _tableDef was still null.
        /// </summary>
        public static class Columns
        {
                        public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
                        public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITREVNUM, _tableDef);
                        public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
                        public static readonly IntegerColumn VIEWFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWFLAGS, _tableDef);
                        public static readonly IntegerColumn VIEWITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWITEMNUM, _tableDef);
                        public static readonly IntegerColumn VIEWLEFTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWLEFTMARGIN, _tableDef);
                        public static readonly IntegerColumn VIEWRIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWRIGHTMARGIN, _tableDef);
                        public static readonly IntegerColumn VIEWTOPMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWTOPMARGIN, _tableDef);
                        public static readonly IntegerColumn VIEWBOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWBOTTOMMARGIN, _tableDef);
                        public static readonly IntegerColumn VIEWFONTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VIEWFONTNUM, _tableDef);
                        public static readonly IntegerColumn PRINTFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTFLAGS, _tableDef);
                        public static readonly IntegerColumn PRINTITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTITEMNUM, _tableDef);
                        public static readonly IntegerColumn PRTLEFTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRTLEFTMARGIN, _tableDef);
                        public static readonly IntegerColumn PRTRIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRTRIGHTMARGIN, _tableDef);
                        public static readonly IntegerColumn PRTTOPMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRTTOPMARGIN, _tableDef);
                        public static readonly IntegerColumn PRTBOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRTBOTTOMMARGIN, _tableDef);
                        public static readonly IntegerColumn PRTFONTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRTFONTNUM, _tableDef);
                        public static readonly IntegerColumn FAXFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXFLAGS, _tableDef);
                        public static readonly IntegerColumn FAXITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXITEMNUM, _tableDef);
                        public static readonly IntegerColumn FAXLEFTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXLEFTMARGIN, _tableDef);
                        public static readonly IntegerColumn FAXRIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXRIGHTMARGIN, _tableDef);
                        public static readonly IntegerColumn FAXTOPMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXTOPMARGIN, _tableDef);
                        public static readonly IntegerColumn FAXBOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXBOTTOMMARGIN, _tableDef);
                        public static readonly IntegerColumn FAXFONTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXFONTNUM, _tableDef);
                                    /// <summary>
                                    /// Lists the 24 columns in the same order as the columns array
                                    /// in initTableDef. Adding a column means adding it here as
                                    /// well as to ColumnNames, Columns, the field and property, the
                                    /// map action and that array.
                                    /// </summary>
                                    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM,ITREVNUM,INSTITUTION,VIEWFLAGS,VIEWITEMNUM,VIEWLEFTMARGIN,VIEWRIGHTMARGIN,VIEWTOPMARGIN,VIEWBOTTOMMARGIN,VIEWFONTNUM,PRINTFLAGS,PRINTITEMNUM,PRTLEFTMARGIN,PRTRIGHTMARGIN,PRTTOPMARGIN,PRTBOTTOMMARGIN,PRTFONTNUM,FAXFLAGS,FAXITEMNUM,FAXLEFTMARGIN,FAXRIGHTMARGIN,FAXTOPMARGIN,FAXBOTTOMMARGIN,FAXFONTNUM });

        }
        #endregion Columns
        
        #region ColumnNames
        /// <summary>
        /// Database column names as compile-time constants. Because they are const, their values
        /// are inlined where used, so initTableDef and Columns read them without triggering any
        /// static initialization.
        /// </summary>
        public static class ColumnNames
        {
                          public const string ITEMTYPENUM = "itemtypenum";
                          public const string ITREVNUM = "itrevnum";
                          public const string INSTITUTION = "institution";
                          public const string VIEWFLAGS = "viewflags";
                          public const string VIEWITEMNUM = "viewitemnum";
                          public const string VIEWLEFTMARGIN = "viewleftmargin";
                          public const string VIEWRIGHTMARGIN = "viewrightmargin";
                          public const string VIEWTOPMARGIN = "viewtopmargin";
                          public const string VIEWBOTTOMMARGIN = "viewbottommargin";
                          public const string VIEWFONTNUM = "viewfontnum";
                          public const string PRINTFLAGS = "printflags";
                          public const string PRINTITEMNUM = "printitemnum";
                          public const string PRTLEFTMARGIN = "prtleftmargin";
                          public const string PRTRIGHTMARGIN = "prtrightmargin";
                          public const string PRTTOPMARGIN = "prttopmargin";
                          public const string PRTBOTTOMMARGIN = "prtbottommargin";
                          public const string PRTFONTNUM = "prtfontnum";
                          public const string FAXFLAGS = "faxflags";
                          public const string FAXITEMNUM = "faxitemnum";
                          public const string FAXLEFTMARGIN = "faxleftmargin";
                          public const string FAXRIGHTMARGIN = "faxrightmargin";
                          public const string FAXTOPMARGIN = "faxtopmargin";
                          public const string FAXBOTTOMMARGIN = "faxbottommargin";
                          public const string FAXFONTNUM = "faxfontnum";
        }
        #endregion ColumnNames
        
        #region Metadata
        /// <summary>
        /// Builds the schema metadata: 24 integer columns, a three-part primary key and one unique
        /// index, stored in the Config space under the dranerel schema.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Local factory that gives every column the same shape: integer type, not identity,
            // MaxNumKey 0. Only the column name, the backing-field name and the primary-key flag
            // vary between calls.
            ColumnDefinition column(string name, string property, bool isPrimary)
            {
                return new ColumnDefinition(name, DataType.Integer)
                {
                    Property = property,
                    IsPrimary = isPrimary,
                    IsIdentity = false,
                    MaxNumKey = 0
                };
            }

        	// Array position matters, because the index below selects columns by position.
        	// columns[0], columns[1] and columns[2] must stay itemtypenum, itrevnum and
        	// institution. Those three are passed isPrimary true; the remaining 21 are false.
        	ColumnDefinition[] columns = new ColumnDefinition[]
        	{
        		column(ColumnNames.ITEMTYPENUM, nameof(_itemtypenum), true)
        		,column(ColumnNames.ITREVNUM, nameof(_itrevnum), true)
        		,column(ColumnNames.INSTITUTION, nameof(_institution), true)
        		,column(ColumnNames.VIEWFLAGS, nameof(_viewflags), false)
        		,column(ColumnNames.VIEWITEMNUM, nameof(_viewitemnum), false)
        		,column(ColumnNames.VIEWLEFTMARGIN, nameof(_viewleftmargin), false)
        		,column(ColumnNames.VIEWRIGHTMARGIN, nameof(_viewrightmargin), false)
        		,column(ColumnNames.VIEWTOPMARGIN, nameof(_viewtopmargin), false)
        		,column(ColumnNames.VIEWBOTTOMMARGIN, nameof(_viewbottommargin), false)
        		,column(ColumnNames.VIEWFONTNUM, nameof(_viewfontnum), false)
        		,column(ColumnNames.PRINTFLAGS, nameof(_printflags), false)
        		,column(ColumnNames.PRINTITEMNUM, nameof(_printitemnum), false)
        		,column(ColumnNames.PRTLEFTMARGIN, nameof(_prtleftmargin), false)
        		,column(ColumnNames.PRTRIGHTMARGIN, nameof(_prtrightmargin), false)
        		,column(ColumnNames.PRTTOPMARGIN, nameof(_prttopmargin), false)
        		,column(ColumnNames.PRTBOTTOMMARGIN, nameof(_prtbottommargin), false)
        		,column(ColumnNames.PRTFONTNUM, nameof(_prtfontnum), false)
        		,column(ColumnNames.FAXFLAGS, nameof(_faxflags), false)
        		,column(ColumnNames.FAXITEMNUM, nameof(_faxitemnum), false)
        		,column(ColumnNames.FAXLEFTMARGIN, nameof(_faxleftmargin), false)
        		,column(ColumnNames.FAXRIGHTMARGIN, nameof(_faxrightmargin), false)
        		,column(ColumnNames.FAXTOPMARGIN, nameof(_faxtopmargin), false)
        		,column(ColumnNames.FAXBOTTOMMARGIN, nameof(_faxbottommargin), false)
        		,column(ColumnNames.FAXFONTNUM, nameof(_faxfontnum), false)
        	};
        	// The unique index covers the same three columns as the primary key, but in the order
        	// itemtypenum, institution, itrevnum (positions 0, 2, 1). Inserting or moving a column
        	// ahead of these three in the array would silently make the index cover different
        	// columns.
        	IndexDefinition[] indexes = new IndexDefinition[]
        	{
        	   new IndexDefinition("doctypeoverlay1", new ColumnDefinition[]{columns[0], columns[2], columns[1]}, DbSpace.Config) { IsUnique = true }
        	};
            string dataObjectSchemaName = "dranerel";
            // The literal "doctypeoverlay" must stay equal to TableName, which is derived from the
            // class name. The table and its index are both placed in DbSpace.Config.
            return new TableDefinition("doctypeoverlay", columns, indexes, DbSpace.Config, typeof(doctypeoverlay), dataObjectSchemaName);
        }
        #endregion Metadata
    }
}
