/*
 * Maps rows of the rsparty table onto a DataObject subclass: a party name with address, phone,
 * cell, fax, email and account-number columns, keyed by rspartynum. initTableDef builds the
 * thirteen-column layout once into the static _tableDef. The nested Columns fields are created
 * against that layout, and InitializeColumns binds each backing field to one of them, giving the
 * base class its field-to-column map. SetMaxnumKey assigns rspartynum from the key generator while
 * it is still 0, and a unique index on that column keeps party numbers distinct.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Static fields never form part of an instance's serialized state, so each process rebuilds
    /// _tableDef through its own static initializer rather than receiving it with an object.
    /// </summary>
    [Serializable]
    public sealed class rsparty : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here makes the runtime run rsparty's static initializer, and so
            /// initTableDef, before the first column object is built.
            /// </summary>
            public static readonly IntegerColumn RSPARTYNUM = DatabaseColumn.Create<IntegerColumn>("rspartynum", _tableDef);
            public static readonly CharColumn PARTYNAME = DatabaseColumn.Create<CharColumn>("partyname", _tableDef);
            public static readonly CharColumn RSADDRESS1 = DatabaseColumn.Create<CharColumn>("rsaddress1", _tableDef);
            public static readonly CharColumn RSADDRESS2 = DatabaseColumn.Create<CharColumn>("rsaddress2", _tableDef);
            public static readonly CharColumn RSCITY = DatabaseColumn.Create<CharColumn>("rscity", _tableDef);
            public static readonly CharColumn RSSTATE = DatabaseColumn.Create<CharColumn>("rsstate", _tableDef);
            public static readonly CharColumn RSZIPCODE = DatabaseColumn.Create<CharColumn>("rszipcode", _tableDef);
            public static readonly CharColumn RSCOUNTRY = DatabaseColumn.Create<CharColumn>("rscountry", _tableDef);
            public static readonly CharColumn RSPHONENUMBER = DatabaseColumn.Create<CharColumn>("rsphonenumber", _tableDef);
            public static readonly CharColumn RSCELLNUMBER = DatabaseColumn.Create<CharColumn>("rscellnumber", _tableDef);
            public static readonly CharColumn RSEMAIL = DatabaseColumn.Create<CharColumn>("rsemail", _tableDef);
            public static readonly CharColumn RSFAXNUM = DatabaseColumn.Create<CharColumn>("rsfaxnum", _tableDef);
            public static readonly IntegerColumn RSACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("rsaccountnum", _tableDef);

            /// <summary>
            /// Each column is spelled out separately here, in ColumnNames, in initTableDef and in
            /// InitializeColumns, so a new column has to be added to all four lists.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RSPARTYNUM, PARTYNAME, RSADDRESS1, RSADDRESS2, RSCITY, RSSTATE, RSZIPCODE, RSCOUNTRY, RSPHONENUMBER, RSCELLNUMBER, RSEMAIL, RSFAXNUM, RSACCOUNTNUM);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat, as compile-time values, the names passed to the matching
            /// Columns fields and ColumnDefinitions.
            /// </summary>
            public const string RSPARTYNUM = "rspartynum";
            public const string PARTYNAME = "partyname";
            public const string RSADDRESS1 = "rsaddress1";
            public const string RSADDRESS2 = "rsaddress2";
            public const string RSCITY = "rscity";
            public const string RSSTATE = "rsstate";
            public const string RSZIPCODE = "rszipcode";
            public const string RSCOUNTRY = "rscountry";
            public const string RSPHONENUMBER = "rsphonenumber";
            public const string RSCELLNUMBER = "rscellnumber";
            public const string RSEMAIL = "rsemail";
            public const string RSFAXNUM = "rsfaxnum";
            public const string RSACCOUNTNUM = "rsaccountnum";
        }

        /// <summary>
        /// Built once per process when the class is first touched. GetTableDefinition returns this
        /// same reference, so every rsparty object shares one layout.
        /// </summary>
        [NonSerialized]private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// 0 means no party number yet; SetMaxnumKey replaces only that value.
        /// </summary>
        private Int64 _rspartynum = 0;
        public Int64 rspartynum
        {
            get { return _rspartynum; }
            set { base.setFieldIfDifferent(ref _rspartynum, value, "rspartynum"); }
        }

        /// <summary>
        /// Every string field starts from the same constant in Default, so text columns a caller
        /// never sets all share one starting value.
        /// </summary>
        private string _partyname = Default.ONBASE_DEFAULT_STRING;
        public string partyname
        {
            get { return _partyname; }
            // Each setter hands the backing field by ref, together with its column name as written
            // in initTableDef, to setFieldIfDifferent in the base class.
            set { base.setFieldIfDifferent(ref _partyname, value, "partyname"); }
        }

        private string _rsaddress1 = Default.ONBASE_DEFAULT_STRING;
        public string rsaddress1
        {
            get { return _rsaddress1; }
            set { base.setFieldIfDifferent(ref _rsaddress1, value, "rsaddress1"); }
        }

        private string _rsaddress2 = Default.ONBASE_DEFAULT_STRING;
        public string rsaddress2
        {
            get { return _rsaddress2; }
            set { base.setFieldIfDifferent(ref _rsaddress2, value, "rsaddress2"); }
        }

        private string _rscity = Default.ONBASE_DEFAULT_STRING;
        public string rscity
        {
            get { return _rscity; }
            set { base.setFieldIfDifferent(ref _rscity, value, "rscity"); }
        }

        private string _rsstate = Default.ONBASE_DEFAULT_STRING;
        public string rsstate
        {
            get { return _rsstate; }
            set { base.setFieldIfDifferent(ref _rsstate, value, "rsstate"); }
        }

        private string _rszipcode = Default.ONBASE_DEFAULT_STRING;
        public string rszipcode
        {
            get { return _rszipcode; }
            set { base.setFieldIfDifferent(ref _rszipcode, value, "rszipcode"); }
        }

        private string _rscountry = Default.ONBASE_DEFAULT_STRING;
        public string rscountry
        {
            get { return _rscountry; }
            set { base.setFieldIfDifferent(ref _rscountry, value, "rscountry"); }
        }

        private string _rsphonenumber = Default.ONBASE_DEFAULT_STRING;
        public string rsphonenumber
        {
            get { return _rsphonenumber; }
            set { base.setFieldIfDifferent(ref _rsphonenumber, value, "rsphonenumber"); }
        }

        private string _rscellnumber = Default.ONBASE_DEFAULT_STRING;
        public string rscellnumber
        {
            get { return _rscellnumber; }
            set { base.setFieldIfDifferent(ref _rscellnumber, value, "rscellnumber"); }
        }

        private string _rsemail = Default.ONBASE_DEFAULT_STRING;
        public string rsemail
        {
            get { return _rsemail; }
            set { base.setFieldIfDifferent(ref _rsemail, value, "rsemail"); }
        }

        private string _rsfaxnum = Default.ONBASE_DEFAULT_STRING;
        public string rsfaxnum
        {
            get { return _rsfaxnum; }
            set { base.setFieldIfDifferent(ref _rsfaxnum, value, "rsfaxnum"); }
        }

        private Int64 _rsaccountnum = 0;
        /// <summary>
        /// Held as Int64 in memory although initTableDef declares the column INT, the same as
        /// rspartynum.
        /// </summary>
        public Int64 rsaccountnum
        {
            get { return _rsaccountnum; }
            set { base.setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum"); }
        }

        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Derived from the class name and cached on first read; it equals the literal
                    // "rsparty" in initTableDef only while the class keeps that name.
                    _tableName = typeof(rsparty).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each ref binds the backing field itself, so any value the mapper writes through
                // it bypasses setFieldIfDifferent; the thirteen calls pair one to one with the
                // thirteen columns.
                objectMapper.MapColumn(ref _rspartynum, Columns.RSPARTYNUM);
                objectMapper.MapColumn(ref _partyname, Columns.PARTYNAME);
                objectMapper.MapColumn(ref _rsaddress1, Columns.RSADDRESS1);
                objectMapper.MapColumn(ref _rsaddress2, Columns.RSADDRESS2);
                objectMapper.MapColumn(ref _rscity, Columns.RSCITY);
                objectMapper.MapColumn(ref _rsstate, Columns.RSSTATE);
                objectMapper.MapColumn(ref _rszipcode, Columns.RSZIPCODE);
                objectMapper.MapColumn(ref _rscountry, Columns.RSCOUNTRY);
                objectMapper.MapColumn(ref _rsphonenumber, Columns.RSPHONENUMBER);
                objectMapper.MapColumn(ref _rscellnumber, Columns.RSCELLNUMBER);
                objectMapper.MapColumn(ref _rsemail, Columns.RSEMAIL);
                objectMapper.MapColumn(ref _rsfaxnum, Columns.RSFAXNUM);
                objectMapper.MapColumn(ref _rsaccountnum, Columns.RSACCOUNTNUM);
            });
        }

        public rsparty() : base() { }

        /// <summary>
        /// Only a zero key is replaced. A new party with rspartynum 0 receives a value from
        /// KeyGenerator.GenerateLegacyKey for dataSourceName under LegacyKeys.RSPartyNum, while one
        /// loaded with 7 keeps 7. Assigning through the property lets setFieldIfDifferent see the
        /// new key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        { if (rspartynum == 0) { Int64 tempVar = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RSPartyNum); rspartynum = tempVar; } }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            // The primary key is not an identity column, so the database does not number rows
            // itself; the value comes from SetMaxnumKey or from the caller.
            ColumnDefinition c0 = new ColumnDefinition("rspartynum", DataType.INT);
            // Property names the backing field as a plain string, so renaming _rspartynum does not
            // update it.
            c0.Property = "_rspartynum";
            c0.IsPrimary = true;
            c0.IsIdentity = false;
            // Only this column has a nonzero MaxNumKey; all twelve others use 0.
            c0.MaxNumKey = 419;


            // Text widths differ widely: partyname allows 250, the two address lines and city 100
            // each, country 75, state only 25 and zip code 10.
            ColumnDefinition c1 = new ColumnDefinition("partyname", DataType.TEXT, 250);
            c1.Property = "_partyname";
            c1.IsPrimary = false;
            c1.IsIdentity = false;
            c1.MaxNumKey = 0;


            ColumnDefinition c2 = new ColumnDefinition("rsaddress1", DataType.TEXT, 100);
            c2.Property = "_rsaddress1";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;


            ColumnDefinition c3 = new ColumnDefinition("rsaddress2", DataType.TEXT, 100);
            c3.Property = "_rsaddress2";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;


            ColumnDefinition c4 = new ColumnDefinition("rscity", DataType.TEXT, 100);
            c4.Property = "_rscity";
            c4.IsPrimary = false;
            c4.IsIdentity = false;
            c4.MaxNumKey = 0;


            ColumnDefinition c5 = new ColumnDefinition("rsstate", DataType.TEXT, 25);
            c5.Property = "_rsstate";
            c5.IsPrimary = false;
            c5.IsIdentity = false;
            c5.MaxNumKey = 0;


            ColumnDefinition c6 = new ColumnDefinition("rszipcode", DataType.TEXT, 10);
            c6.Property = "_rszipcode";
            c6.IsPrimary = false;
            c6.IsIdentity = false;
            c6.MaxNumKey = 0;


            ColumnDefinition c7 = new ColumnDefinition("rscountry", DataType.TEXT, 75);
            c7.Property = "_rscountry";
            c7.IsPrimary = false;
            c7.IsIdentity = false;
            c7.MaxNumKey = 0;


            // Phone allows width 32 but cell only 15 and fax 30, so a number that fits
            // rsphonenumber may be too wide for rscellnumber.
            ColumnDefinition c8 = new ColumnDefinition("rsphonenumber", DataType.TEXT, 32);
            c8.Property = "_rsphonenumber";
            c8.IsPrimary = false;
            c8.IsIdentity = false;
            c8.MaxNumKey = 0;


            ColumnDefinition c9 = new ColumnDefinition("rscellnumber", DataType.TEXT, 15);
            c9.Property = "_rscellnumber";
            c9.IsPrimary = false;
            c9.IsIdentity = false;
            c9.MaxNumKey = 0;


            // Email is capped at width 80.
            ColumnDefinition c10 = new ColumnDefinition("rsemail", DataType.TEXT, 80);
            c10.Property = "_rsemail";
            c10.IsPrimary = false;
            c10.IsIdentity = false;
            c10.MaxNumKey = 0;


            ColumnDefinition c11 = new ColumnDefinition("rsfaxnum", DataType.TEXT, 30);
            c11.Property = "_rsfaxnum";
            c11.IsPrimary = false;
            c11.IsIdentity = false;
            c11.MaxNumKey = 0;


            ColumnDefinition c12 = new ColumnDefinition("rsaccountnum", DataType.INT);
            c12.Property = "_rsaccountnum";
            c12.IsPrimary = false;
            c12.IsIdentity = false;
            c12.MaxNumKey = 0;

            // The index below takes columns[0], so c0 has to stay first; moving it would point the
            // index at a different column.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                c0,
                c1,
                c2,
                c3,
                c4,
                c5,
                c6,
                c7,
                c8,
                c9,
                c10,
                c11,
                c12,
            };

            // A unique index on rspartynum alone, stored in the same DbSpace as the table, so the
            // database refuses a second row with an existing party number.
            IndexDefinition i1 = new IndexDefinition("rsparty1", new ColumnDefinition[] {
                columns[0]
            }, DbSpace.bookCodeTables);

            i1.IsUnique = true;

            IndexDefinition[] indices = new IndexDefinition[] {
                i1
            };

            // Table name, columns, indexes, storage space and mapped type are combined here, and
            // the result is what _tableDef keeps for the life of the process.
            return new TableDefinition("rsparty",
                columns, indices, DbSpace.bookCodeTables, typeof(rsparty), "dranerel");
        }
    }
}
