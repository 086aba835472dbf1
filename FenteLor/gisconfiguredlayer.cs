/*
 * Maps one row of the gisconfiguredlayer table onto an object. Five private fields hold the column
 * values, and their properties pass every write to setFieldIfDifferent along with the column name.
 * Static setup runs in a fixed order: the outer type's initializer builds _tableDef through
 * initTableDef, and the nested Columns class reads _tableDef the first time it is touched, so each
 * column object binds to a definition that already exists. InitializeColumns ties each field by
 * reference to its Columns entry for the mapper. SetMaxnumKey fills the integer key only while it
 * is still zero.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Instances hold one row each, while _tableDef, Columns and ColumnNames are shared by every
    /// instance of the type.
    /// </summary>
    [Serializable]
    public sealed class gisconfiguredlayer: DataObject
    {
        /// <summary>
        /// Returns the single static definition built by initTableDef, so every instance reports
        /// the same columns and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Backing field for the primary key; zero is the not-yet-assigned state that SetMaxnumKey
        /// replaces.
        /// </summary>
        private long _gisconfiglayernum;
        public long gisconfiglayernum
        {
            get { return _gisconfiglayernum; }
            set { this.setFieldIfDifferent(ref _gisconfiglayernum, value, "gisconfiglayernum"); }
        }
        /// <summary>
        /// The string fields start from the shared default constant instead of null, and keep it
        /// until a setter or the mapper writes them.
        /// </summary>
        private string _layername = Default.ONBASE_DEFAULT_STRING;
        public string layername
        {
            get { return _layername; }
            set { this.setFieldIfDifferent(ref _layername, value, "layername"); }
        }
        private string _layerclassid = Default.ONBASE_DEFAULT_STRING;
        public string layerclassid
        {
            get { return _layerclassid; }
            set { this.setFieldIfDifferent(ref _layerclassid, value, "layerclassid"); }
        }
        private string _geostaticlinkattr = Default.ONBASE_DEFAULT_STRING;
        public string geostaticlinkattr
        {
            get { return _geostaticlinkattr; }
            set { this.setFieldIfDifferent(ref _geostaticlinkattr, value, "geostaticlinkattr"); }
        }
        private long _usergroupnum;
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { this.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        /// <summary>
        /// Caches typeof(gisconfiguredlayer).Name on first use. That is the class name, which
        /// matches the name given to the TableDefinition, so renaming the class changes this value
        /// as well.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(gisconfiguredlayer).Name); } }
        private static string _tableName;
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef, which the outer static initializer
            /// has already built. initTableDef must not reach into Columns, or this initializer
            /// would run while _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn GISCONFIGLAYERNUM = DatabaseColumn.Create<IntegerColumn>("gisconfiglayernum", _tableDef);
            public static readonly CharColumn LAYERNAME = DatabaseColumn.Create<CharColumn>("layername", _tableDef);
            public static readonly CharColumn LAYERCLASSID = DatabaseColumn.Create<CharColumn>("layerclassid", _tableDef);
            public static readonly CharColumn GEOSTATICLINKATTR = DatabaseColumn.Create<CharColumn>("geostaticlinkattr", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            /// <summary>
            /// All lists the five columns in the same order as the definition array and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GISCONFIGLAYERNUM, LAYERNAME, LAYERCLASSID, GEOSTATICLINKATTR, USERGROUPNUM });
        }
        /// <summary>
        /// Constant copies of the column names. They must stay spelled exactly as in initTableDef
        /// and Columns, because nothing here checks them against each other.
        /// </summary>
        public static class ColumnNames
        {
            public const string GISCONFIGLAYERNUM = "gisconfiglayernum";
            public const string LAYERNAME = "layername";
            public const string LAYERCLASSID = "layerclassid";
            public const string GEOSTATICLINKATTR = "geostaticlinkattr";
            public const string USERGROUPNUM = "usergroupnum";
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The map action passes each private field by reference, so the mapper reads and writes
        /// the backing fields directly rather than through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisconfiglayernum, Columns.GISCONFIGLAYERNUM);
                objectMapper.MapColumn(ref _layername, Columns.LAYERNAME);
                objectMapper.MapColumn(ref _layerclassid, Columns.LAYERCLASSID);
                objectMapper.MapColumn(ref _geostaticlinkattr, Columns.GEOSTATICLINKATTR);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }
        
        /// <summary>
        /// Ensures that the object is configured to Max Num Keys upon database commit.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //  Set standard maxnum-ed field.
            if (this.gisconfiglayernum == 0)
            {
                // Only a zero key is replaced, so an object whose key is already set keeps it, and
                // repeated calls generate at most one key. The new number comes from KeyGenerator
                // for this data source and the GISConfigLayerNum entry, and it goes through the
                // property setter like any other write.
                this.gisconfiglayernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISConfigLayerNum);
           }
        }

        /// <summary>
        /// Fixed at false; the key this class supplies is the one assigned in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// Runs once, from the _tableDef initializer. It builds five column definitions in field
        /// order, then one unique index on the key column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[5];
            cd[0] = new ColumnDefinition("gisconfiglayernum", DataType.Integer);
            cd[0].Property = "_gisconfiglayernum";
            // The key is the primary key but not an identity column. It is the only column given a
            // non-zero MaxNumKey; the rest use 0.
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 1136;


            // Char lengths cap layername at 65, layerclassid at 80 and geostaticlinkattr at 255
            // characters.
            cd[1] = new ColumnDefinition("layername", DataType.Char, 65);
            cd[1].Property = "_layername";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;


            cd[2] = new ColumnDefinition("layerclassid", DataType.Char, 80);
            cd[2].Property = "_layerclassid";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;


            cd[3] = new ColumnDefinition("geostaticlinkattr", DataType.Char, 255);
            cd[3].Property = "_geostaticlinkattr";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;


            cd[4] = new ColumnDefinition("usergroupnum", DataType.Integer);
            cd[4].Property = "_usergroupnum";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;


            // The single index covers only gisconfiglayernum and is marked unique, in line with
            // its primary-key role.
            IndexDefinition[] id = new IndexDefinition[1];
            id[0] = new IndexDefinition("gisconfiguredlayer1", new ColumnDefinition[] { cd[0] }, DbSpace.Data);
            id[0].IsUnique = true;

            // The table name here matches both TableName and the index name prefix, and the type
            // argument ties the definition back to this class.
            return new TableDefinition("gisconfiguredlayer", cd, id, DbSpace.Data, typeof(gisconfiguredlayer), "dranerel");
        }
    }
}
