/*
 * Maps one row of the volumecheckout table onto an object of 18 long, string and DateTime fields.
 * Each field is exposed through a property whose setter passes the field by reference, with its
 * column name, to the DataObject base. A single static table definition, built once by
 * initTableDef, describes the column types, the one-column primary key on checkoutnum and four
 * indexes. GetTableDefinition hands that definition to the base class, and the nested Columns
 * class derives typed handles from it. InitializeColumns binds those handles to the private fields
 * for the mapper. SetMaxnumKey fills checkoutnum from a legacy counter while it is still zero, so
 * the key exists only after that call.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    /// <summary>
    /// Maps one volume checkout row. It holds who checked the volume out, from which home location
    /// and when, the expected return date, the destination and delivery instructions, and the
    /// matching check-in user, location and date.
    /// </summary>
    [Serializable]
    public sealed class volumecheckout : DataObject
    {
        /// <summary>
        /// Starts at 0, which SetMaxnumKey reads as "no key assigned yet".
        /// </summary>
        private long _checkoutnum;
        private long _itemnum;
        /// <summary>
        /// _checkedout appears in two indexes, volumecheckout2 together with itemnum and
        /// volumecheckout4 on its own, so it is one of the columns rows are looked up by.
        /// </summary>
        private long _checkedout;
        private long _mpinum;
        private long _mrnum;
        /// <summary>
        /// Strings and dates start from the shared Default values, not from language defaults. The
        /// long fields start at 0.
        /// </summary>
        private string _vrrequestorname = Default.ONBASE_DEFAULT_STRING;
        private long _volumereqcodenum;
        /// <summary>
        /// _expectreturndate backs the only indexed date column (volumecheckout3); the other two
        /// dates are stored but not indexed.
        /// </summary>
        private DateTime _expectreturndate = Default.ONBASE_DEFAULT_DATETIME;
        private long _checkoutusernum;
        private long _checkouthomeloc;
        private DateTime _datecheckedout = Default.ONBASE_DEFAULT_DATETIME;
        private long _unitnum;
        private string _chtdestlocation = Default.ONBASE_DEFAULT_STRING;
        private long _checkinusernum;
        private long _checkinhomeloc;
        private DateTime _datecheckedin = Default.ONBASE_DEFAULT_DATETIME;
        private string _delivinstructions = Default.ONBASE_DEFAULT_STRING;
        private long _printitemnum;
        /// <summary>
        /// Built on first use of the type. Columns reads this field, which forces this initializer
        /// to run before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read, then holds the class name for the life of the
        /// process; it carries no per-instance state.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// A new object has checkoutnum 0, so a SetMaxnumKey call on it draws a fresh key unless
        /// the caller assigns one first.
        /// </summary>
        public volumecheckout()
        {
        }

        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same schema and
        /// the same index list.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() =>
            _tableDef;

        /// <summary>
        /// Setting checkoutnum back to 0 makes the next SetMaxnumKey draw a new key, because that
        /// method tests only for zero.
        /// </summary>
        public long checkoutnum
        {
            get =>
                _checkoutnum;
            // The column name passed here must match the name given to ColumnDefinition in
            // initTableDef, or the change is recorded against a name the table does not have.
            set =>
                base.setFieldIfDifferent<long>(ref _checkoutnum, value, "checkoutnum");
        }

        /// <summary>
        /// itemnum is the leading column of volumecheckout2, so lookups by item alone, or by item
        /// and checkedout together, can use that index.
        /// </summary>
        public long itemnum
        {
            get =>
                _itemnum;
            set =>
                base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
        }

        public long checkedout
        {
            get =>
                _checkedout;
            set =>
                base.setFieldIfDifferent<long>(ref _checkedout, value, "checkedout");
        }

        public long mpinum
        {
            get =>
                _mpinum;
            set =>
                base.setFieldIfDifferent<long>(ref _mpinum, value, "mpinum");
        }

        public long mrnum
        {
            get =>
                _mrnum;
            set =>
                base.setFieldIfDifferent<long>(ref _mrnum, value, "mrnum");
        }

        public string vrrequestorname
        {
            get =>
                _vrrequestorname;
            // No length check is made in this setter; the column is declared VarChar 100 in
            // initTableDef.
            set =>
                base.setFieldIfDifferent<string>(ref _vrrequestorname, value, "vrrequestorname");
        }

        public long volumereqcodenum
        {
            get =>
                _volumereqcodenum;
            set =>
                base.setFieldIfDifferent<long>(ref _volumereqcodenum, value, "volumereqcodenum");
        }

        public DateTime expectreturndate
        {
            get =>
                _expectreturndate;
            set =>
                base.setFieldIfDifferent<DateTime>(ref _expectreturndate, value, "expectreturndate");
        }

        public long checkoutusernum
        {
            get =>
                _checkoutusernum;
            set =>
                base.setFieldIfDifferent<long>(ref _checkoutusernum, value, "checkoutusernum");
        }

        public long checkouthomeloc
        {
            get =>
                _checkouthomeloc;
            set =>
                base.setFieldIfDifferent<long>(ref _checkouthomeloc, value, "checkouthomeloc");
        }

        public DateTime datecheckedout
        {
            get =>
                _datecheckedout;
            set =>
                base.setFieldIfDifferent<DateTime>(ref _datecheckedout, value, "datecheckedout");
        }

        public long unitnum
        {
            get =>
                _unitnum;
            set =>
                base.setFieldIfDifferent<long>(ref _unitnum, value, "unitnum");
        }

        public string chtdestlocation
        {
            get =>
                _chtdestlocation;
            set =>
                base.setFieldIfDifferent<string>(ref _chtdestlocation, value, "chtdestlocation");
        }

        public long checkinusernum
        {
            get =>
                _checkinusernum;
            set =>
                base.setFieldIfDifferent<long>(ref _checkinusernum, value, "checkinusernum");
        }

        public long checkinhomeloc
        {
            get =>
                _checkinhomeloc;
            set =>
                base.setFieldIfDifferent<long>(ref _checkinhomeloc, value, "checkinhomeloc");
        }

        public DateTime datecheckedin
        {
            get =>
                _datecheckedin;
            set =>
                base.setFieldIfDifferent<DateTime>(ref _datecheckedin, value, "datecheckedin");
        }

        public string delivinstructions
        {
            get =>
                _delivinstructions;
            set =>
                base.setFieldIfDifferent<string>(ref _delivinstructions, value, "delivinstructions");
        }

        public long printitemnum
        {
            get =>
                _printitemnum;
            set =>
                base.setFieldIfDifferent<long>(ref _printitemnum, value, "printitemnum");
        }

        /// <summary>
        /// Derived from the class name, so it equals the "volumecheckout" literal only while the
        /// class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The null check and the assignment are not locked, but two racing threads would
                // both store the same class name, so the result is the same either way.
                if (_tableName == null)
                {
                    // For this class this yields "volumecheckout", the same text passed to the
                    // TableDefinition constructor in initTableDef.
                    _tableName = typeof(volumecheckout).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each of the 18 backing fields is mapped once. A new column must also be added to
        /// initTableDef, ColumnNames and Columns, or it is never read or written.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The ref arguments give the mapper direct access to the fields. Values moved that way
            // do not go through the property setters and their setFieldIfDifferent calls.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                // The mapping calls follow the column order of initTableDef and of Columns.All,
                // which keeps the three lists easy to compare when one changes.
                objectMapper.MapColumn(ref _checkoutnum, Columns.CHECKOUTNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _checkedout, Columns.CHECKEDOUT);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
                objectMapper.MapColumn(ref _vrrequestorname, Columns.VRREQUESTORNAME);
                objectMapper.MapColumn(ref _volumereqcodenum, Columns.VOLUMEREQCODENUM);
                objectMapper.MapColumn(ref _expectreturndate, Columns.EXPECTRETURNDATE);
                objectMapper.MapColumn(ref _checkoutusernum, Columns.CHECKOUTUSERNUM);
                objectMapper.MapColumn(ref _checkouthomeloc, Columns.CHECKOUTHOMELOC);
                objectMapper.MapColumn(ref _datecheckedout, Columns.DATECHECKEDOUT);
                objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
                objectMapper.MapColumn(ref _chtdestlocation, Columns.CHTDESTLOCATION);
                objectMapper.MapColumn(ref _checkinusernum, Columns.CHECKINUSERNUM);
                objectMapper.MapColumn(ref _checkinhomeloc, Columns.CHECKINHOMELOC);
                objectMapper.MapColumn(ref _datecheckedin, Columns.DATECHECKEDIN);
                objectMapper.MapColumn(ref _delivinstructions, Columns.DELIVINSTRUCTIONS);
                objectMapper.MapColumn(ref _printitemnum, Columns.PRINTITEMNUM);
            });
        }

        /// <summary>
        /// Assigns a key only while checkoutnum is 0. A key the caller set is kept, and a repeat
        /// call after assignment does not draw a second value. dataSourceName is passed straight to
        /// the key generator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only 0L counts as unassigned. Any other value, including a negative one, is treated
            // as a key already set and is kept.
            if (this.checkoutnum == 0L)
            {
                // Draws the next value from the PRCheckOutNum legacy counter. This is the only
                // table of the three whose key is generated.
                this.checkoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRCheckOutNum);
            }
        }

        /// <summary>
        /// Kept false, as in the other volume tables. This table's key is the one SetMaxnumKey
        /// assigns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration =>
            false;

        /// <summary>
        /// Runs from the static initializer of _tableDef. Each ColumnDefinition is first built from
        /// its name and type, and then the per-column statements below set its backing field name,
        /// key flags and MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // vrrequestorname holds up to 100 characters, and chtdestlocation and
            // delivinstructions up to 0xff (255). Integer columns back long fields. The indexes
            // below address columns[0], [1], [2] and [7] by position, so reordering this array
            // silently re-targets them.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("checkoutnum", DataType.Integer), new ColumnDefinition("itemnum", DataType.Integer), new ColumnDefinition("checkedout", DataType.Integer), new ColumnDefinition("mpinum", DataType.Integer), new ColumnDefinition("mrnum", DataType.Integer), new ColumnDefinition("vrrequestorname", DataType.VarChar, 100L), new ColumnDefinition("volumereqcodenum", DataType.Integer), new ColumnDefinition("expectreturndate", DataType.DateTime), new ColumnDefinition("checkoutusernum", DataType.Integer), new ColumnDefinition("checkouthomeloc", DataType.Integer), new ColumnDefinition("datecheckedout", DataType.DateTime), new ColumnDefinition("unitnum", DataType.Integer), new ColumnDefinition("chtdestlocation", DataType.VarChar, 0xffL), new ColumnDefinition("checkinusernum", DataType.Integer), new ColumnDefinition("checkinhomeloc", DataType.Integer), new ColumnDefinition("datecheckedin", DataType.DateTime), new ColumnDefinition("delivinstructions", DataType.VarChar, 0xffL), new ColumnDefinition("printitemnum", DataType.Integer) };
            // Property names the private backing field, underscore included, so it must match a
            // field declared above exactly.
            columns[0].Property = "_checkoutnum";
            // checkoutnum is the only primary key column. With IsIdentity false, the key value
            // comes from the object, and SetMaxnumKey is the code here that supplies it.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Nonzero MaxNumKey appears only on the primary key, pairing it with the generated
            // key. Every other column keeps 0.
            columns[0].MaxNumKey = 0x9c;
            // Every remaining column gets the same three settings (not primary, not identity,
            // MaxNumKey 0); only Property differs.
            columns[1].Property = "_itemnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_checkedout";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_mpinum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_mrnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // Position 5 is one of the three VarChar columns; the other two are positions 12 and
            // 16, each capped at 255.
            columns[5].Property = "_vrrequestorname";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6].Property = "_volumereqcodenum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7].Property = "_expectreturndate";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8].Property = "_checkoutusernum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9].Property = "_checkouthomeloc";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10].Property = "_datecheckedout";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11].Property = "_unitnum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12].Property = "_chtdestlocation";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13].Property = "_checkinusernum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14].Property = "_checkinhomeloc";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15].Property = "_datecheckedin";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            // 0x10 and 0x11 are positions 16 and 17, which are delivinstructions and printitemnum.
            columns[0x10].Property = "_delivinstructions";
            columns[0x10].IsPrimary = false;
            columns[0x10].IsIdentity = false;
            columns[0x10].MaxNumKey = 0;
            // printitemnum is the last column. A new column appended after it would take position
            // 0x12 (18), which leaves the positions used by the index definitions unchanged.
            columns[0x11].Property = "_printitemnum";
            columns[0x11].IsPrimary = false;
            columns[0x11].IsIdentity = false;
            columns[0x11].MaxNumKey = 0;
            // volumecheckout1 is on checkoutnum, volumecheckout2 on (itemnum, checkedout) in that
            // order, volumecheckout3 on expectreturndate, and volumecheckout4 on checkedout alone.
            // Only the first is marked unique, so one itemnum may appear in many checkout rows.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("volumecheckout1", new ColumnDefinition[] { columns[0] }, DbSpace.Default), new IndexDefinition("volumecheckout2", new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.Default), new IndexDefinition("volumecheckout3", new ColumnDefinition[] { columns[7] }, DbSpace.Default), new IndexDefinition("volumecheckout4", new ColumnDefinition[] { columns[2] }, DbSpace.Default) };
            // Uniqueness is set on the array element after construction, so it applies to
            // volumecheckout1 on checkoutnum, in line with the one-column primary key.
            indexes[0].IsUnique = true;
            // The table and all four indexes are placed in DbSpace.Default. The "volumecheckout"
            // literal here is separate from TableName, so renaming the class changes TableName but
            // not this definition.
            return new TableDefinition("volumecheckout", columns, indexes, DbSpace.Default, typeof(volumecheckout), "dranerel");
        }

        /// <summary>
        /// Compile-time copies of the column names. Each must equal the name used in initTableDef,
        /// in Columns and in the matching setter, because no code ties these strings together.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHECKOUTNUM = "checkoutnum";
            public const string ITEMNUM = "itemnum";
            public const string CHECKEDOUT = "checkedout";
            public const string MPINUM = "mpinum";
            public const string MRNUM = "mrnum";
            public const string VRREQUESTORNAME = "vrrequestorname";
            public const string VOLUMEREQCODENUM = "volumereqcodenum";
            public const string EXPECTRETURNDATE = "expectreturndate";
            public const string CHECKOUTUSERNUM = "checkoutusernum";
            public const string CHECKOUTHOMELOC = "checkouthomeloc";
            public const string DATECHECKEDOUT = "datecheckedout";
            public const string UNITNUM = "unitnum";
            public const string CHTDESTLOCATION = "chtdestlocation";
            public const string CHECKINUSERNUM = "checkinusernum";
            public const string CHECKINHOMELOC = "checkinhomeloc";
            public const string DATECHECKEDIN = "datecheckedin";
            public const string DELIVINSTRUCTIONS = "delivinstructions";
            public const string PRINTITEMNUM = "printitemnum";
        }

        /// <summary>
        /// Each handle type must fit its backing field: IntegerColumn for long, CharColumn for
        /// string, DateTimeColumn for DateTime. MapColumn in InitializeColumns pairs them on that
        /// basis.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object binds to _tableDef by its column name. A name here must exist in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn CHECKOUTNUM = DatabaseColumn.Create<IntegerColumn>("checkoutnum", volumecheckout._tableDef);
            /// <summary>
            /// The names are repeated as literals rather than taken from ColumnNames, so a column
            /// rename has to be made in both places.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", volumecheckout._tableDef);
            public static readonly IntegerColumn CHECKEDOUT = DatabaseColumn.Create<IntegerColumn>("checkedout", volumecheckout._tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", volumecheckout._tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", volumecheckout._tableDef);
            /// <summary>
            /// CharColumn is the handle for the VarChar columns; the same type is used for
            /// CHTDESTLOCATION and DELIVINSTRUCTIONS below.
            /// </summary>
            public static readonly CharColumn VRREQUESTORNAME = DatabaseColumn.Create<CharColumn>("vrrequestorname", volumecheckout._tableDef);
            public static readonly IntegerColumn VOLUMEREQCODENUM = DatabaseColumn.Create<IntegerColumn>("volumereqcodenum", volumecheckout._tableDef);
            /// <summary>
            /// DateTimeColumn handles cover the three DateTime columns: expectreturndate,
            /// datecheckedout and datecheckedin.
            /// </summary>
            public static readonly DateTimeColumn EXPECTRETURNDATE = DatabaseColumn.Create<DateTimeColumn>("expectreturndate", volumecheckout._tableDef);
            public static readonly IntegerColumn CHECKOUTUSERNUM = DatabaseColumn.Create<IntegerColumn>("checkoutusernum", volumecheckout._tableDef);
            public static readonly IntegerColumn CHECKOUTHOMELOC = DatabaseColumn.Create<IntegerColumn>("checkouthomeloc", volumecheckout._tableDef);
            public static readonly DateTimeColumn DATECHECKEDOUT = DatabaseColumn.Create<DateTimeColumn>("datecheckedout", volumecheckout._tableDef);
            public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", volumecheckout._tableDef);
            public static readonly CharColumn CHTDESTLOCATION = DatabaseColumn.Create<CharColumn>("chtdestlocation", volumecheckout._tableDef);
            public static readonly IntegerColumn CHECKINUSERNUM = DatabaseColumn.Create<IntegerColumn>("checkinusernum", volumecheckout._tableDef);
            public static readonly IntegerColumn CHECKINHOMELOC = DatabaseColumn.Create<IntegerColumn>("checkinhomeloc", volumecheckout._tableDef);
            public static readonly DateTimeColumn DATECHECKEDIN = DatabaseColumn.Create<DateTimeColumn>("datecheckedin", volumecheckout._tableDef);
            public static readonly CharColumn DELIVINSTRUCTIONS = DatabaseColumn.Create<CharColumn>("delivinstructions", volumecheckout._tableDef);
            /// <summary>
            /// All has to stay after this last handle. Static field initializers run in text order,
            /// so an All placed earlier would collect handles that are still null.
            /// </summary>
            public static readonly IntegerColumn PRINTITEMNUM = DatabaseColumn.Create<IntegerColumn>("printitemnum", volumecheckout._tableDef);
            /// <summary>
            /// Lists every column in the same order as initTableDef; add any new column here too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHECKOUTNUM, ITEMNUM, CHECKEDOUT, MPINUM, MRNUM, VRREQUESTORNAME, VOLUMEREQCODENUM, EXPECTRETURNDATE, CHECKOUTUSERNUM, CHECKOUTHOMELOC, DATECHECKEDOUT, UNITNUM, CHTDESTLOCATION, CHECKINUSERNUM, CHECKINHOMELOC, DATECHECKEDIN, DELIVINSTRUCTIONS, PRINTITEMNUM });
        }
    }
}
