// **************************************************************** //
//                                                                  //
//     WARNING: This is an automatically generated file.            //
//     Any changes you make to this file will be overwritten        //
//     the next time that this file is regenerated.                 //
//                                                                  //
// **************************************************************** //

using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This object represents the properties and methods of a rmattributemapping.
    /// </summary>
    [Serializable]  
    public sealed class rmattributemapping : DataObject
    {
        #region This region contains useful Column defines that can be used instead of actual column name string literals

        /// <summary>
        /// Each handle is built against _tableDef, so first access to Columns triggers the outer
        /// static initialization that runs initTableDef; initTableDef must not use Columns, because
        /// during that first pass its handles would still be null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ATTRIBUTEMAPPINGID = DatabaseColumn.Create<IntegerColumn>("attributemappingid", _tableDef);
            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
            public static readonly IntegerColumn INSTANCEMAPPINGID = DatabaseColumn.Create<IntegerColumn>("instancemappingid", _tableDef);
            public static readonly IntegerColumn KEYFIELD = DatabaseColumn.Create<IntegerColumn>("keyfield", _tableDef);
            public static readonly CharColumn MULTIPLEVALUESXPATHROOT = DatabaseColumn.Create<CharColumn>("multiplevaluesxpathroot", _tableDef);
            public static readonly IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>("parentid", _tableDef);
            public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);

            /// <summary>
            /// All lists the seven handles in the order initTableDef declares the columns and
            /// InitializeColumns maps them; changes to the column set need the same position in all
            /// three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRIBUTEMAPPINGID, DATAADDRESS, INSTANCEMAPPINGID, KEYFIELD, MULTIPLEVALUESXPATHROOT, PARENTID, XPATH });
        }
        /// <summary>
        /// Constants repeating the column name strings found in Columns, initTableDef and the
        /// setters; nothing links them, so a rename must be applied to each.
        /// </summary>
        public static class ColumnNames
        {
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            public const string DATAADDRESS = "dataaddress";
            public const string INSTANCEMAPPINGID = "instancemappingid";
            public const string KEYFIELD = "keyfield";
            public const string MULTIPLEVALUESXPATHROOT = "multiplevaluesxpathroot";
            public const string PARENTID = "parentid";
            public const string XPATH = "xpath";

        } 
        #endregion This region contains useful Column defines that can be used instead of actual column name string literals

        #region Private Members

        /// <summary>
        /// attributemappingid is this table's primary key; instancemappingid, keyfield and parentid
        /// are further Integer columns held as long and start at 0.
        /// </summary>
        private long _attributemappingid;
        /// <summary>
        /// The three string columns, dataaddress, multiplevaluesxpathroot and xpath, start at the
        /// shared default constant instead of null.
        /// </summary>
        private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _instancemappingid;
        private long _keyfield;
        private string _multiplevaluesxpathroot = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// parentid holds another row's identifier only by convention of its name; nothing in this
        /// class checks it against attributemappingid.
        /// </summary>
        private long _parentid;
        private string _xpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Constructors
        
        public rmattributemapping()
        {
        }
        #endregion

        #region Public Properties

        public long attributemappingid
        {
            get { return _attributemappingid; }
            // Each setter passes the field by reference, the value and the column name to the base
            // class rather than writing the field; the name string must equal the one declared in
            // initTableDef.
            set { base.setFieldIfDifferent<long>(ref _attributemappingid, value, "attributemappingid"); }
        }

        public string dataaddress
        {
            get { return _dataaddress; }
            set { base.setFieldIfDifferent<string>(ref _dataaddress, value, "dataaddress"); }
        }

        public long instancemappingid
        {
            get { return _instancemappingid; }
            set { base.setFieldIfDifferent<long>(ref _instancemappingid, value, "instancemappingid"); }
        }

        public long keyfield
        {
            get { return _keyfield; }
            set { base.setFieldIfDifferent<long>(ref _keyfield, value, "keyfield"); }
        }

        public string multiplevaluesxpathroot
        {
            get { return _multiplevaluesxpathroot; }
            set { base.setFieldIfDifferent<string>(ref _multiplevaluesxpathroot, value, "multiplevaluesxpathroot"); }
        }

        public long parentid
        {
            get { return _parentid; }
            set { base.setFieldIfDifferent<long>(ref _parentid, value, "parentid"); }
        }

        public string xpath
        {
            get { return _xpath; }
            set { base.setFieldIfDifferent<string>(ref _xpath, value, "xpath"); }
        }

        static string _tableName = null;
        /// <summary>
        /// Derived once from typeof(rmattributemapping).Name, which is the same as the table name
        /// given to TableDefinition; concurrent first reads can only store that same string.
        /// </summary>
        public static string TableName 
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmattributemapping).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region Protected Methods
        protected internal override TableDefinition GetTableDefinition() 
        { 
            return _tableDef; 
        } 

        /// <summary>
        /// This table's Primary key is generated.  The value is not predictable and should not be set locally.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Registers a single map action with seven MapColumn calls, one per field, each passing
        /// the field by ref so the mapper acts on this instance's storage.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attributemappingid, Columns.ATTRIBUTEMAPPINGID);
                objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _instancemappingid, Columns.INSTANCEMAPPINGID);
                objectMapper.MapColumn(ref _keyfield, Columns.KEYFIELD);
                objectMapper.MapColumn(ref _multiplevaluesxpathroot, Columns.MULTIPLEVALUESXPATHROOT);
                objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
                objectMapper.MapColumn(ref _xpath, Columns.XPATH);
            });
        }
        #endregion

        #region Internal Methods

        internal static TableDefinition initTableDef()
        {
            // attributemappingid is the only primary key; dataaddress, multiplevaluesxpathroot and
            // xpath are Char columns with a maximum length of 255 each, and the remaining four
            // columns are Integer.
            ColumnDefinition[] columns = {
                new ColumnDefinition("attributemappingid", DataType.Integer) { Property = "_attributemappingid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dataaddress", DataType.Char, (Int64)255) { Property = "_dataaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("instancemappingid", DataType.Integer) { Property = "_instancemappingid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyfield", DataType.Integer) { Property = "_keyfield", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("multiplevaluesxpathroot", DataType.Char, (Int64)255) { Property = "_multiplevaluesxpathroot", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("parentid", DataType.Integer) { Property = "_parentid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("xpath", DataType.Char, (Int64)255) { Property = "_xpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // A unique index on columns[0], the primary key, in the same DbSpace as the table.
            IndexDefinition[] indicies = {
                new IndexDefinition("rmattributemapping1", new ColumnDefinition[] { columns[0] }, DbSpace.DranerelData) { IsUnique = true },
            };

            // Passes the table name, both arrays, the DbSpace, this CLR type and the trailing
            // "dranerel" value, in the same pattern as the other tables in this namespace.
            return new TableDefinition("rmattributemapping", columns, indicies, DbSpace.DranerelData, typeof(rmattributemapping), "dranerel");
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Created once by initTableDef during static initialization; GetTableDefinition and each
        /// Columns handle share this instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        /// <summary>
        /// dataSourceName is not read, and every ColumnDefinition above leaves MaxNumKey at 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //none of the KEY columns are flagged with MaxNumKey
        }
    }
}
