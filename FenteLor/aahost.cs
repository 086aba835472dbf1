/*
 * Maps one row of the aahost table onto a serializable object: a host number, a host name, a
 * domain and flags. A single static TableDefinition built by initTableDef describes the four
 * columns and two indexes, and GetTableDefinition and the Columns handles share it. Setters pass
 * each change to setFieldIfDifferent with the column's name. InitializeColumns binds the backing
 * fields for mapping, and SetMaxnumKey draws aahostnum from KeyGenerator only while it is still
 * zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

    /// <summary>
    /// Class that represents Data Object schema for the aahost Database Table.
    /// <p>
    /// The primary key column is <b>aahostnum</b>.
    /// </summary>
    [Serializable]
    public sealed class aahost : DataObject
    {
        /// <summary>
        /// Every instance returns the same shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once by the type initializer. Since Columns reads it, touching Columns first still
        /// builds it before any handle exists.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// A value of 0 means "no key yet" to SetMaxnumKey.
        /// </summary>
        private long _aahostnum;
        /// <summary>
        /// Both text fields start from the shared default string rather than null.
        /// </summary>
        private string _aahostname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _domain = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long aahostnum
        {
            get
            {
                return _aahostnum;
            }
            set
            {
                // The name string must stay spelled as in Columns, ColumnNames and initTableDef.
                setFieldIfDifferent(ref _aahostnum, value, "aahostnum");
            }
        }

        public string aahostname
        {
            get
            {
                return _aahostname;
            }
            set
            {
                setFieldIfDifferent(ref _aahostname, value, "aahostname");
            }
        }

        public string domain
        {
            get
            {
                return _domain;
            }
            set
            {
                setFieldIfDifferent(ref _domain, value, "domain");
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

        /// <summary>
        /// The name is cached on first use and equals the class name, which matches the "aahost"
        /// name in TableDefinition.
        /// </summary>
        [NonSerialized]
        private static string _tableName;
        /// <summary>
        /// Gets the table name defined in the database for this data object
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aahost).Name);

        /// <summary>
        /// Defines the lists of columns and actions used to map data into the specific object type
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref on this instance, so mapping writes them directly and skips
            // the setters.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
                                     objectMapper.MapColumn(ref _aahostname, Columns.AAHOSTNAME);
                                     objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Sets the MaxNumKey value with a key from KeyGenerator
            if (aahostnum == 0)
            {
                // Example: a new host with aahostnum 0 gets a generated key. One already holding 7
                // keeps 7, and repeated calls leave a generated key unchanged.
                this.aahostnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminHostNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
        /// <summary>
        /// The CharColumn handles match the DataType.Char columns in initTableDef, and the
        /// IntegerColumn handles match DataType.Integer.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
            public static readonly CharColumn AAHOSTNAME = DatabaseColumn.Create<CharColumn>("aahostname", _tableDef);
            public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(AAHOSTNUM, AAHOSTNAME, DOMAIN, FLAGS);

        }
        public static class ColumnNames
        {
            public const string AAHOSTNUM = "aahostnum";
            public const string AAHOSTNAME = "aahostname";
            public const string DOMAIN = "domain";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // Index definitions below pick columns by slot, so reordering this array changes what
            // they cover.
            ColumnDefinition[] columnList = new ColumnDefinition[4];
            columnList[0] = new ColumnDefinition("aahostnum", DataType.Integer);
            columnList[0].Property = "_aahostnum";
            columnList[0].IsPrimary = true;
            columnList[0].IsIdentity = false;
            // Only the primary key column has a nonzero MaxNumKey.
            columnList[0].MaxNumKey = 1314;
            // aahostname and domain are both fixed Char columns of size 255.
            columnList[1] = new ColumnDefinition("aahostname", DataType.Char, (long)255);
            columnList[1].Property = "_aahostname";
            columnList[1].IsPrimary = false;
            columnList[1].IsIdentity = false;
            columnList[1].MaxNumKey = 0;
            columnList[2] = new ColumnDefinition("domain", DataType.Char, (long)255);
            columnList[2].Property = "_domain";
            columnList[2].IsPrimary = false;
            columnList[2].IsIdentity = false;
            columnList[2].MaxNumKey = 0;
            columnList[3] = new ColumnDefinition("flags", DataType.Integer);
            columnList[3].Property = "_flags";
            columnList[3].IsPrimary = false;
            columnList[3].IsIdentity = false;
            columnList[3].MaxNumKey = 0;

            IndexDefinition[] indexList = new IndexDefinition[2];
            // Unique on aahostnum alone, so no two rows can share a host number.
            indexList[0] = new IndexDefinition("aahost1", new ColumnDefinition[] { columnList[0] }, DbSpace.Index);
            indexList[0].IsUnique = true;
            // Covers aahostname only and is not unique, so it does not stop two rows from holding
            // the same host name. domain has no index.
            indexList[1] = new IndexDefinition("aahost3", new ColumnDefinition[] { columnList[1] }, DbSpace.Index);

            return new TableDefinition("aahost", columnList, indexList, DbSpace.Index, typeof(aahost), "dranerel");
        }

        public aahost()
        {
        }


    }
}
