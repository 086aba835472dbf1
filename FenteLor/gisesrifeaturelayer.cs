/*
 * Maps one row of the gisesrifeaturelayer table onto an object with six columns: an integer key,
 * two text names, an integer layertypesource, a URL string and an integer flags value. Property
 * setters pass each write to setFieldIfDifferent along with the column name. The mapper, bound in
 * InitializeColumns, writes the private fields directly. The static definition is built by
 * initTableDef before the nested Columns class reads it, which fixes the order of static setup.
 * SetMaxnumKey fills the key from the key generator only while it is zero.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Instances hold one row each; the table definition and the column lists are static and
    /// shared.
    /// </summary>
    [Serializable]
    public sealed class gisesrifeaturelayer: DataObject
    {
        /// <summary>
        /// Every instance returns the same static _tableDef; nothing about the schema varies per
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key backing field; zero means unassigned and is the only value SetMaxnumKey
        /// overwrites.
        /// </summary>
        private long _gisesriftrlayrnum;
        public long gisesriftrlayrnum
        {
            get { return _gisesriftrlayrnum; }
            set { this.setFieldIfDifferent(ref _gisesriftrlayrnum, value, "gisesriftrlayrnum"); }
        }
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
        /// <summary>
        /// layertypesource and flags are stored as plain Integer columns; this class does not
        /// interpret their values.
        /// </summary>
        private long _layertypesource;
        public long layertypesource
        {
            get { return _layertypesource; }
            set { this.setFieldIfDifferent(ref _layertypesource, value, "layertypesource"); }
        }
        /// <summary>
        /// The URL field starts from the shared default string constant, not null, like the other
        /// text fields.
        /// </summary>
        private string _featurelayerurl = Default.ONBASE_DEFAULT_STRING;
        public string featurelayerurl
        {
            get { return _featurelayerurl; }
            set { this.setFieldIfDifferent(ref _featurelayerurl, value, "featurelayerurl"); }
        }
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Caches the class name on first access; it equals the table name passed to
        /// TableDefinition in initTableDef.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(gisesrifeaturelayer).Name); } }
        private static string _tableName;
        public static class Columns
        {
            /// <summary>
            /// Column objects bind to _tableDef, which the outer type initializer has built by the
            /// time Columns is first read. initTableDef must not use Columns, or these initializers
            /// would see a null definition.
            /// </summary>
            public static readonly IntegerColumn GISESRIFTRLAYRNUM = DatabaseColumn.Create<IntegerColumn>("gisesriftrlayrnum", _tableDef);
            public static readonly CharColumn LAYERNAME = DatabaseColumn.Create<CharColumn>("layername", _tableDef);
            public static readonly CharColumn LAYERCLASSID = DatabaseColumn.Create<CharColumn>("layerclassid", _tableDef);
            public static readonly IntegerColumn LAYERTYPESOURCE = DatabaseColumn.Create<IntegerColumn>("layertypesource", _tableDef);
            public static readonly CharColumn FEATURELAYERURL = DatabaseColumn.Create<CharColumn>("featurelayerurl", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds the six columns in definition order, with the key first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GISESRIFTRLAYRNUM, LAYERNAME, LAYERCLASSID, LAYERTYPESOURCE, FEATURELAYERURL, FLAGS });
        }
        /// <summary>
        /// String copies of the column names. They have to match the names in initTableDef and
        /// Columns exactly, since no code cross-checks them.
        /// </summary>
        public static class ColumnNames
        {
            public const string GISESRIFTRLAYRNUM = "gisesriftrlayrnum";
            public const string LAYERNAME = "layername";
            public const string LAYERCLASSID = "layerclassid";
            public const string LAYERTYPESOURCE = "layertypesource";
            public const string FEATURELAYERURL = "featurelayerurl";
            public const string FLAGS = "flags";
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each field is passed by reference, so values loaded by the mapper land in the backing
        /// fields without passing through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisesriftrlayrnum, Columns.GISESRIFTRLAYRNUM);
                objectMapper.MapColumn(ref _layername, Columns.LAYERNAME);
                objectMapper.MapColumn(ref _layerclassid, Columns.LAYERCLASSID);
                objectMapper.MapColumn(ref _layertypesource, Columns.LAYERTYPESOURCE);
                objectMapper.MapColumn(ref _featurelayerurl, Columns.FEATURELAYERURL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Ensures that the object is configured to Max Num Keys upon database commit.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //  Set standard maxnum-ed field.
            if (this.gisesriftrlayrnum == 0)
            {
                // The key is generated only when it is still zero, so calling this twice, or on an
                // object that already has a key, leaves the existing number alone. The value comes
                // from KeyGenerator for the given data source and the GISEsriFeatureLayerNum
                // entry, and is written through the property.
                this.gisesriftrlayrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISEsriFeatureLayerNum);
           }
        }

        /// <summary>
        /// Always false for this class; key assignment is left to SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// Builds six column definitions in the same order as the fields and the map action, then
        /// one unique index on the key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[6];
            cd[0] = new ColumnDefinition("gisesriftrlayrnum", DataType.Integer);
            cd[0].Property = "_gisesriftrlayrnum";
            // Only the first column is primary and carries a non-zero MaxNumKey; every other
            // column has IsPrimary false and MaxNumKey 0.
            cd[0].IsPrimary = true;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 1140;


            cd[1] = new ColumnDefinition("layername", DataType.Char, 65);
            cd[1].Property = "_layername";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;


            // layerclassid is limited to 80 characters, against 65 for layername.
            cd[2] = new ColumnDefinition("layerclassid", DataType.Char, 80);
            cd[2].Property = "_layerclassid";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;


            cd[3] = new ColumnDefinition("layertypesource", DataType.Integer);
            cd[3].Property = "_layertypesource";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;


            // featurelayerurl is the longest text column here, capped at 200 characters.
            cd[4] = new ColumnDefinition("featurelayerurl", DataType.Char, 200);
            cd[4].Property = "_featurelayerurl";
            cd[4].IsPrimary = false;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 0;


            cd[5] = new ColumnDefinition("flags", DataType.Integer);
            cd[5].Property = "_flags";
            cd[5].IsPrimary = false;
            cd[5].IsIdentity = false;
            cd[5].MaxNumKey = 0;


            // One index, on gisesriftrlayrnum alone, marked unique to match the primary key.
            IndexDefinition[] id = new IndexDefinition[1];
            id[0] = new IndexDefinition("gisesrifeaturelayer1", new ColumnDefinition[] { cd[0] }, DbSpace.Data);
            id[0].IsUnique = true;

            // The name, the column and index arrays, and the owning type are combined into the one
            // definition every instance shares.
            return new TableDefinition("gisesrifeaturelayer", cd, id, DbSpace.Data, typeof(gisesrifeaturelayer), "dranerel");
        }
    }
}
