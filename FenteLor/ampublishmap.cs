/*
 * Maps one row of the ampublishmap table, five integer columns, onto a data object for the
 * Meldanix.Data layer. One static table definition built by initTableDef describes the column
 * types, the key and the indexes. GetTableDefinition hands that definition to the base class, and
 * the nested Columns class builds its typed column handles from it. InitializeColumns registers a
 * map action that binds each private field by reference to its handle, while the public setters
 * route writes through setFieldIfDifferent. SetMaxnumKey fills the key from the legacy key
 * generator only while it is still zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class ampublishmap : Meldanix.Data.DataObject
    {
        #region Protected Members
        /// <summary>
        /// Every instance returns the same static definition, so the schema exists once per type,
        /// not once per object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Private Members
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _ampublishmapnum;
        private long _ammeetingtypenum;
        private long _itemtypenum;
        private long _publishitemtypenum;
        private long _flags;
        private static string _tableName;
        #endregion
        #region DataObject Implementation
        public long ampublishmapnum
        {
            get
            {
                return _ampublishmapnum;
            }
            set
            {
                // The backing field goes in by reference together with its column name, so the
                // base helper can assign it itself; every setter below follows the same pattern.
                setFieldIfDifferent(ref _ampublishmapnum, value, "ampublishmapnum");
            }
        }

        public long ammeetingtypenum
        {
            get
            {
                return _ammeetingtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _ammeetingtypenum, value, "ammeetingtypenum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public long publishitemtypenum
        {
            get
            {
                return _publishitemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _publishitemtypenum, value, "publishitemtypenum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }


        public static string TableName
        {
            get
            {
                // Caches the CLR type name, which equals the "ampublishmap" string passed to
                // TableDefinition in initTableDef. Renaming the class would change this value but
                // leave the definition's name as it is.
                if (_tableName == null)
                {
					_tableName =
					typeof(ampublishmap).Name;
				}
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda pairs each backing field, by reference, with its handle in Columns. A
            // field paired with the wrong handle would be read from and written to the wrong
            // column.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ampublishmapnum, Columns.AMPUBLISHMAPNUM);
                objectMapper.MapColumn(ref _ammeetingtypenum, Columns.AMMEETINGTYPENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _publishitemtypenum, Columns.PUBLISHITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Typed handles created by name against _tableDef; each name repeats a ColumnDefinition
        /// name from initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AMPUBLISHMAPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ampublishmapnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMMEETINGTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ammeetingtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PUBLISHITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("publishitemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All gathers the five handles declared above it. Static fields initialize in text
            /// order, so All must stay below them, or it would collect nulls.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { AMPUBLISHMAPNUM, AMMEETINGTYPENUM, ITEMTYPENUM, PUBLISHITEMTYPENUM, FLAGS });
        }
        /// <summary>
        /// The same names as compile-time constants. They repeat the literals in Columns and
        /// initTableDef, so renaming a column means changing all three places and the Property
        /// string.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMPUBLISHMAPNUM = "ampublishmapnum";
            public const string AMMEETINGTYPENUM = "ammeetingtypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string PUBLISHITEMTYPENUM = "publishitemtypenum";
            public const string FLAGS = "flags";
        }

        #endregion

        #region Constructors

        public ampublishmap()
        {
        }

        #endregion
        #region Maxnum methods
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key that is already set, for example 42, is kept as it is. Only 0 triggers
            // generation, so a row built with an explicit key is not renumbered.
            if (this.ampublishmapnum == 0)
            {
                this.ampublishmapnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMPublishMapNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region TableDefinition Initialization

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Array positions matter: the index definitions below pick their columns by position,
            // so reordering this array changes which column each index covers.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("ampublishmapnum", Meldanix.Data.DataType.Integer);
            // Property names the private backing field exactly. Renaming the field without
            // changing this string leaves it naming a field that no longer exists.
            columns[0].Property = "_ampublishmapnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key carries a nonzero MaxNumKey; every other column has 0.
            // IsIdentity is false throughout, and the key value is assigned in SetMaxnumKey.
            columns[0].MaxNumKey = 935;
            columns[1] = new Meldanix.Data.ColumnDefinition("ammeetingtypenum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_ammeetingtypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_itemtypenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("publishitemtypenum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_publishitemtypenum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;        
    
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            // The key gets a unique index. ampublishmap2 covers ammeetingtypenum alone and is
            // never marked unique.
            indexes[0] = new Meldanix.Data.IndexDefinition("ampublishmap1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.SearchIndex);
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("ampublishmap2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.SearchIndex);
			
			string filegroup = "dranerel";
            // The table and both indexes are placed in DbSpace.SearchIndex, whereas the roll-call
            // and section-text tables use DbSpace.MetaData. All four tables share the same
            // filegroup string.
            return new Meldanix.Data.TableDefinition("ampublishmap", columns, indexes, Meldanix.Data.DbSpace.SearchIndex, typeof(ampublishmap), filegroup);
        }
        #endregion
    }
}
