/*
 * Maps the clientaccesstitle table onto an object with a single string field, catitle, stored in a
 * character column of length 250 with no primary column and no index. The static definition from
 * initTableDef backs both GetTableDefinition and the Columns handle. The catitle setter routes
 * through setFieldIfDifferent, and InitializeColumns binds the same field to Columns.CATITLE.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    
    public sealed class clientaccesstitle : DataObject
    {
        #region Member Variables
        
        #region Column Definitions
        
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region Private Fields
        /// <summary>
        /// Starts at the shared default string instead of null.
        /// </summary>
        private string _catitle = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        
        #region Constructors
        public clientaccesstitle()
        {
            
        }

        #endregion
        #endregion //End Member Variables
        
        #region Table Definition
        protected internal override TableDefinition GetTableDefinition()  
        {
            return _tableDef;
        }
        #region Column Accessors
        public string catitle 
        {
            get  { return _catitle; }
            set  { setFieldIfDifferent(ref _catitle, value, ColumnNames.CATITLE); }
        }
        private static string _tableName;
        /// <summary>
        /// Cached on first read; it yields clientaccesstitle, the same name initTableDef passes to
        /// the definition.
        /// </summary>
        public static string TableName
        {
            get {
                if(_tableName == null)
                {
                    _tableName = typeof(clientaccesstitle).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _catitle, Columns.CATITLE);
            });
        }
        // KG methods
        public override void SetMaxnumKey(string dataSourceName){}
        /// <summary>
        /// Always false for this type; its SetMaxnumKey is empty, since no column is marked
        /// primary.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        } 
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition catitle = new ColumnDefinition("catitle",DataType.CharType,250);
            catitle.Property = "_catitle";
            catitle.IsPrimary = false;
            catitle.IsIdentity = false;
            catitle.MaxNumKey = 0;

            // Empty: the table declares no indexes.
            IndexDefinition[] aIndexes =
            {
            };
            return new TableDefinition("clientaccesstitle",new ColumnDefinition[] { catitle },aIndexes,DbSpace.None,typeof(clientaccesstitle));
        }
#region java java.sql.Types
        public static class Columns
        {
            public static readonly CharColumn CATITLE = DatabaseColumn.Create<CharColumn>("catitle", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                CATITLE
            });

        }

        public static class ColumnNames
        {
            public const string CATITLE = "catitle";
        }
#endregion
#endregion
    }
}
