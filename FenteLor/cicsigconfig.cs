/*
 * Maps one row of the cicsigconfig table onto an object with sixteen fields: fifteen long integers
 * and one string. A static TableDefinition is built once by initTableDef when the type
 * initializes. Both GetTableDefinition and the nested Columns class read that definition, so
 * column names, types and order must stay aligned across initTableDef, Columns, ColumnNames and
 * the field list. Each property setter hands its backing field by reference, with its column name,
 * to setFieldIfDifferent, and InitializeColumns binds the same backing fields to the Columns
 * entries through the mapper. SetMaxnumKey fills the primary key cicsignaturenum only while it is
 * still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    
    public sealed class cicsigconfig : DataObject
    {
        #region Member Variables
        
        #region Column Definitions
        
        /// <summary>
        /// Built by initTableDef during static initialization, before any instance exists. Columns
        /// below reads this field, and that read triggers this class's static initialization first,
        /// so Columns never sees it unassigned.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region Private Fields
        /// <summary>
        /// Primary key of the row; zero means no key has been assigned yet, which is exactly what
        /// SetMaxnumKey tests for.
        /// </summary>
        private long _cicsignaturenum;
        private long _itemtypenum;
        private long _xpos;
        private long _ypos;
        private long _width;
        private long _height;
        private long _signaturemethod;
        private long _itempagenum;
        /// <summary>
        /// Starts at the shared default string rather than null; initTableDef declares its column
        /// as a character column of length 50.
        /// </summary>
        private string _cicfieldname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _cicnamekeytype;
        private long _cicemailkeytype;
        private long _versionid;
        private long _cicaccesskeytypenum;
        private long _itemnum;
        private long _flags;
        private long _institution;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Leaves every long field at zero, the key included, so a freshly constructed object
        /// qualifies for key generation in SetMaxnumKey.
        /// </summary>
        public cicsigconfig()
        {
            
        }

        #endregion
        #endregion //End Member Variables
        
        #region Table Definition
        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()  
        {
            return _tableDef;
        }
        #region Column Accessors
        public long cicsignaturenum 
        {
            get  { return _cicsignaturenum; }
            // Goes through setFieldIfDifferent with the ColumnNames constant instead of assigning
            // the field directly; every setter below follows this pattern, so a new column needs a
            // matching ColumnNames entry.
            set  { setFieldIfDifferent(ref _cicsignaturenum, value, ColumnNames.CICSIGNATURENUM); }
        }
        public long itemtypenum 
        {
            get  { return _itemtypenum; }
            set  { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }
        public long xpos 
        {
            get  { return _xpos; }
            set  { setFieldIfDifferent(ref _xpos, value, ColumnNames.XPOS); }
        }
        public long ypos 
        {
            get  { return _ypos; }
            set  { setFieldIfDifferent(ref _ypos, value, ColumnNames.YPOS); }
        }
        public long width 
        {
            get  { return _width; }
            set  { setFieldIfDifferent(ref _width, value, ColumnNames.WIDTH); }
        }
        public long height 
        {
            get  { return _height; }
            set  { setFieldIfDifferent(ref _height, value, ColumnNames.HEIGHT); }
        }
        public long signaturemethod 
        {
            get  { return _signaturemethod; }
            set  { setFieldIfDifferent(ref _signaturemethod, value, ColumnNames.SIGNATUREMETHOD); }
        }
        public long itempagenum 
        {
            get  { return _itempagenum; }
            set  { setFieldIfDifferent(ref _itempagenum, value, ColumnNames.ITEMPAGENUM); }
        }
        public string cicfieldname 
        {
            get  { return _cicfieldname; }
            set  { setFieldIfDifferent(ref _cicfieldname, value, ColumnNames.CICFIELDNAME); }
        }
        public long cicnamekeytype 
        {
            get  { return _cicnamekeytype; }
            set  { setFieldIfDifferent(ref _cicnamekeytype, value, ColumnNames.CICNAMEKEYTYPE); }
        }
        public long cicemailkeytype 
        {
            get  { return _cicemailkeytype; }
            set  { setFieldIfDifferent(ref _cicemailkeytype, value, ColumnNames.CICEMAILKEYTYPE); }
        }
        public long versionid 
        {
            get  { return _versionid; }
            set  { setFieldIfDifferent(ref _versionid, value, ColumnNames.VERSIONID); }
        }
        public long cicaccesskeytypenum 
        {
            get  { return _cicaccesskeytypenum; }
            set  { setFieldIfDifferent(ref _cicaccesskeytypenum, value, ColumnNames.CICACCESSKEYTYPENUM); }
        }
        public long itemnum 
        {
            get  { return _itemnum; }
            set  { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }
        public long flags 
        {
            get  { return _flags; }
            set  { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        public long institution 
        {
            get  { return _institution; }
            set  { setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
        }
        private static string _tableName;
        /// <summary>
        /// Computed from the type's name on first read and cached afterwards. For this class it
        /// yields cicsigconfig, the same string initTableDef passes as the table name, so renaming
        /// the class would change TableName but not the definition.
        /// </summary>
        public static string TableName
        {
            get {
                if(_tableName == null)
                {
                    _tableName = typeof(cicsigconfig).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        /// <summary>
        /// Binds every backing field by reference to its Columns entry inside the map action. The
        /// mapper receives the fields themselves rather than copies, so it works directly on this
        /// instance's state. The order follows the column order in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _cicsignaturenum, Columns.CICSIGNATURENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _width, Columns.WIDTH);
                objectMapper.MapColumn(ref _height, Columns.HEIGHT);
                objectMapper.MapColumn(ref _signaturemethod, Columns.SIGNATUREMETHOD);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _cicfieldname, Columns.CICFIELDNAME);
                objectMapper.MapColumn(ref _cicnamekeytype, Columns.CICNAMEKEYTYPE);
                objectMapper.MapColumn(ref _cicemailkeytype, Columns.CICEMAILKEYTYPE);
                objectMapper.MapColumn(ref _versionid, Columns.VERSIONID);
                objectMapper.MapColumn(ref _cicaccesskeytypenum, Columns.CICACCESSKEYTYPENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            });
        }
        // KG methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a second call, or a call on a row that already holds
            // a key, changes nothing. For example, a fresh object with key 0 gets a generated
            // value, while one holding 12 keeps 12.
            if (cicsignaturenum == 0)
            {
                // Assigned through the property rather than the field, so the generated key passes
                // through setFieldIfDifferent like any other change.
                cicsignaturenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CICSignatureNum);
            }
        }
        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        } 
        /// <summary>
        /// Builds the definition column by column. The array order at the end fixes the column
        /// order and should match Columns.All and the mapping in InitializeColumns. Each column's
        /// Property names its private backing field as a string, so a field rename must be kept in
        /// step here.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cicsignaturenum = new ColumnDefinition("cicsignaturenum",DataType.IntegerType);
            cicsignaturenum.Property = "_cicsignaturenum";
            // The only primary column, and the only one with a nonzero MaxNumKey; every other
            // column sets IsPrimary to false and MaxNumKey to 0.
            cicsignaturenum.IsPrimary = true;
            cicsignaturenum.IsIdentity = false;
            cicsignaturenum.MaxNumKey = 743;
            ColumnDefinition itemtypenum = new ColumnDefinition("itemtypenum",DataType.IntegerType);
            itemtypenum.Property = "_itemtypenum";
            itemtypenum.IsPrimary = false;
            itemtypenum.IsIdentity = false;
            itemtypenum.MaxNumKey = 0;
            ColumnDefinition xpos = new ColumnDefinition("xpos",DataType.IntegerType);
            xpos.Property = "_xpos";
            xpos.IsPrimary = false;
            xpos.IsIdentity = false;
            xpos.MaxNumKey = 0;
            ColumnDefinition ypos = new ColumnDefinition("ypos",DataType.IntegerType);
            ypos.Property = "_ypos";
            ypos.IsPrimary = false;
            ypos.IsIdentity = false;
            ypos.MaxNumKey = 0;
            ColumnDefinition width = new ColumnDefinition("width",DataType.IntegerType);
            width.Property = "_width";
            width.IsPrimary = false;
            width.IsIdentity = false;
            width.MaxNumKey = 0;
            ColumnDefinition height = new ColumnDefinition("height",DataType.IntegerType);
            height.Property = "_height";
            height.IsPrimary = false;
            height.IsIdentity = false;
            height.MaxNumKey = 0;
            ColumnDefinition signaturemethod = new ColumnDefinition("signaturemethod",DataType.IntegerType);
            signaturemethod.Property = "_signaturemethod";
            signaturemethod.IsPrimary = false;
            signaturemethod.IsIdentity = false;
            signaturemethod.MaxNumKey = 0;
            ColumnDefinition itempagenum = new ColumnDefinition("itempagenum",DataType.IntegerType);
            itempagenum.Property = "_itempagenum";
            itempagenum.IsPrimary = false;
            itempagenum.IsIdentity = false;
            itempagenum.MaxNumKey = 0;
            // The one character column, declared with length 50; every other column uses the
            // integer type.
            ColumnDefinition cicfieldname = new ColumnDefinition("cicfieldname",DataType.CharType,50);
            cicfieldname.Property = "_cicfieldname";
            cicfieldname.IsPrimary = false;
            cicfieldname.IsIdentity = false;
            cicfieldname.MaxNumKey = 0;
            ColumnDefinition cicnamekeytype = new ColumnDefinition("cicnamekeytype",DataType.IntegerType);
            cicnamekeytype.Property = "_cicnamekeytype";
            cicnamekeytype.IsPrimary = false;
            cicnamekeytype.IsIdentity = false;
            cicnamekeytype.MaxNumKey = 0;
            ColumnDefinition cicemailkeytype = new ColumnDefinition("cicemailkeytype",DataType.IntegerType);
            cicemailkeytype.Property = "_cicemailkeytype";
            cicemailkeytype.IsPrimary = false;
            cicemailkeytype.IsIdentity = false;
            cicemailkeytype.MaxNumKey = 0;
            ColumnDefinition versionid = new ColumnDefinition("versionid",DataType.IntegerType);
            versionid.Property = "_versionid";
            versionid.IsPrimary = false;
            versionid.IsIdentity = false;
            versionid.MaxNumKey = 0;
            ColumnDefinition cicaccesskeytypenum = new ColumnDefinition("cicaccesskeytypenum",DataType.IntegerType);
            cicaccesskeytypenum.Property = "_cicaccesskeytypenum";
            cicaccesskeytypenum.IsPrimary = false;
            cicaccesskeytypenum.IsIdentity = false;
            cicaccesskeytypenum.MaxNumKey = 0;
            ColumnDefinition itemnum = new ColumnDefinition("itemnum",DataType.IntegerType);
            itemnum.Property = "_itemnum";
            itemnum.IsPrimary = false;
            itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            ColumnDefinition flags = new ColumnDefinition("flags",DataType.IntegerType);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;
            ColumnDefinition institution = new ColumnDefinition("institution",DataType.IntegerType);
            institution.Property = "_institution";
            institution.IsPrimary = false;
            institution.IsIdentity = false;
            institution.MaxNumKey = 0;

            // Two indexes: cicsigconfig1 is unique over the primary key, and cicsigconfig2 is a
            // non-unique index over itemtypenum alone.
            IndexDefinition[] aIndexes =
            {
                new IndexDefinition("cicsigconfig1",cicsignaturenum) { IsUnique = true },
                new IndexDefinition("cicsigconfig2",itemtypenum)
                ,
            };
            // Lists all sixteen definitions in the same order as the private fields, the map calls
            // and Columns.All, and ties the definition to the cicsigconfig type.
            return new TableDefinition("cicsigconfig",new ColumnDefinition[] { cicsignaturenum, itemtypenum, xpos, ypos, width, height, signaturemethod, itempagenum, cicfieldname, cicnamekeytype, cicemailkeytype, versionid, cicaccesskeytypenum, itemnum, flags, institution },aIndexes,DbSpace.None,typeof(cicsigconfig));
        }
#region java java.sql.Types
        /// <summary>
        /// Typed column handles created by name against _tableDef; each name must match a
        /// ColumnDefinition name in initTableDef. CICFIELDNAME is a CharColumn to match its
        /// character type, and the rest are IntegerColumn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CICSIGNATURENUM = DatabaseColumn.Create<IntegerColumn>("cicsignaturenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
            public static readonly IntegerColumn SIGNATUREMETHOD = DatabaseColumn.Create<IntegerColumn>("signaturemethod", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly CharColumn CICFIELDNAME = DatabaseColumn.Create<CharColumn>("cicfieldname", _tableDef);
            public static readonly IntegerColumn CICNAMEKEYTYPE = DatabaseColumn.Create<IntegerColumn>("cicnamekeytype", _tableDef);
            public static readonly IntegerColumn CICEMAILKEYTYPE = DatabaseColumn.Create<IntegerColumn>("cicemailkeytype", _tableDef);
            public static readonly IntegerColumn VERSIONID = DatabaseColumn.Create<IntegerColumn>("versionid", _tableDef);
            public static readonly IntegerColumn CICACCESSKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("cicaccesskeytypenum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);

            /// <summary>
            /// Groups all sixteen handles in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                CICSIGNATURENUM, ITEMTYPENUM, XPOS, YPOS, WIDTH, HEIGHT, SIGNATUREMETHOD, ITEMPAGENUM, CICFIELDNAME, CICNAMEKEYTYPE, CICEMAILKEYTYPE, VERSIONID, CICACCESSKEYTYPENUM, ITEMNUM, FLAGS, INSTITUTION
            });

        }

        /// <summary>
        /// String constants passed by the property setters. They repeat the names used in
        /// initTableDef and Columns, so renaming a column means changing all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string CICSIGNATURENUM = "cicsignaturenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string WIDTH = "width";
            public const string HEIGHT = "height";
            public const string SIGNATUREMETHOD = "signaturemethod";
            public const string ITEMPAGENUM = "itempagenum";
            public const string CICFIELDNAME = "cicfieldname";
            public const string CICNAMEKEYTYPE = "cicnamekeytype";
            public const string CICEMAILKEYTYPE = "cicemailkeytype";
            public const string VERSIONID = "versionid";
            public const string CICACCESSKEYTYPENUM = "cicaccesskeytypenum";
            public const string ITEMNUM = "itemnum";
            public const string FLAGS = "flags";
            public const string INSTITUTION = "institution";
        }
#endregion
#endregion
    }
}
