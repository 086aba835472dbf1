using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///Defines properties for the SAP Barcode Leg of the SAP Barcode Recognition system with VRS Elite and OnDemand
    ///Defines the destination group that submits the the sapbarcode table as well as
    ///customer icon overlay name in case SAP wants to use their own for demo purposes or light up their
    ///ICR "Superzone" icon instead of the default icon.
    ///
    /// </summary>
    [Serializable]
    public sealed class sapbarcodeconfig : DataObject
    {
        /// <summary>
        /// The property name is the primary key, so each setting appears at most once. It is
        /// limited to 40 characters.
        /// </summary>
        private string _property = Default.ONBASE_DEFAULT_STRING;
        private string _propvalue = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// definition of table for initialization
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Default constructor
        /// </summary>
        public sapbarcodeconfig() : base()
        {}

        /// <summary>
        /// Access GetTableDefinition
        /// </summary>
        /// <returns>tableDef</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// These names must match the ColumnDefinition names in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn PROPERTY = DatabaseColumn.Create<CharColumn>("property", _tableDef);
            public static readonly CharColumn PROPVALUE = DatabaseColumn.Create<CharColumn>("propvalue", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PROPERTY, 
                PROPVALUE});
        }

        /// <summary>
        /// These mirror Columns and must be kept in step with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROPERTY= "property";
            public const string PROPVALUE= "propvalue";
        }

        /// <summary>
        /// Property Name.
        /// </summary>
        public string property
        {
            get {return this._property;}
            set { setFieldIfDifferent(ref  _property, value, "property"); }
        }

        /// <summary>
        /// Property Value.
        /// </summary>
        public string propvalue
        {
            get {return this._propvalue;}
            set { setFieldIfDifferent(ref  _propvalue, value, "propvalue"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the TableName value for sapbarcodeconfig.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A concurrent first call only recomputes the same type name.
                if (_tableName == null)
                {
                    _tableName = typeof(sapbarcodeconfig).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the columns for the <see cref="sapbarcodeconfig" /> table. 
        /// </summary>
        /// <param name="builder">The builder for creating the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields are written by reference, bypassing the setters. Keep this in step with
            // initTableDef.
            builder.SetMapAction((objectMapper) => 
                {
                    objectMapper.MapColumn(ref _property, Columns.PROPERTY); 
                    objectMapper.MapColumn(ref _propvalue, Columns.PROPVALUE); 
                });
        }

        /// <summary>
        /// If key of this table is eligible for auto-generation,
        /// set the key field when saving.
        /// </summary>
        /// <param name="dataSourceName">data source name (config file key)</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // STORM managed table - no after-save key retrieval required.
                return false; 
            }            
        }

        internal static TableDefinition initTableDef()
        {
            // No separate index is declared, so the table relies on the primary key on property
            // for lookups by name.
            var columnDefProperty = new ColumnDefinition("property", DataType.CHARACTER, 40) { Property = "_property", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
            // Values are limited to 255 characters.
            var columnDefPropvalue = new ColumnDefinition("propvalue", DataType.CHARACTER, 255) { Property = "_propvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The index list is deliberately empty, and the primary key is the only key definition
            // for this table.
            IndexDefinition[] indexDefinitionList = {
};

            return new TableDefinition("sapbarcodeconfig",
                new[] {
                    columnDefProperty,
                    columnDefPropvalue,
},
                indexDefinitionList, DbSpace.INDEXES, typeof(sapbarcodeconfig), "dranerel");
        }
    }
}
