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
    /// This object represents the properties and methods of a rmattributelookupmapping.
    /// </summary>
    [Serializable]  
    public sealed class rmattributelookupmapping : DataObject
    {
        #region This region contains useful Column defines that can be used instead of actual column name string literals

        /// <summary>
        /// Handles tied to _tableDef, so the first read of Columns runs the outer class's static
        /// initializer; keeping initTableDef free of any reference to Columns avoids reading these
        /// handles while they are still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ATTRIBUTEMAPPINGID = DatabaseColumn.Create<IntegerColumn>("attributemappingid", _tableDef);
            public static readonly CharColumn LOOKUPCLASSNAME = DatabaseColumn.Create<CharColumn>("lookupclassname", _tableDef);
            public static readonly CharColumn VALUEDATAADDRESS = DatabaseColumn.Create<CharColumn>("valuedataaddress", _tableDef);

            /// <summary>
            /// All holds the three handles in the order of initTableDef and InitializeColumns; that
            /// order should stay aligned when columns change.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRIBUTEMAPPINGID, LOOKUPCLASSNAME, VALUEDATAADDRESS });
        }
        /// <summary>
        /// String constants duplicating the column names in Columns, initTableDef and the setters;
        /// a rename has to be made in each place.
        /// </summary>
        public static class ColumnNames
        {
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            public const string LOOKUPCLASSNAME = "lookupclassname";
            public const string VALUEDATAADDRESS = "valuedataaddress";

        } 
        #endregion This region contains useful Column defines that can be used instead of actual column name string literals

        #region Private Members

        private long _attributemappingid;
        /// <summary>
        /// lookupclassname and valuedataaddress both start at the shared default constant;
        /// attributemappingid starts at 0.
        /// </summary>
        private string _lookupclassname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _valuedataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Constructors
        
        public rmattributelookupmapping()
        {
        }
        #endregion

        #region Public Properties

        public long attributemappingid
        {
            get { return _attributemappingid; }
            // The setter gives the field by reference, the value and the column name to the base
            // class instead of writing the field; the name must match initTableDef.
            set { base.setFieldIfDifferent<long>(ref _attributemappingid, value, "attributemappingid"); }
        }

        public string lookupclassname
        {
            get { return _lookupclassname; }
            set { base.setFieldIfDifferent<string>(ref _lookupclassname, value, "lookupclassname"); }
        }

        public string valuedataaddress
        {
            get { return _valuedataaddress; }
            set { base.setFieldIfDifferent<string>(ref _valuedataaddress, value, "valuedataaddress"); }
        }

        static string _tableName = null;
        /// <summary>
        /// Taken on first read from the type name, which equals the table name passed to
        /// TableDefinition; a race only assigns the same string again.
        /// </summary>
        public static string TableName 
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmattributelookupmapping).Name;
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
        /// Registers one map action pairing each of the three fields with its column, each passed
        /// by ref so the mapper reaches this instance's field directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attributemappingid, Columns.ATTRIBUTEMAPPINGID);
                objectMapper.MapColumn(ref _lookupclassname, Columns.LOOKUPCLASSNAME);
                objectMapper.MapColumn(ref _valuedataaddress, Columns.VALUEDATAADDRESS);
            });
        }
        #endregion

        #region Internal Methods

        internal static TableDefinition initTableDef()
        {
            // attributemappingid is the only primary key, using the same column name as the
            // primary key of rmattributemapping and rmattributedataaddressmapping; both Char
            // columns allow up to 255.
            ColumnDefinition[] columns = {
                new ColumnDefinition("attributemappingid", DataType.Integer) { Property = "_attributemappingid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("lookupclassname", DataType.Char, (Int64)255) { Property = "_lookupclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("valuedataaddress", DataType.Char, (Int64)255) { Property = "_valuedataaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // A unique index on the primary key column, in the same DbSpace as the table.
            IndexDefinition[] indicies = {
                new IndexDefinition("rmattributelookupmapping1", new ColumnDefinition[] { columns[0] }, DbSpace.DranerelData) { IsUnique = true },
            };

            return new TableDefinition("rmattributelookupmapping", columns, indicies, DbSpace.DranerelData, typeof(rmattributelookupmapping), "dranerel");
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Built once by initTableDef and returned to every instance through GetTableDefinition, as
        /// well as used by each Columns handle.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        /// <summary>
        /// Ignores dataSourceName; all three ColumnDefinitions set MaxNumKey to 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //none of the KEY columns are flagged with MaxNumKey
        }
    }
}
