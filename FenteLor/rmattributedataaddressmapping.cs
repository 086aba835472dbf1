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
    /// This object represents the properties and methods of a rmattributedataaddressmapping.
    /// </summary>
    [Serializable]  
    public sealed class rmattributedataaddressmapping : DataObject
    {
        #region This region contains useful Column defines that can be used instead of actual column name string literals

        /// <summary>
        /// Typed column handles built from _tableDef, so touching any of them first forces the
        /// outer class's static fields to initialize and run initTableDef; initTableDef must
        /// therefore never read Columns, or Columns would see its own fields still null during that
        /// first initialization.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ATTRIBUTEMAPPINGID = DatabaseColumn.Create<IntegerColumn>("attributemappingid", _tableDef);
            public static readonly CharColumn SOURCEDATAADDRESS = DatabaseColumn.Create<CharColumn>("sourcedataaddress", _tableDef);

            /// <summary>
            /// All lists both columns in the same order as initTableDef and InitializeColumns; a
            /// new column has to be appended here as well as in those two places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRIBUTEMAPPINGID, SOURCEDATAADDRESS });
        }
        /// <summary>
        /// Plain constants equal to the strings passed to Columns, initTableDef and the property
        /// setters; renaming a column means changing every one of those strings together.
        /// </summary>
        public static class ColumnNames
        {
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            public const string SOURCEDATAADDRESS = "sourcedataaddress";

        } 
        #endregion This region contains useful Column defines that can be used instead of actual column name string literals

        #region Private Members

        private long _attributemappingid;
        /// <summary>
        /// String columns start at the shared default constant instead of C#'s null default, while
        /// the long key starts at 0 until it is set or mapped in.
        /// </summary>
        private string _sourcedataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Constructors
        
        public rmattributedataaddressmapping()
        {
        }
        #endregion

        #region Public Properties

        public long attributemappingid
        {
            get { return _attributemappingid; }
            // The setter passes the field by reference, the new value and the column name to the
            // base class rather than assigning the field itself.
            set { base.setFieldIfDifferent<long>(ref _attributemappingid, value, "attributemappingid"); }
        }

        public string sourcedataaddress
        {
            get { return _sourcedataaddress; }
            set { base.setFieldIfDifferent<string>(ref _sourcedataaddress, value, "sourcedataaddress"); }
        }

        static string _tableName = null;
        /// <summary>
        /// Filled lazily from the type name, which is the same string given to TableDefinition in
        /// initTableDef; two threads may both fill it, but each stores the same value.
        /// </summary>
        public static string TableName 
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmattributedataaddressmapping).Name;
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
        /// Registers one map action that pairs each private field with its column; the fields go by
        /// ref, so the mapper works on this instance's storage directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attributemappingid, Columns.ATTRIBUTEMAPPINGID);
                objectMapper.MapColumn(ref _sourcedataaddress, Columns.SOURCEDATAADDRESS);
            });
        }
        #endregion

        #region Internal Methods

        internal static TableDefinition initTableDef()
        {
            // The one primary key column is an Integer kept in a long field; sourcedataaddress is
            // Char with a maximum length of 255, passed as Int64.
            ColumnDefinition[] columns = {
                new ColumnDefinition("attributemappingid", DataType.Integer) { Property = "_attributemappingid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("sourcedataaddress", DataType.Char, (Int64)255) { Property = "_sourcedataaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // A single unique index over columns[0], the primary key, placed in the same DbSpace
            // as the table.
            IndexDefinition[] indicies = {
                new IndexDefinition("rmattributedataaddressmapping1", new ColumnDefinition[] { columns[0] }, DbSpace.DranerelData) { IsUnique = true },
            };

            return new TableDefinition("rmattributedataaddressmapping", columns, indicies, DbSpace.DranerelData, typeof(rmattributedataaddressmapping), "dranerel");
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Built once for the type by initTableDef; every instance's GetTableDefinition and every
        /// handle in Columns refers to this same object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        public override void SetMaxnumKey(string dataSourceName)
        {
            //none of the KEY columns are flagged with MaxNumKey
        }
    }
}
