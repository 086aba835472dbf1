/*
 * Maps rows of the rsparcelidindex table, which tie a parcel identifier string to three integer
 * columns, onto a DataObject subclass. initTableDef builds the four-column layout once into the
 * static _tableDef; the Columns fields are created against it, and InitializeColumns binds each
 * backing field to its column for the base class. SetMaxnumKey fills the piinum primary key from
 * the key generator while it is still 0, and a unique index on piinum keeps that key distinct per
 * row.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rsparcelidindex : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// The same name strings appear here, in ColumnNames and in initTableDef as separate
            /// literals, so renaming a column means changing all three; nothing ties them together
            /// at compile time.
            /// </summary>
            public static readonly IntegerColumn PIINUM = DatabaseColumn.Create<IntegerColumn>("piinum", _tableDef);
            public static readonly IntegerColumn PIITYPE = DatabaseColumn.Create<IntegerColumn>("piitype", _tableDef);
            public static readonly CharColumn PARCELIDENTIFIER = DatabaseColumn.Create<CharColumn>("parcelidentifier", _tableDef);
            public static readonly IntegerColumn PLDNUM = DatabaseColumn.Create<IntegerColumn>("pldnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(PIINUM, PIITYPE, PARCELIDENTIFIER, PLDNUM);
        }

        public static class ColumnNames
        {
            public const string PIINUM = "piinum";
            public const string PIITYPE = "piitype";
            public const string PARCELIDENTIFIER = "parcelidentifier";
            public const string PLDNUM = "pldnum";
        }

        [NonSerialized]private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// A value of 0 means no key has been assigned yet; SetMaxnumKey replaces only that value.
        /// </summary>
        private Int64 _piinum = 0;
        public Int64 piinum
        {
            get { return _piinum; }
            set { base.setFieldIfDifferent(ref _piinum, value, "piinum"); }
        }

        private Int64 _piitype = 0;
        public Int64 piitype
        {
            get { return _piitype; }
            set { base.setFieldIfDifferent(ref _piitype, value, "piitype"); }
        }

        private string _parcelidentifier = Default.ONBASE_DEFAULT_STRING;
        public string parcelidentifier
        {
            get { return _parcelidentifier; }
            set { base.setFieldIfDifferent(ref _parcelidentifier, value, "parcelidentifier"); }
        }

        private Int64 _pldnum = 0;
        public Int64 pldnum
        {
            get { return _pldnum; }
            set { base.setFieldIfDifferent(ref _pldnum, value, "pldnum"); }
        }

        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(rsparcelidindex).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each ref binds the backing field itself, so any value the mapper writes through
                // it bypasses setFieldIfDifferent.
                objectMapper.MapColumn(ref _piinum, Columns.PIINUM);                
                objectMapper.MapColumn(ref _piitype, Columns.PIITYPE);                
                objectMapper.MapColumn(ref _parcelidentifier, Columns.PARCELIDENTIFIER);                
                objectMapper.MapColumn(ref _pldnum, Columns.PLDNUM);                
            });
        }

        public rsparcelidindex() : base() { }

        /// <summary>
        /// Only a zero key is replaced. A new object with piinum 0 receives a value from
        /// KeyGenerator.GenerateLegacyKey for dataSourceName under LegacyKeys.PIINum, while one
        /// already holding 42 keeps 42. The value is assigned through the property, so
        /// setFieldIfDifferent sees the new key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        { if (piinum == 0) { Int64 tempVar = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PIINum); piinum = tempVar; } }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition c0 = new ColumnDefinition("piinum", DataType.INT);
            // Property names the backing field as a plain string, so renaming _piinum does not
            // update it.
            c0.Property = "_piinum";
            c0.IsPrimary = true;
            c0.IsIdentity = false;
            // This primary-key column is the only one here with a nonzero MaxNumKey; the other
            // three use 0.
            c0.MaxNumKey = 416;


            ColumnDefinition c1 = new ColumnDefinition("piitype", DataType.INT);
            c1.Property = "_piitype";
            c1.IsPrimary = false;
            c1.IsIdentity = false;
            c1.MaxNumKey = 0;


            ColumnDefinition c2 = new ColumnDefinition("parcelidentifier", DataType.TEXT, 50);
            c2.Property = "_parcelidentifier";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;


            ColumnDefinition c3 = new ColumnDefinition("pldnum", DataType.INT);
            c3.Property = "_pldnum";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;

            ColumnDefinition[] columns = new ColumnDefinition[] {
                c0,
                c1,
                c2,
                c3,
            };

            // The index covers columns[0], so c0 has to stay first in the array. Marking it unique
            // means the database refuses a second row with the same piinum.
            IndexDefinition i1 = new IndexDefinition("rsparcelidindex1", new ColumnDefinition[] {
                columns[0]
            }, DbSpace.bookCodeTables);

            i1.IsUnique = true;

            IndexDefinition[] indices = new IndexDefinition[] {
                i1
            };

            // The returned definition is what _tableDef keeps for the life of the process.
            return new TableDefinition("rsparcelidindex",
                columns, indices, DbSpace.bookCodeTables, typeof(rsparcelidindex), "dranerel");
        }
    }
}
