/*
 * Maps one row of the rcmtwbankdtl table onto a DataObject. Thirteen private fields hold the
 * column values, and initTableDef builds the column list and two indexes once for the type.
 * InitializeColumns binds each field by reference to its Columns helper for the base class's
 * mapper, and every property setter routes its write through setFieldIfDifferent with that
 * column's ColumnNames constant. SetMaxnumKey fills a zero primary key from KeyGenerator. The
 * Columns helpers read the static _tableDef, so they depend on the outer type's static state being
 * built first.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class rcmtwbankdtl : Meldanix.Data.DataObject
	{
        /// <summary>
        /// Primary key value. 0 means no key has been assigned yet, which is the condition
        /// SetMaxnumKey tests before asking KeyGenerator for one.
        /// </summary>
        private long _rcmtwbankdtlnum;
        /// <summary>
        /// Uses the same column name as rcmtwbanknum in rcmtwbankxtwfin. The second index in
        /// initTableDef is built on this column alone.
        /// </summary>
        private long _rcmtwbanknum;
		/// <summary>
		/// String fields start at the shared default string from Default instead of null, so a new
		/// object holds that value in every text column until a setter or the mapper changes it.
		/// </summary>
		private string _rcmchecknumber = Default.ONBASE_DEFAULT_STRING;
		private string _twbankdtlcomment = Default.ONBASE_DEFAULT_STRING;
        private long _deactivatedcodenum;
		private string _deactivatedcomment = Default.ONBASE_DEFAULT_STRING;
        private long _deactivatedflag;
        private long _deactivatedusernum;
        private long _rcmdeposittypenum;
        /// <summary>
        /// This decimal field maps to a Currency column in initTableDef and to a CurrencyColumn
        /// helper in Columns, so all three must change together if the type changes.
        /// </summary>
        private decimal _lineitemdepositamount;
		private string _rcmcheckseqno = Default.ONBASE_DEFAULT_STRING;
		private string _baitransactiontypecode = Default.ONBASE_DEFAULT_STRING;
		private string _lockboxcode = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cache for TableName. It stays null until the getter first runs.
		/// </summary>
		private static string _tableName;
		
		[NonSerialized]
		
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
        // *** PRIMARY KEY ***
        public long rcmtwbankdtlnum
        {
            get { return _rcmtwbankdtlnum; }
            // Setters pass the field by reference, together with its ColumnNames constant, to the
            // inherited setFieldIfDifferent rather than assigning it directly, so each write is
            // tied to its named column.
            set { setFieldIfDifferent(ref _rcmtwbankdtlnum, value, ColumnNames.RCMTWBANKDTLNUM); }
        }

        public long rcmtwbanknum
        {
            get { return _rcmtwbanknum; }
            set { setFieldIfDifferent(ref _rcmtwbanknum, value, ColumnNames.RCMTWBANKNUM); }
        }
        
        public string rcmchecknumber
        {
            get { return _rcmchecknumber; }
            set { setFieldIfDifferent(ref _rcmchecknumber, value, ColumnNames.RCMCHECKNUMBER); }
        }
        
        public string twbankdtlcomment
        {
            get { return _twbankdtlcomment; }
            set { setFieldIfDifferent(ref _twbankdtlcomment, value, ColumnNames.TWBANKDTLCOMMENT); }
        }
        
        public long deactivatedcodenum
        {
            get { return _deactivatedcodenum; }
            set { setFieldIfDifferent(ref _deactivatedcodenum, value, ColumnNames.DEACTIVATEDCODENUM); }
        }
        
        public string deactivatedcomment
        {
            get { return _deactivatedcomment; }
            set { setFieldIfDifferent(ref _deactivatedcomment, value, ColumnNames.DEACTIVATEDCOMMENT); }
        }
        
        public long deactivatedflag
        {
            get { return _deactivatedflag; }
            set { setFieldIfDifferent(ref _deactivatedflag, value, ColumnNames.DEACTIVATEDFLAG); }
        }
        
        public long deactivatedusernum
        {
            get { return _deactivatedusernum; }
            set { setFieldIfDifferent(ref _deactivatedusernum, value, ColumnNames.DEACTIVATEDUSERNUM); }
        }
        
        public long rcmdeposittypenum
        {
            get { return _rcmdeposittypenum; }
            set { setFieldIfDifferent(ref _rcmdeposittypenum, value, ColumnNames.RCMDEPOSITTYPENUM); }
        }
        
        public decimal lineitemdepositamount
        {
            get { return _lineitemdepositamount; }
            set { setFieldIfDifferent(ref _lineitemdepositamount, value, ColumnNames.LINEITEMDEPOSITAMOUNT); }
        }
        
        public string rcmcheckseqno
        {
            get { return _rcmcheckseqno; }
            set { setFieldIfDifferent(ref _rcmcheckseqno, value, ColumnNames.RCMCHECKSEQNO); }
        }

        public string baitransactiontypecode
        {
            get { return _baitransactiontypecode; }
            set { setFieldIfDifferent(ref _baitransactiontypecode, value, ColumnNames.BAITRANSACTIONTYPECODE); }
        }

        public string lockboxcode
        {
            get { return _lockboxcode; }
            set { setFieldIfDifferent(ref _lockboxcode, value, ColumnNames.LOCKBOXCODE); }
        }

        /// <summary>
        /// Gets the legacy table name.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                // Fills the cache from the class name on first use. Because the class is named
                // exactly like the table, this yields "rcmtwbankdtl", the same name passed to
                // TableDefinition in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwbankdtl).Name;
                }
                return _tableName;
            }
        }

        #region " Helper " 
        #region " Hydration "
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each private field by reference to its
            // column helper. Every column listed in initTableDef needs a line here, or that column
            // has no mapping to a field.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmtwbankdtlnum, Columns.RCMTWBANKDTLNUM);
                objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM);
                objectMapper.MapColumn(ref _rcmchecknumber, Columns.RCMCHECKNUMBER);
                objectMapper.MapColumn(ref _twbankdtlcomment, Columns.TWBANKDTLCOMMENT);
                objectMapper.MapColumn(ref _deactivatedcodenum, Columns.DEACTIVATEDCODENUM);
                objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
                objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
                objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
                objectMapper.MapColumn(ref _rcmdeposittypenum, Columns.RCMDEPOSITTYPENUM);
                objectMapper.MapColumn(ref _lineitemdepositamount, Columns.LINEITEMDEPOSITAMOUNT);
                objectMapper.MapColumn(ref _rcmcheckseqno, Columns.RCMCHECKSEQNO);
                objectMapper.MapColumn(ref _baitransactiontypecode, Columns.BAITRANSACTIONTYPECODE);
                objectMapper.MapColumn(ref _lockboxcode, Columns.LOCKBOXCODE);
            });
        }
        #endregion

        #region " KeyGeneration "
        /// <summary>
        /// Only a zero key is replaced. A new object with rcmtwbankdtlnum 0 gets a key from
        /// GenerateLegacyKey for the given data source, while one already holding, say, 42 keeps
        /// it, so calling this twice does not change an assigned key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if((this.rcmtwbankdtlnum == 0))
            {
                // Assigning through the property rather than the field means the generated key
                // also goes through setFieldIfDifferent.
                this.rcmtwbankdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWBankDetailNum);
            }
        }
        /// <summary>
        /// Fixed at false for this type, which pairs with the standard SetMaxnumKey override above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        internal static TableDefinition initTableDef()
		{
			// The array size must equal the column count. Adding a column means growing this count
			// and also adding a field, a property, a ColumnNames constant, a Columns helper, an
			// entry in All and a line in the map action.
			ColumnDefinition[] columns = new ColumnDefinition[13];
			// Integer columns back long fields here. A column's position in this array is how the
			// index definitions below refer to it.
			columns[0] = new ColumnDefinition("rcmtwbankdtlnum", DataType.Integer);
			// The Property string spells the private field's name exactly. The compiler does not
			// check it, so renaming a field means changing this string by hand.
			columns[0].Property = "_rcmtwbankdtlnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key carries a nonzero MaxNumKey; every other column sets 0.
            columns[0].MaxNumKey = 1031;
			columns[1] = new ColumnDefinition("rcmtwbanknum", DataType.Integer);
			columns[1].Property = "_rcmtwbanknum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
			// The third argument is the declared width, here 50. The other Char columns declare
			// 255, 255, 8, 5 and 20.
			columns[2] = new ColumnDefinition("rcmchecknumber", DataType.Char, 50);
			columns[2].Property = "_rcmchecknumber";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("twbankdtlcomment", DataType.Char, 255);
			columns[3].Property = "_twbankdtlcomment";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("deactivatedcodenum", DataType.Integer);
			columns[4].Property = "_deactivatedcodenum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("deactivatedcomment", DataType.Char, 255);
			columns[5].Property = "_deactivatedcomment";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("deactivatedflag", DataType.Integer);
			columns[6].Property = "_deactivatedflag";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("deactivatedusernum", DataType.Integer);
			columns[7].Property = "_deactivatedusernum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("rcmdeposittypenum", DataType.Integer);
			columns[8].Property = "_rcmdeposittypenum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("lineitemdepositamount", DataType.Currency);
			columns[9].Property = "_lineitemdepositamount";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("rcmcheckseqno", DataType.Char, 8);
			columns[10].Property = "_rcmcheckseqno";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("baitransactiontypecode", DataType.Char, 5);
			columns[11].Property = "_baitransactiontypecode";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("lockboxcode", DataType.Char, 20);
			columns[12].Property = "_lockboxcode";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            
			IndexDefinition[] indices = new IndexDefinition[2];
            // Index entries refer to columns by array position, so columns[0] is the primary key
            // and columns[1] is rcmtwbanknum. Reordering the array would change what these indexes
            // cover without any compile error.
            indices[0] = new IndexDefinition("rcmtwbankdtl1", new [] { columns[0] }, DbSpace.userDatadbSpace); // PRIMARY KEY
            indices[1] = new IndexDefinition("rcmtwbankdtl2", new [] { columns[1] }, DbSpace.userDatadbSpace);
			// Besides the table name, columns and indexes, the definition records the storage
			// space and the mapped type. The last string argument is passed as it stands.
			return new TableDefinition(
                    "rcmtwbankdtl",
                    columns,
                    indices,
                    DbSpace.userDatadbSpace,
                    typeof(rcmtwbankdtl),
                    "dranerel");
		}

        /// <summary>
        /// All initial values come from the field initializers, so the constructor has nothing to
        /// set.
        /// </summary>
        public rcmtwbankdtl()
        {
        }

        /// <summary>
        /// Column helpers.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each helper is created from a ColumnNames constant and the static _tableDef. Reading
            /// these fields first triggers initialization of the outer type, so _tableDef is
            /// already built when they run.
            /// </summary>
            public static readonly IntegerColumn RCMTWBANKDTLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWBANKDTLNUM, _tableDef);
            public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMTWBANKNUM, _tableDef);
            public static readonly CharColumn RCMCHECKNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCHECKNUMBER, _tableDef);
            public static readonly CharColumn TWBANKDTLCOMMENT = DatabaseColumn.Create<CharColumn>(ColumnNames.TWBANKDTLCOMMENT, _tableDef);
            public static readonly IntegerColumn DEACTIVATEDCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDCODENUM, _tableDef);
            public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>(ColumnNames.DEACTIVATEDCOMMENT, _tableDef);
            public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDFLAG, _tableDef);
            public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DEACTIVATEDUSERNUM, _tableDef);
            public static readonly IntegerColumn RCMDEPOSITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMDEPOSITTYPENUM, _tableDef);
            public static readonly CurrencyColumn LINEITEMDEPOSITAMOUNT = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.LINEITEMDEPOSITAMOUNT, _tableDef);
            public static readonly CharColumn RCMCHECKSEQNO = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCHECKSEQNO, _tableDef);
            public static readonly CharColumn BAITRANSACTIONTYPECODE = DatabaseColumn.Create<CharColumn>(ColumnNames.BAITRANSACTIONTYPECODE, _tableDef);
            public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.LOCKBOXCODE, _tableDef);

		    /// <summary>
		    /// Lists all thirteen helpers in the same order as the columns array in initTableDef.
		    /// </summary>
		    public static readonly AllColumns All =
			    DatabaseColumn.Create(RCMTWBANKDTLNUM, RCMTWBANKNUM, RCMCHECKNUMBER, TWBANKDTLCOMMENT, DEACTIVATEDCODENUM, DEACTIVATEDCOMMENT, DEACTIVATEDFLAG, DEACTIVATEDUSERNUM, RCMDEPOSITTYPENUM, LINEITEMDEPOSITAMOUNT, RCMCHECKSEQNO, BAITRANSACTIONTYPECODE, LOCKBOXCODE);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants are used by both the setters and the Columns helpers. initTableDef
            /// repeats the same names as literals, so a rename must be made in both places.
            /// </summary>
            public const string RCMTWBANKDTLNUM = "rcmtwbankdtlnum";
            public const string RCMTWBANKNUM = "rcmtwbanknum";
            public const string RCMCHECKNUMBER = "rcmchecknumber";
            public const string TWBANKDTLCOMMENT = "twbankdtlcomment";
            public const string DEACTIVATEDCODENUM = "deactivatedcodenum";
            public const string DEACTIVATEDCOMMENT = "deactivatedcomment";
            public const string DEACTIVATEDFLAG = "deactivatedflag";
            public const string DEACTIVATEDUSERNUM = "deactivatedusernum";
            public const string RCMDEPOSITTYPENUM = "rcmdeposittypenum";
            public const string LINEITEMDEPOSITAMOUNT = "lineitemdepositamount";
            public const string RCMCHECKSEQNO = "rcmcheckseqno";
            public const string BAITRANSACTIONTYPECODE = "baitransactiontypecode";
            public const string LOCKBOXCODE = "lockboxcode";
        }

        #endregion
	}
}
