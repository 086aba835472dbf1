/*
 * Maps one row of the gisfoldertypes table onto an object. The row holds four integer columns and
 * one text column, and its key, gisfoldertypesnum, is the last column rather than the first.
 * foldertypenum, childfoldertypenum and gisconfiglayernum are ordinary integers; the last shares
 * its name and type with the key of the gisconfiguredlayer table. Setters pass writes to
 * setFieldIfDifferent, and the mapper bound in InitializeColumns fills the fields by reference.
 * initTableDef builds the shared definition before Columns reads it. SetMaxnumKey fills only the
 * key column, and only while it is zero.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Instances are rows; the definition, Columns and ColumnNames are static and shared by all of
    /// them.
    /// </summary>
    [Serializable]
    public sealed class gisfoldertypes: DataObject
    {
        /// <summary>
        /// Returns the single static definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// foldertypenum comes first but is not the key. Its index, gisfoldertypes1, does not set
        /// IsUnique.
        /// </summary>
        private long _foldertypenum;
        public long foldertypenum
        {
            get { return _foldertypenum; }
            set { this.setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
        }
        /// <summary>
        /// Holds a value that shares its name and type with the key of gisconfiguredlayer. This
        /// definition gives it an index but no constraint.
        /// </summary>
        private long _gisconfiglayernum;
        public long gisconfiglayernum
        {
            get { return _gisconfiglayernum; }
            set { this.setFieldIfDifferent(ref _gisconfiglayernum, value, "gisconfiglayernum"); }
        }
        private long _childfoldertypenum;
        public long childfoldertypenum
        {
            get { return _childfoldertypenum; }
            set { this.setFieldIfDifferent(ref _childfoldertypenum, value, "childfoldertypenum"); }
        }
        private string _folderurllinkname = Default.ONBASE_DEFAULT_STRING;
        public string folderurllinkname
        {
            get { return _folderurllinkname; }
            set { this.setFieldIfDifferent(ref _folderurllinkname, value, "folderurllinkname"); }
        }
        /// <summary>
        /// The primary key field, declared last. Zero here means unassigned, and SetMaxnumKey
        /// checks this field, not foldertypenum.
        /// </summary>
        private long _gisfoldertypesnum;
        public long gisfoldertypesnum
        {
            get { return _gisfoldertypesnum; }
            set { this.setFieldIfDifferent(ref _gisfoldertypesnum, value, "gisfoldertypesnum"); }
        }

        /// <summary>
        /// Caches the class name, which matches the table name given to TableDefinition.
        /// </summary>
        public static string TableName { get { return _tableName ?? (_tableName = typeof(gisfoldertypes).Name); } }
        private static string _tableName;
        public static class Columns
        {
            /// <summary>
            /// Each column object binds to _tableDef, which is already built by the outer type
            /// initializer. initTableDef must not touch Columns, or these would see null.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn GISCONFIGLAYERNUM = DatabaseColumn.Create<IntegerColumn>("gisconfiglayernum", _tableDef);
            public static readonly IntegerColumn CHILDFOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("childfoldertypenum", _tableDef);
            public static readonly CharColumn FOLDERURLLINKNAME = DatabaseColumn.Create<CharColumn>("folderurllinkname", _tableDef);
            public static readonly IntegerColumn GISFOLDERTYPESNUM = DatabaseColumn.Create<IntegerColumn>("gisfoldertypesnum", _tableDef);
            /// <summary>
            /// All follows definition order, so the key column comes last in this list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FOLDERTYPENUM, GISCONFIGLAYERNUM, CHILDFOLDERTYPENUM, FOLDERURLLINKNAME, GISFOLDERTYPESNUM });
        }
        /// <summary>
        /// Literal names kept identical to those in initTableDef and Columns; no code checks that
        /// they agree.
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string GISCONFIGLAYERNUM = "gisconfiglayernum";
            public const string CHILDFOLDERTYPENUM = "childfoldertypenum";
            public const string FOLDERURLLINKNAME = "folderurllinkname";
            public const string GISFOLDERTYPESNUM = "gisfoldertypesnum";
        }

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Fields are bound by reference, so mapped loads bypass the property setters and write the
        /// backing fields directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _gisconfiglayernum, Columns.GISCONFIGLAYERNUM);
                objectMapper.MapColumn(ref _childfoldertypenum, Columns.CHILDFOLDERTYPENUM);
                objectMapper.MapColumn(ref _folderurllinkname, Columns.FOLDERURLLINKNAME);
                objectMapper.MapColumn(ref _gisfoldertypesnum, Columns.GISFOLDERTYPESNUM);
            });
        }
        
        /// <summary>
        /// Ensures that the object is configured to Max Num Keys upon database commit.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //  Set standard maxnum-ed field.
            if (this.gisfoldertypesnum == 0)
            {
                // Replaces only a zero gisfoldertypesnum, so a row that already has a key keeps
                // it. The number comes from KeyGenerator for this data source and the
                // GISFolderTypesNum entry, and is written through the property.
                this.gisfoldertypesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISFolderTypesNum);
           }
        }

        /// <summary>
        /// Fixed at false; key assignment here is SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// Builds five column definitions in field order, with the primary key at index 4, and then
        /// three single-column indexes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cd = new ColumnDefinition[5];
            cd[0] = new ColumnDefinition("foldertypenum", DataType.Integer);
            cd[0].Property = "_foldertypenum";
            // The first three columns are neither primary nor keyed, and all use MaxNumKey 0.
            cd[0].IsPrimary = false;
            cd[0].IsIdentity = false;
            cd[0].MaxNumKey = 0;


            cd[1] = new ColumnDefinition("gisconfiglayernum", DataType.Integer);
            cd[1].Property = "_gisconfiglayernum";
            cd[1].IsPrimary = false;
            cd[1].IsIdentity = false;
            cd[1].MaxNumKey = 0;


            cd[2] = new ColumnDefinition("childfoldertypenum", DataType.Integer);
            cd[2].Property = "_childfoldertypenum";
            cd[2].IsPrimary = false;
            cd[2].IsIdentity = false;
            cd[2].MaxNumKey = 0;


            // The folder link name is the only text column, capped at 65 characters.
            cd[3] = new ColumnDefinition("folderurllinkname", DataType.Char, 65);
            cd[3].Property = "_folderurllinkname";
            cd[3].IsPrimary = false;
            cd[3].IsIdentity = false;
            cd[3].MaxNumKey = 0;


            cd[4] = new ColumnDefinition("gisfoldertypesnum", DataType.Integer);
            cd[4].Property = "_gisfoldertypesnum";
            // This last column is the primary key and the only one with a non-zero MaxNumKey.
            cd[4].IsPrimary = true;
            cd[4].IsIdentity = false;
            cd[4].MaxNumKey = 1153;


            // The three indexes cover foldertypenum, gisconfiglayernum and the key, each on its
            // own. Only the third sets IsUnique.
            IndexDefinition[] id = new IndexDefinition[3];
            id[0] = new IndexDefinition("gisfoldertypes1", new ColumnDefinition[] { cd[0] }, DbSpace.Data);

            id[1] = new IndexDefinition("gisfoldertypes2", new ColumnDefinition[] { cd[1] }, DbSpace.Data);

            // gisfoldertypes3 indexes cd[4], the key, so inserting a reordered column list would
            // shift these positional references.
            id[2] = new IndexDefinition("gisfoldertypes3", new ColumnDefinition[] { cd[4] }, DbSpace.Data);
            id[2].IsUnique = true;

            // Ties the table name, columns, indexes and owning type into the definition every
            // instance returns.
            return new TableDefinition("gisfoldertypes", cd, id, DbSpace.Data, typeof(gisfoldertypes), "dranerel");
        }
    }
}
