/*
 * Maps one row of the gisesrifeaturelayerfld table onto an object. Its own integer key is
 * gisesrilayrfldnum, alongside a name, an integer type, an alias, and a gisesriftrlayrnum column
 * whose name and type match the key of the gisesrifeaturelayer table. Property setters pass writes
 * to setFieldIfDifferent, while InitializeColumns lets the mapper fill the backing fields by
 * reference. initTableDef builds the shared definition before the nested Columns class reads it.
 * SetMaxnumKey assigns a generated key only to a row whose key is still zero.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Each instance is one row; the schema objects below are static and shared by all rows.
    /// </summary>
    [Serializable]
    public sealed class gisesrifeaturelayerfld: DataObject
    {
        /// <summary>
        /// Returns the static definition, so every row of this type reports the same columns and
        /// index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key backing field; zero marks an object that still needs a key from
        /// SetMaxnumKey.
        /// </summary>
        private long _gisesrilayrfldnum;
        public long gisesrilayrfldnum
        {
            get { return _gisesrilayrfldnum; }
            set { this.setFieldIfDifferent(ref _gisesrilayrfldnum, value, "gisesrilayrfldnum"); }
        }
        private string _gisesrilayrfldname = Default.ONBASE_DEFAULT_STRING;
        public string gisesrilayrfldname
        {
            get { return _gisesrilayrfldname; }
            set { this.setFieldIfDifferent(ref _gisesrilayrfldname, value, "gisesrilayrfldname"); }
        }
        private long _gisesrifeaturelayrtype;
        public long gisesrifeaturelayrtype
        {
            get { return _gisesrifeaturelayrtype; }
            set { this.setFieldIfDifferent(ref _gisesrifeaturelayrtype, value, "gisesrifeaturelayrtype"); }
        }
        private string _gisesrifeaturelayralias = Default.ONBASE_DEFAULT_STRING;
        public string gisesrifeaturelayralias
        {
            get { return _gisesrifeaturelayralias; }
            set { this.setFieldIfDifferent(ref _gisesrifeaturelayralias, value, "gisesrifeaturelayralias"); }
        }
        /// <summary>
        /// Integer value that shares its column name with the key of gisesrifeaturelayer. Here it
        /// is an ordinary column: not primary and not covered by any index in initTableDef.
        /// </summary>
        private long _gisesriftrlayrnum;
        public long gisesriftrlayrnum
        {
            get { return _gisesriftrlayrnum; }
            set { this.setFieldIfDifferent(ref _gisesriftrlayrnum, value, "gisesriftrlayrnum"); }
        }

        /// <summary>
        /// Caches the class name on first use; it matches the table name passed to TableDefinition.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(gisesrifeaturelayerfld).Name); } }
        private static string _tableName;
        public static class Columns
        {
            /// <summary>
            /// Columns are created against _tableDef after the outer type initializer has built it.
            /// Any use of Columns from inside initTableDef would run these initializers against a
            /// null definition.
            /// </summary>
            public static readonly IntegerColumn GISESRILAYRFLDNUM = DatabaseColumn.Create<IntegerColumn>("gisesrilayrfldnum", _tableDef);
            public static readonly CharColumn GISESRILAYRFLDNAME = DatabaseColumn.Create<CharColumn>("gisesrilayrfldname", _tableDef);
            public static readonly IntegerColumn GISESRIFEATURELAYRTYPE = DatabaseColumn.Create<IntegerColumn>("gisesrifeaturelayrtype", _tableDef);
            public static readonly CharColumn GISESRIFEATURELAYRALIAS = DatabaseColumn.Create<CharColumn>("gisesrifeaturelayralias", _tableDef);
            public static readonly IntegerColumn GISESRIFTRLAYRNUM = DatabaseColumn.Create<IntegerColumn>("gisesriftrlayrnum", _tableDef);
            /// <summary>
            /// All keeps the five columns in definition order, key first and gisesriftrlayrnum
            /// last.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GISESRILAYRFLDNUM, GISESRILAYRFLDNAME, GISESRIFEATURELAYRTYPE, GISESRIFEATURELAYRALIAS, GISESRIFTRLAYRNUM });
        }
        /// <summary>
        /// Literal copies of the same names, to be kept identical to those in initTableDef and
        /// Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string GISESRILAYRFLDNUM = "gisesrilayrfldnum";
            public const string GISESRILAYRFLDNAME = "gisesrilayrfldname";
            public const string GISESRIFEATURELAYRTYPE = "gisesrifeaturelayrtype";
            public const string GISESRIFEATURELAYRALIAS = "gisesrifeaturelayralias";
            public const string GISESRIFTRLAYRNUM = "gisesriftrlayrnum";
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Binds each backing field by reference, so mapped loads write the fields directly and
        /// skip the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisesrilayrfldnum, Columns.GISESRILAYRFLDNUM);
                objectMapper.MapColumn(ref _gisesrilayrfldname, Columns.GISESRILAYRFLDNAME);
                objectMapper.MapColumn(ref _gisesrifeaturelayrtype, Columns.GISESRIFEATURELAYRTYPE);
                objectMapper.MapColumn(ref _gisesrifeaturelayralias, Columns.GISESRIFEATURELAYRALIAS);
                objectMapper.MapColumn(ref _gisesriftrlayrnum, Columns.GISESRIFTRLAYRNUM);
            });
        }
        
        /// <summary>
        /// Ensures that the object is configured to Max Num Keys upon database commit.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //  Set standard maxnum-ed field.
            if (this.gisesrilayrfldnum == 0)
            {
                // A zero key is replaced from KeyGenerator for this data source and the
                // GISEsriFeatureLayerFieldNum entry. A non-zero key is kept, so a second call does
                // nothing. The write goes through the property setter.
                this.gisesrilayrfldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISEsriFeatureLayerFieldNum);
           }
        }

        /// <summary>
        /// Returns false; this type relies on SetMaxnumKey for its key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// Builds the five column definitions in field order, then one unique index over the key
        /// column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[5];
            cd[0] = new ColumnDefinition("gisesrilayrfldnum", DataType.Integer);
            cd[0].Property = "_gisesrilayrfldnum";
            // The first column is the primary key and the only one with a non-zero MaxNumKey.
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 1141;


            // The field name and alias columns are both capped at 65 characters.
            cd[1] = new ColumnDefinition("gisesrilayrfldname", DataType.Char, 65);
            cd[1].Property = "_gisesrilayrfldname";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;


            cd[2] = new ColumnDefinition("gisesrifeaturelayrtype", DataType.Integer);
            cd[2].Property = "_gisesrifeaturelayrtype";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;


            cd[3] = new ColumnDefinition("gisesrifeaturelayralias", DataType.Char, 65);
            cd[3].Property = "_gisesrifeaturelayralias";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;


            // The last column is a plain integer with no key or MaxNumKey settings of its own.
            cd[4] = new ColumnDefinition("gisesriftrlayrnum", DataType.Integer);
            cd[4].Property = "_gisesriftrlayrnum";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;


            // The only index is unique and covers gisesrilayrfldnum alone; gisesriftrlayrnum has
            // no index in this definition.
            IndexDefinition[] id = new IndexDefinition[1];
            id[0] = new IndexDefinition("gisesrifeaturelayerfld1", new ColumnDefinition[] { cd[0] }, DbSpace.Data);
            id[0].IsUnique = true;

            // Combines the table name, columns, index and owning type into the one shared
            // definition.
            return new TableDefinition("gisesrifeaturelayerfld", cd, id, DbSpace.Data, typeof(gisesrifeaturelayerfld), "dranerel");
        }
    }
}
