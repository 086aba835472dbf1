/*
 * Maps one row of the entityappsettings table: a long key, a long entity type number, two string
 * fields and a long flags field. Each field sits behind a property whose setter goes through the
 * base class's setFieldIfDifferent. A static TableDefinition from initTableDef feeds
 * GetTableDefinition and the nested Columns objects, and InitializeColumns binds the backing
 * fields to those columns by reference. SetMaxnumKey fills a zero etappsettingnum with a key from
 * KeyGenerator for the given data source, so a new object gets its key there, while a preset key
 * is kept.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Only the five instance fields vary per object; the table definition, table name and column
    /// objects are static and shared.
    /// </summary>
    [Serializable]
    public sealed class entityappsettings : DataObject
    {
        /// <summary>
        /// Primary key; SetMaxnumKey treats 0 as "no key yet" and replaces it.
        /// </summary>
        private long _etappsettingnum;
        /// <summary>
        /// Indexed by entityappsettings2, which, unlike entityappsettings1, is not marked unique in
        /// initTableDef.
        /// </summary>
        private long _entitytypenum;
        private string _etsettingname = Common.Default.ONBASE_DEFAULT_STRING; // Default value for this field
        private string _etsettingvalue = Common.Default.ONBASE_DEFAULT_STRING; // Default value for this field
        private long _flags;
        /// <summary>
        /// Returns the shared static definition built by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Setters here leave the type argument to setFieldIfDifferent to be inferred from the
        /// field; otherwise the call is the same: the field by reference, the new value and the
        /// column name.
        /// </summary>
        public long etappsettingnum
        {
            get
            {
                return _etappsettingnum;
            }

            set
            {
                setFieldIfDifferent(ref _etappsettingnum, value, "etappsettingnum");
            }
        }

        public long entitytypenum
        {
            get
            {
                return _entitytypenum;
            }

            set
            {
                setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum");
            }
        }

        /// <summary>
        /// Defined as a Char column of length 100 in initTableDef; etsettingvalue's column allows
        /// 255.
        /// </summary>
        public string etsettingname
        {
            get
            {
                return _etsettingname;
            }

            set
            {
                setFieldIfDifferent(ref _etsettingname, value, "etsettingname");
            }
        }

        public string etsettingvalue
        {
            get
            {
                return _etsettingvalue;
            }

            set
            {
                setFieldIfDifferent(ref _etsettingvalue, value, "etsettingvalue");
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
        static string _tableName = null;

        /// <summary>
        /// Lazily set to the class name "entityappsettings", the same name passed to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(entityappsettings).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Created from _tableDef, so first use triggers the outer static initialization and thus
        /// initTableDef. The two CharColumns match the Char definitions, and the other three are
        /// IntegerColumn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ETAPPSETTINGNUM = DatabaseColumn.Create<IntegerColumn>("etappsettingnum", _tableDef);
            public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
            public static readonly CharColumn ETSETTINGNAME = DatabaseColumn.Create<CharColumn>("etsettingname", _tableDef);
            public static readonly CharColumn ETSETTINGVALUE = DatabaseColumn.Create<CharColumn>("etsettingvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All known columns in the entityappsettings table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                ETAPPSETTINGNUM,
                ENTITYTYPENUM,
                ETSETTINGNAME,
                ETSETTINGVALUE,
                FLAGS });
        }

        public static class ColumnNames
        {
            public const string ETAPPSETTINGNUM = "etappsettingnum";
            public const string ENTITYTYPENUM = "entitytypenum";
            public const string ETSETTINGNAME = "etsettingname";
            public const string ETSETTINGVALUE = "etsettingvalue";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Binds the five backing fields by reference, in the same order as the definition's
        /// columns array.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _etappsettingnum, Columns.ETAPPSETTINGNUM);
                objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
                objectMapper.MapColumn(ref _etsettingname, Columns.ETSETTINGNAME);
                objectMapper.MapColumn(ref _etsettingvalue, Columns.ETSETTINGVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set maxnum key and send to key generation
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: a new object with etappsettingnum 0 receives a
            // generated key, while one already holding 15 keeps 15.
            if (this.etappsettingnum == 0)
            {
                // Assigns through the property, so the generated key passes through
                // setFieldIfDifferent like any other write; dataSourceName and
                // LegacyKeys.ETAppSettingNum go straight to KeyGenerator.GenerateLegacyKey.
                this.etappsettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ETAppSettingNum);
            }

            return;
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the five column definitions, where each Property string names a backing field and
        /// must follow any rename. Only etappsettingnum is primary, and no column is an identity
        /// column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition etappsettingnum = new ColumnDefinition("etappsettingnum", DataType.Long);
            etappsettingnum.Property = "_etappsettingnum";
            etappsettingnum.IsPrimary = true;
            etappsettingnum.IsIdentity = false;
            // The only nonzero MaxNumKey in this definition, set on the primary key column that
            // SetMaxnumKey fills.
            etappsettingnum.MaxNumKey = 632;

            ColumnDefinition entitytypenum = new ColumnDefinition("entitytypenum", DataType.Long);
            entitytypenum.Property = "_entitytypenum";
            entitytypenum.IsPrimary = false;
            entitytypenum.IsIdentity = false;
            entitytypenum.MaxNumKey = 0;

            ColumnDefinition etsettingname = new ColumnDefinition("etsettingname", DataType.Char, 100);
            etsettingname.Property = "_etsettingname";
            etsettingname.IsPrimary = false;
            etsettingname.IsIdentity = false;
            etsettingname.MaxNumKey = 0;

            ColumnDefinition etsettingvalue = new ColumnDefinition("etsettingvalue", DataType.Char, 255);
            etsettingvalue.Property = "_etsettingvalue";
            etsettingvalue.IsPrimary = false;
            etsettingvalue.IsIdentity = false;
            etsettingvalue.MaxNumKey = 0;

            ColumnDefinition flags = new ColumnDefinition("flags", DataType.Long);
            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;


            ColumnDefinition[] columns = new ColumnDefinition[] {
              etappsettingnum,
              entitytypenum,
              etsettingname,
              etsettingvalue,
              flags
             };

            // Two indexes in DbSpace.Standard: entityappsettings1 is unique on the key, and
            // entityappsettings2 covers entitytypenum with IsUnique left unset.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("entityappsettings1", new ColumnDefinition[] { etappsettingnum }, DbSpace.Standard) { IsUnique = true },
                new IndexDefinition("entityappsettings2", new ColumnDefinition[] { entitytypenum }, DbSpace.Standard)
            };

            return new TableDefinition("entityappsettings", columns, indexes, DbSpace.Standard, typeof(entityappsettings), "dranerel");
        }

        /// <summary>
        /// Built once when the type is initialized and shared by every instance, GetTableDefinition
        /// and the Columns initializers.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Field initializers already leave the longs at 0 and the two strings at the default
        /// string; the 0 key is what SetMaxnumKey later replaces.
        /// </summary>
        public entityappsettings()
        {
        }
    }
}
