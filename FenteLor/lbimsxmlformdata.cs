/*
 * Maps rows of the lbimsxmlformdata table, which hold a Varchar of up to 64000 characters of XML
 * form data next to an item number and a record number. initTableDef builds the schema once into
 * _tableDef, the Columns handles bind to it, and InitializeColumns passes each backing field by
 * reference to the data layer. Unlike the two user tables, both the table and its index are placed
 * in DbSpace.System. SetMaxnumKey is empty and no column is primary, so callers set both numbers.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using System.Linq;

namespace FenteLor
{
    [Serializable]
    public sealed class lbimsxmlformdata : DataObject
    {
        private long _itemnum;
        private long _recordnum;
        private static string _tableName;

        /// <summary>
        /// Constant declarations for columns
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>("recordnum", _tableDef);
            /// <summary>
            /// Uses VarcharColumn rather than CharColumn, matching its DataType.Varchar definition
            /// in initTableDef.
            /// </summary>
            public static readonly VarcharColumn XMLFORMDATA = DatabaseColumn.Create<VarcharColumn>("xmlformdata", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                ITEMNUM,
                RECORDNUM,
                XMLFORMDATA
            });

        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string RECORDNUM = "recordnum";
            public const string XMLFORMDATA = "xmlformdata";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Protected method to return the TableDefinition object 
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Static Field Declarations

		public long itemnum
		{
			get
			{
				return this._itemnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
			}
		}

		public long recordnum
		{
			get
			{
				return this._recordnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _recordnum, value, nameof(recordnum));
			}
		}

		public string xmlformdata
		{
			get
			{
				return this._xmlformdata;
			}
			set
			{
				// Passes the field by reference and the property name to the base class, like the
				// numeric setters.
				this.setFieldIfDifferent(ref _xmlformdata, value, nameof(xmlformdata));
			}
		}

        #endregion

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches the type name "lbimsxmlformdata", which matches the name passed to
                    // TableDefinition.
                    _tableName = typeof(lbimsxmlformdata).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Tells the data layer what columns we want to fetch from the database when 
        /// selecting into the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._recordnum, Columns.RECORDNUM);
                objectMapper.MapColumn(ref this._xmlformdata, Columns.XMLFORMDATA);
            });

        }

        /// <summary>
        /// Empty, because no column here has a nonzero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columndefinitionITEMNUM = new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionRECORDNUM = new ColumnDefinition("recordnum", DataType.Integer) { Property = "_recordnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            ColumnDefinition columndefinitionXMLFORMDATA = new ColumnDefinition("xmlformdata", DataType.Varchar, 64000) { Property = "_xmlformdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // Composite index with itemnum first and recordnum second, placed in DbSpace.System
            // like the table itself.
            IndexDefinition indexLBIMSXMLFORMDATA1 = new IndexDefinition("lbimsxmlformdata1", new ColumnDefinition[] { columndefinitionITEMNUM, columndefinitionRECORDNUM }, DbSpace.System);


            ColumnDefinition[] columns = { columndefinitionITEMNUM, columndefinitionRECORDNUM, columndefinitionXMLFORMDATA };

            IndexDefinition[] indexes = { indexLBIMSXMLFORMDATA1 };

            return new TableDefinition("lbimsxmlformdata", columns, indexes, DbSpace.System, typeof(lbimsxmlformdata), "dranerel");
        }

        #region Constructors

        /// <summary>
        /// Set to Default.ONBASE_DEFAULT_STRING before the constructor body runs, despite its
        /// position after the other members.
        /// </summary>
        private string _xmlformdata = Default.ONBASE_DEFAULT_STRING;

        public lbimsxmlformdata()
        {
        }
        #endregion

    }
}
