/*
 * Describes one row of the giswebpageconfiguration table as a DataObject. initTableDef builds a
 * static TableDefinition once, at type initialization, with four columns and two indexes, and the
 * Columns objects are bound to that definition. InitializeColumns gives the mapper a delegate that
 * pairs each private field, by ref, with its column. Setters write through setFieldIfDifferent,
 * and SetMaxnumKey fills the primary key from the legacy key generator only while it is still
 * zero.
 */
using System;
using System.Data.Common;
using Microsoft.Extensions.Logging;

using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable]
	public sealed class giswebpageconfiguration : DataObject
	{
		// Storage variables

		private long _giswebpageconfnum;
		private long _gisconfiglayernum;
        /// <summary>
        /// String fields start at the shared default string instead of null, so a new, unmapped
        /// object already carries that value.
        /// </summary>
        private string _webpagedisplayname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _baseurl = Common.Default.ONBASE_DEFAULT_STRING;

        // TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Table name
        private static string _tableName;

		public giswebpageconfiguration()
		{
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public readonly static IntegerColumn GISWEBPAGECONFNUM = DatabaseColumn.Create<IntegerColumn>("giswebpageconfnum", _tableDef);
            public readonly static IntegerColumn GISCONFIGLAYERNUM = DatabaseColumn.Create<IntegerColumn>("gisconfiglayernum", _tableDef);
            public readonly static CharColumn   WEBPAGEDISPLAYNAME = DatabaseColumn.Create<CharColumn>  ("webpagedisplayname", _tableDef);
            public readonly static CharColumn   BASEURL            = DatabaseColumn.Create<CharColumn>  ("baseurl", _tableDef);
            public readonly static AllColumns   All                = DatabaseColumn.Create(new DatabaseColumn[] { GISWEBPAGECONFNUM, GISCONFIGLAYERNUM, WEBPAGEDISPLAYNAME, BASEURL, });
        }

        /// <summary>
        /// Plain constants that must match, by hand, the literals in initTableDef, Columns and the
        /// setters.
        /// </summary>
        public static class ColumnNames
        {
            public const string GISWEBPAGECONFNUM = "giswebpageconfnum";
            public const string GISCONFIGLAYERNUM = "gisconfiglayernum";
            public const string WEBPAGEDISPLAYNAME = "webpagedisplayname";
            public const string BASEURL = "baseurl";
        }

		public long giswebpageconfnum
		{
			get { return _giswebpageconfnum; }
			set { setFieldIfDifferent(ref _giswebpageconfnum, value, "giswebpageconfnum"); }
		}

		public long gisconfiglayernum
		{
			get { return _gisconfiglayernum; }
			set { setFieldIfDifferent(ref _gisconfiglayernum, value, "gisconfiglayernum"); }
		}

		public string webpagedisplayname
		{
			get { return _webpagedisplayname; }
			set { setFieldIfDifferent(ref _webpagedisplayname, value, "webpagedisplayname"); }
		}

		public string baseurl
		{
			get { return _baseurl; }
			set { setFieldIfDifferent(ref _baseurl, value, "baseurl"); }
		}

        /// <summary>
        /// Caches the CLR type name, which matches the table name literal in initTableDef only as
        /// long as the class keeps its name. If two threads race on the first read, each computes
        /// the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName != null) return _tableName;
                _tableName = typeof(giswebpageconfiguration).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a backing field, by ref, with its column object. A field
            // left out here would not be mapped by this delegate.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _giswebpageconfnum, Columns.GISWEBPAGECONFNUM);
                    objectMapper.MapColumn(ref _gisconfiglayernum, Columns.GISCONFIGLAYERNUM);
                    objectMapper.MapColumn(ref _webpagedisplayname, Columns.WEBPAGEDISPLAYNAME);
                    objectMapper.MapColumn(ref _baseurl, Columns.BASEURL);
                });
        }


        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet, so an existing key is kept and a second
            // call does nothing. For example, a new object with giswebpageconfnum 0 gets a
            // generated key, while one loaded with 12 keeps 12.
            if (this.giswebpageconfnum == 0)
            {
                this.giswebpageconfnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISWebPageConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Setup the columns objects
            ColumnDefinition[] columns = new ColumnDefinition[4];
            // Property names the private backing field as a string, so renaming a field means
            // updating it here. This is the only primary column and the only one with a nonzero
            // MaxNumKey.
            columns[0] = new ColumnDefinition("giswebpageconfnum", DataType.Integer);
            	columns[0].Property = "_giswebpageconfnum";
            	columns[0].IsPrimary = true;
            	columns[0].IsIdentity = false;
       		    columns[0].MaxNumKey = 1139;
            columns[1] = new ColumnDefinition("gisconfiglayernum", DataType.Integer);
            	columns[1].Property = "_gisconfiglayernum";
            	columns[1].IsPrimary = false;
            	columns[1].IsIdentity = false;
            	columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("webpagedisplayname", DataType.Char, 65);
            	columns[2].Property = "_webpagedisplayname";
            	columns[2].IsPrimary = false;
            	columns[2].IsIdentity = false;
            	columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("baseurl", DataType.Char, 250);
            	columns[3].Property = "_baseurl";
            	columns[3].IsPrimary = false;
            	columns[3].IsIdentity = false;
            	columns[3].MaxNumKey = 0;

            // Setup the index objects
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Only this first index, on the primary key, is marked unique. The second covers
            // gisconfiglayernum alone.
            indexes[0] = new IndexDefinition("giswebpageconfiguration1", new ColumnDefinition[] { columns[0] }, DbSpace.TABLE);
            	indexes[0].IsUnique = true;
            indexes[1] = new IndexDefinition("giswebpageconfiguration2", new ColumnDefinition[] { columns[1] }, DbSpace.TABLE);

            // Create the table definition
            return new TableDefinition("giswebpageconfiguration", columns, indexes, DbSpace.TABLE, typeof(giswebpageconfiguration), "dranerel");
        }

	}
}
