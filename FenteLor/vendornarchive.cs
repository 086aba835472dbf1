/*
 * Maps the vendornarchive table onto a DataObject: an integer primary key, an archive name of up
 * to 100 characters, a flags value and a vendor type. The static definition built by initTableDef
 * serves both the Columns descriptors and GetTableDefinition. InitializeColumns binds each private
 * field to its column by reference, and the property setters pass changes through
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the key from the legacy key
 * generator when no key has been assigned yet.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    [Serializable()]
    public sealed class vendornarchive : DataObject {
        private long _vendornarchivenum;
        /// <summary>
        /// Starts from the shared default string constant rather than the language default for
        /// string.
        /// </summary>
        private string _archivename = Common.Default.ONBASE_DEFAULT_STRING;

        private long _flags;
        private long _vendortype;

        /// <summary>
        /// Created against _tableDef, so the first access runs the outer static initializer before
        /// these descriptors exist. All keeps the columns in table order.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            public static readonly CharColumn ARCHIVENAME = DatabaseColumn.Create<CharColumn>("archivename", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn VENDORTYPE = DatabaseColumn.Create<IntegerColumn>("vendortype", _tableDef);
    
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {VENDORNARCHIVENUM, ARCHIVENAME, FLAGS, VENDORTYPE});
        }

        public static class ColumnNames {
            public const string VENDORNARCHIVENUM = "vendornarchivenum";

            public const string ARCHIVENAME = "archivename";

            public const string FLAGS = "flags";

            public const string VENDORTYPE = "vendortype";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long vendornarchivenum
        {
            get
            {
                return this._vendornarchivenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._vendornarchivenum, value, "vendornarchivenum");
            }
        }

        public string archivename
        {
            get
            {
                return this._archivename;
            }
            set
            {
                this.setFieldIfDifferent(ref this._archivename, value, "archivename");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long vendortype
        {
            get
            {
                return this._vendortype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._vendortype, value, "vendortype");
            }
        }

        public static string TableName
        {
            get
            {
                // typeof gives "vendornarchive", which matches the table name in the definition.
                if ((_tableName == null))
                {
                    _tableName = typeof(vendornarchive).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this. The mapping order matches the column order in
            // initTableDef.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._vendornarchivenum, Columns.VENDORNARCHIVENUM);
                objectMapper.MapColumn(ref this._archivename, Columns.ARCHIVENAME);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._vendortype, Columns.VENDORTYPE);
            }
            );

        }

        /// <summary>
        /// Generates a key only while vendornarchivenum is still 0, so a number that was already
        /// set is kept. Calling this twice produces a single key, because the second call sees a
        /// nonzero value. The generated value goes through the property setter like any other
        /// change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((vendornarchivenum == 0))
            {
                vendornarchivenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveNum);
            }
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
            // The key column is set up directly: primary, not identity, and the only column given
            // a nonzero MaxNumKey. Every other column gets 0.
            var objTable_13 = new ColumnDefinition("vendornarchivenum", DataType.Int);
            objTable_13.IsPrimary = true;
            objTable_13.IsIdentity = false;
            objTable_13.MaxNumKey = 869;
            // Each cols array copies the entries of the previous one and appends the new column.
            // cols4 ends with all four columns in table order, and earlier settings carry through
            // on the shared objects.
            ColumnDefinition[] cols1 = new [] {objTable_13};
            cols1[0].Property = "_vendornarchivenum";
            // archivename is the only character column, and it is sized to 100.
            var objTable_14 = new ColumnDefinition("archivename", DataType.Char, 100);
            ColumnDefinition[] cols2 = new [] {cols1[0], objTable_14};
            cols2[1].Property = "_archivename";
            cols2[1].IsPrimary = false;
            cols2[1].IsIdentity = false;
            cols2[1].MaxNumKey = 0;
            var objTable_15 = new ColumnDefinition("flags", DataType.Int);
            ColumnDefinition[] cols3 = new [] {cols2[0], cols2[1], objTable_15};
            cols3[2].Property = "_flags";
            cols3[2].IsPrimary = false;
            cols3[2].IsIdentity = false;
            cols3[2].MaxNumKey = 0;
            var objTable_16 = new ColumnDefinition("vendortype", DataType.Int);
            ColumnDefinition[] cols4 = new [] {cols3[0], cols3[1], cols3[2], objTable_16};
            cols4[3].Property = "_vendortype";
            cols4[3].IsPrimary = false;
            cols4[3].IsIdentity = false;
            cols4[3].MaxNumKey = 0;
            // vendornarchive1 covers only the key column and is marked unique, in line with the
            // column being primary.
            IndexDefinition[] indexes = new [] {new IndexDefinition("vendornarchive1", new [] {cols4[0]}, DbSpace.DRANEREL)};
            indexes[0].IsUnique = true;
            return new TableDefinition("vendornarchive", cols4, indexes, DbSpace.DRANEREL, typeof(vendornarchive), "dranerel");
        }

        public vendornarchive() : 
                base()
        {
        }
    }
}
