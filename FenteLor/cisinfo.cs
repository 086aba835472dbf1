/*
 * Maps a three-column table of customer name, email address and flags onto a DataObject record.
 * One static table definition is built when the class initializes, and the nested Columns class
 * builds its column objects from it. InitializeColumns binds the private fields to those columns
 * for loads and saves, while the public properties route edits through setFieldIfDifferent with
 * the matching ColumnNames constant. The table has no key column, so key generation is empty here.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record for installation contact details: a customer name, an email address to send to, and
    /// flags.
    /// </summary>
    [Serializable()]
    
    public sealed class cisinfo : DataObject
    {
        #region Member Variables
        
        #region Column Definitions
        
        /// <summary>
        /// Built once per type and shared by every instance; marked non-serialized so a serialized
        /// record carries only its field values, and it must be assigned before Columns is first
        /// used.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
        
        #region Private Fields
        /// <summary>
        /// String fields start at the shared default string rather than null.
        /// </summary>
        private string _customername = Common.Default.ONBASE_DEFAULT_STRING;
        private string _emailto = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Has no initializer, so a new record's flags start at zero.
        /// </summary>
        private long _flags;
        #endregion
        
        #region Constructors
        public cisinfo()
        {
            
        }

        #endregion
        #endregion //End Member Variables
        
        #region Table Definition
        /// <summary>
        /// Returns the shared static definition, so every cisinfo instance reports the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()  
        {
            return _tableDef;
        }
        #region Column Accessors
        public string customername 
        {
            get  { return _customername; }
            // The ColumnNames constant passed here must spell the column exactly as initTableDef
            // defines it, or the change is tracked under the wrong name.
            set  { setFieldIfDifferent(ref _customername, value, ColumnNames.CUSTOMERNAME); }
        }
        public string emailto 
        {
            get  { return _emailto; }
            set  { setFieldIfDifferent(ref _emailto, value, ColumnNames.EMAILTO); }
        }
        public long flags 
        {
            get  { return _flags; }
            set  { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        private static string _tableName;
        /// <summary>
        /// Built lazily without a lock; two threads reading it first may both assign it, but they
        /// write the same string.
        /// </summary>
        public static string TableName
        {
            get {
                if(_tableName == null)
                {
                    // The table name follows the class name, so renaming the class changes the
                    // table used.
                    _tableName = typeof(cisinfo).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        /// <summary>
        /// Binds each field by reference to its column in the definition's order, so loads fill the
        /// fields directly instead of going through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _customername, Columns.CUSTOMERNAME);
                objectMapper.MapColumn(ref _emailto, Columns.EMAILTO);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        // KG methods
        public override void SetMaxnumKey(string dataSourceName){}
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        } 
        /// <summary>
        /// Every column here is non-primary, non-identity and has a MaxNumKey of zero, so no
        /// generated key is linked to this table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Widths are 200 characters for the customer name and 255 for the email address.
            ColumnDefinition customername = new ColumnDefinition("customername",DataType.CharType,200);
            customername.Property = "_customername";
            customername.IsPrimary = false;
            customername.IsIdentity = false;
            customername.MaxNumKey = 0;
            ColumnDefinition emailto = new ColumnDefinition("emailto",DataType.CharType,255);
            emailto.Property = "_emailto";
            emailto.IsPrimary = false;
            emailto.IsIdentity = false;
            emailto.MaxNumKey = 0;
            ColumnDefinition flags = new ColumnDefinition("flags",DataType.IntegerType);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;

            // No indexes and no primary key are defined, so nothing here keeps rows unique.
            IndexDefinition[] aIndexes =
            {
            };
            // The column order here must stay in step with Columns.All and the mapping order in
            // InitializeColumns.
            return new TableDefinition("cisinfo",new ColumnDefinition[] { customername, emailto, flags },aIndexes,DbSpace.None,typeof(cisinfo));
        }
#region java java.sql.Types
        public static class Columns
        {
            /// <summary>
            /// Each column object is looked up by name in _tableDef, so each name must match a
            /// column defined in initTableDef.
            /// </summary>
            public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>("customername", _tableDef);
            public static readonly CharColumn EMAILTO = DatabaseColumn.Create<CharColumn>("emailto", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                CUSTOMERNAME, EMAILTO, FLAGS
            });

        }

        /// <summary>
        /// Holds the names the property setters pass for change tracking.
        /// </summary>
        public static class ColumnNames
        {
            public const string CUSTOMERNAME = "customername";
            public const string EMAILTO = "emailto";
            public const string FLAGS = "flags";
        }
#endregion
#endregion
    }
}
