/*
 * Defines a keyed table with an integer medprocnum, a 20-character code and a 255-character
 * description, and maps each row onto an instance of this class. Unlike the other tables here it
 * has a primary key: SetMaxnumKey fills medprocnum from KeyGenerator while it is still zero, and a
 * unique index covers it in the table definition. The static TableDefinition is built once and
 * feeds both GetTableDefinition and the Columns objects that InitializeColumns pairs with the
 * fields.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;


namespace FenteLor
{
    #region Header, DBSpaces, Table, keygroup definitions
    [System.SerializableAttribute()]
    public sealed class medprocedure : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // medprocnum is the only column marked IsPrimary and the only one with a nonzero
            // MaxNumKey.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("medprocnum", DataType.Integer) { Property = "_medprocnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 474 },
                new ColumnDefinition("medproccode", DataType.Char, 20L) { Property = "_medproccode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("medprocdesc", DataType.Char, 255L) { Property = "_medprocdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // medprocedure1 on columns[0] is unique, while medprocedure3 on columns[1],
            // medproccode, is not marked IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("medprocedure1", new ColumnDefinition[] { columns[0] }, DbSpace.Space8) { IsUnique = true },
                new IndexDefinition("medprocedure3", new ColumnDefinition[] { columns[1] }, DbSpace.Space8)
            };

            // The table and both indexes are placed in DbSpace.Space8, not Space1 as in the other
            // three tables.
            return new TableDefinition("medprocedure", columns, indexes, DbSpace.Space8, typeof(medprocedure), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region database Columns
        /// <summary>
        /// Starts at 0, the value SetMaxnumKey reads as no key assigned.
        /// </summary>
        private long _medprocnum;
        public long medprocnum
        {
            get
            {
                return _medprocnum;
            }
            set
            {
                setFieldIfDifferent(ref this._medprocnum, value, "medprocnum");
            }
        }
        private string _medproccode = Common.Default.ONBASE_DEFAULT_STRING;
        public string medproccode
        {
            get
            {
                return _medproccode;
            }
            set
            {
                setFieldIfDifferent(ref this._medproccode, value, "medproccode");
            }
        }
        private string _medprocdesc = Common.Default.ONBASE_DEFAULT_STRING;
        public string medprocdesc
        {
            get
            {
                return _medprocdesc;
            }
            set
            {
                setFieldIfDifferent(ref this._medprocdesc, value, "medprocdesc");
            }
        }
        #endregion

        public static class Columns
        {
            public static readonly IntegerColumn MEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("medprocnum", _tableDef);
            public static readonly CharColumn MEDPROCCODE = DatabaseColumn.Create<CharColumn>("medproccode", _tableDef);
            public static readonly CharColumn MEDPROCDESC = DatabaseColumn.Create<CharColumn>("medprocdesc", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MEDPROCNUM, MEDPROCCODE, MEDPROCDESC });
        }

        public static class ColumnNames
        {
            public const string MEDPROCNUM = "medprocnum";
            public const string MEDPROCCODE = "medproccode";
            public const string MEDPROCDESC = "medprocdesc";
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(medprocedure).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Mapped by ref like the other fields; a nonzero value written here keeps
                // SetMaxnumKey from generating a new key.
                objectMapper.MapColumn(ref _medprocnum, Columns.MEDPROCNUM);
                objectMapper.MapColumn(ref _medproccode, Columns.MEDPROCCODE);
                objectMapper.MapColumn(ref _medprocdesc, Columns.MEDPROCDESC);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: a new object gets one generated key, a second call sees
            // the nonzero value and keeps it, and an object holding 12 is never changed.
            if (medprocnum == 0)
            {
                 // Assigns through the property, so the new key goes through setFieldIfDifferent
                 // like any other change.
                 medprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedProcNum);
            }
        }
        public override bool UseNonStandardKeyGeneration => false;
    }
    #endregion
}
