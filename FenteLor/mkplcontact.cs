using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// FenteLor.mkplcontact class stores information about a single element (row) of the mkplcontact table.
	/// Inherits from DataObject
	/// </summary>
	[Serializable()]
	public sealed class mkplcontact : DataObject {
		private long _mkplcontactnum;
		private long _mkplprospectnum;
		private long _contactmethod;
		private long _flags;

		/// <summary>
		/// This field is excluded from serialization, so deserialized rows share the static
		/// definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcontact table. These values
		/// are the default column names for FenteLor.mkplcontact instances.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Touching Columns triggers the outer static initializer first, so _tableDef is ready
			/// for these column objects.
			/// </summary>
			public readonly static IntegerColumn MKPLCONTACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLCONTACTNUM, _tableDef);
			public readonly static IntegerColumn MKPLPROSPECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MKPLPROSPECTNUM, _tableDef);
			public readonly static CharColumn MKPLCONTACTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MKPLCONTACTNAME, _tableDef);
			public readonly static IntegerColumn CONTACTMETHOD = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTACTMETHOD, _tableDef);
			public readonly static CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.PHONENUMBER, _tableDef);
			public readonly static CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.FAXNUM, _tableDef);
			public readonly static CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILADDRESS, _tableDef);
			public readonly static CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>(ColumnNames.ADDRESS1, _tableDef);
			public readonly static CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>(ColumnNames.ADDRESS2, _tableDef);
			public readonly static CharColumn ADDRESS3 = DatabaseColumn.Create<CharColumn>(ColumnNames.ADDRESS3, _tableDef);
			public readonly static CharColumn ADDRESS4 = DatabaseColumn.Create<CharColumn>(ColumnNames.ADDRESS4, _tableDef);
			public readonly static CharColumn CONTACTOTHER = DatabaseColumn.Create<CharColumn>(ColumnNames.CONTACTOTHER, _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All must hold all thirteen columns, in the same order as the column array passed to
			/// TableDefinition.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MKPLCONTACTNUM,
				MKPLPROSPECTNUM,
				MKPLCONTACTNAME,
				CONTACTMETHOD,
				PHONENUMBER,
				FAXNUM,
				EMAILADDRESS,
				ADDRESS1,
				ADDRESS2,
				ADDRESS3,
				ADDRESS4,
				CONTACTOTHER,
				FLAGS
			});
		}

		
		/// <summary>
		/// Provides a list of strongly typed column names for the mkplcontact table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// Each name must equal the ColumnDefinition name in initTableDef, or the column object
			/// points at no defined column.
			/// </summary>
			public const string MKPLCONTACTNUM = "mkplcontactnum";
			public const string MKPLPROSPECTNUM = "mkplprospectnum";
			public const string MKPLCONTACTNAME = "mkplcontactname";
			public const string CONTACTMETHOD = "contactmethod";
			public const string PHONENUMBER = "phonenumber";
			public const string FAXNUM = "faxnum";
			public const string EMAILADDRESS = "emailaddress";
			public const string ADDRESS1 = "address1";
			public const string ADDRESS2 = "address2";
			public const string ADDRESS3 = "address3";
			public const string ADDRESS4 = "address4";
			public const string CONTACTOTHER = "contactother";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Gets the underlying TableDefinition for mkplcontact class objects.
		/// </summary>
		/// <returns>TableDefinition for this mkplcontact instance</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		//these map to columns in database since the names are identical
		/// <summary>
		/// Gets/sets the mkplcontactnum for this mkplcontact instance.
		/// </summary>
		public long mkplcontactnum {
			get {
				return _mkplcontactnum;
			}
			set {
				setFieldIfDifferent(ref _mkplcontactnum, value, "mkplcontactnum");
			}
		}

		/// <summary>
		/// Gets/sets the mkplprospectnum for this mkplcontact instance.
		/// </summary>
		public long mkplprospectnum {
			get {
				return _mkplprospectnum;
			}
			set {
				// This value is not checked against any prospect here. It is just the integer the
				// non-unique index mkplcontact2 covers.
				setFieldIfDifferent(ref _mkplprospectnum, value, "mkplprospectnum");
			}
		}

		/// <summary>
		/// Gets/sets the mkplcontactname for this mkplcontact instance.
		/// </summary>
		public string mkplcontactname {
			get {
				return _mkplcontactname;
			}
			set {
				// Values are not trimmed or length-checked here. The column limits, such as 255
				// for the name, are declared only in initTableDef.
				setFieldIfDifferent(ref _mkplcontactname, value, "mkplcontactname");
			}
		}

		/// <summary>
		/// Gets/sets the contactmethod for this mkplcontact instance.
		/// </summary>
		public long contactmethod {
			get {
				return _contactmethod;
			}
			set {
				setFieldIfDifferent(ref _contactmethod, value, "contactmethod");
			}
		}

		/// <summary>
		/// Gets/sets the phonenumber for this mkplcontact instance.
		/// </summary>
		public string phonenumber {
			get {
				return _phonenumber;
			}
			set {
				setFieldIfDifferent(ref _phonenumber, value, "phonenumber");
			}
		}

		/// <summary>
		/// Gets/sets the faxnum for this mkplcontact instance.
		/// </summary>
		public string faxnum {
			get {
				return _faxnum;
			}
			set {
				setFieldIfDifferent(ref _faxnum, value, "faxnum");
			}
		}

		/// <summary>
		/// Gets/sets the emailaddress for this mkplcontact instance.
		/// </summary>
		public string emailaddress {
			get {
				return _emailaddress;
			}
			set {
				setFieldIfDifferent(ref _emailaddress, value, "emailaddress");
			}
		}

		/// <summary>
		/// Gets/sets the address1 for this mkplcontact instance.
		/// </summary>
		public string address1 {
			get {
				return _address1;
			}
			set {
				setFieldIfDifferent(ref _address1, value, "address1");
			}
		}

		/// <summary>
		/// Gets/sets the address2 for this mkplcontact instance.
		/// </summary>
		public string address2 {
			get {
				return _address2;
			}
			set {
				setFieldIfDifferent(ref _address2, value, "address2");
			}
		}

		/// <summary>
		/// Gets/sets the address3 for this mkplcontact instance.
		/// </summary>
		public string address3 {
			get {
				return _address3;
			}
			set {
				setFieldIfDifferent(ref _address3, value, "address3");
			}
		}

		/// <summary>
		/// Gets/sets the address4 for this mkplcontact instance.
		/// </summary>
		public string address4 {
			get {
				return _address4;
			}
			set {
				setFieldIfDifferent(ref _address4, value, "address4");
			}
		}

		/// <summary>
		/// Gets/sets the contactother for this mkplcontact instance.
		/// </summary>
		public string contactother {
			get {
				return _contactother;
			}
			set {
				setFieldIfDifferent(ref _contactother, value, "contactother");
			}
		}

		/// <summary>
		/// Gets/sets the flags for this mkplcontact instance.
		/// </summary>
		public long flags {
			get {
				return _flags;
			}
			set {
				// flags is stored as a plain integer column. No meaning is given to individual
				// bits in this class.
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		private static string _tableName;
		/// <summary>
		/// Gets the table name in the database for TableDefinitions of type 'mkplcontact'
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// This relies on the class name matching the table name "mkplcontact".
					_tableName = typeof(mkplcontact).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initializes the column fields (i.e., maps the class property to databse colum names)
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are bound by reference. The nine string fields start at the default string
			// and are overwritten when a row loads.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _mkplcontactnum, Columns.MKPLCONTACTNUM);
				objectMapper.MapColumn(ref _mkplprospectnum, Columns.MKPLPROSPECTNUM);
				objectMapper.MapColumn(ref _mkplcontactname, Columns.MKPLCONTACTNAME);
				objectMapper.MapColumn(ref _contactmethod, Columns.CONTACTMETHOD);
				objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
				objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
				objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
				objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
				objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);
				objectMapper.MapColumn(ref _address3, Columns.ADDRESS3);
				objectMapper.MapColumn(ref _address4, Columns.ADDRESS4);
				objectMapper.MapColumn(ref _contactother, Columns.CONTACTOTHER);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Only executes on {@link #save()} if
		/// - The object is new
		/// - SetMaxnumKey was not already called
		/// - The table is not configured to use non-standard key generation.
		/// This is not called for {@link Meldanix.Data.DataObject} instances by default.
		/// </summary>
		/// <param name="dataSourceName">Data source name of the object being saved</param>
		public override void SetMaxnumKey(string dataSourceName) {
			// A key of 0 is treated as unassigned. A key the caller set is kept, and only a new
			// row without one gets a generated number.
			if ( this.mkplcontactnum == 0 ) {
				// The counter is named by LegacyKeys.MarketPlaceContactNum and read in the data
				// source being saved to.
				this.mkplcontactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceContactNum);
			}
		}

		/// <summary>
		/// Returns true if the table is configured to use a non-standard key generation mechanism.
		/// In these tables, the key column's corresponding properties are marked with MaxNumKey 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef() {
			ColumnDefinition mkplcontactnum = new ColumnDefinition("mkplcontactnum", DataType.Integer);
			mkplcontactnum.Property = "_mkplcontactnum";
			// mkplcontactnum is the primary key. Its nonzero MaxNumKey marks it as the column
			// SetMaxnumKey fills.
			mkplcontactnum.IsPrimary = true;
			mkplcontactnum.IsIdentity = false;
			mkplcontactnum.MaxNumKey = 1177;
			// mkplprospectnum is a plain integer column with no key role of its own. It is only
			// used by the non-unique index mkplcontact2.
			ColumnDefinition mkplprospectnum = new ColumnDefinition("mkplprospectnum", DataType.Integer);
			mkplprospectnum.Property = "_mkplprospectnum";
			mkplprospectnum.IsPrimary = false;
			mkplprospectnum.IsIdentity = false;
			mkplprospectnum.MaxNumKey = 0;
			ColumnDefinition mkplcontactname = new ColumnDefinition("mkplcontactname", DataType.Char, (long)255);
			mkplcontactname.Property = "_mkplcontactname";
			mkplcontactname.IsPrimary = false;
			mkplcontactname.IsIdentity = false;
			mkplcontactname.MaxNumKey = 0;
			ColumnDefinition contactmethod = new ColumnDefinition("contactmethod", DataType.Integer);
			contactmethod.Property = "_contactmethod";
			contactmethod.IsPrimary = false;
			contactmethod.IsIdentity = false;
			contactmethod.MaxNumKey = 0;
			// Widths differ by field: phone 32, fax 30, name, email and other 255, and each
			// address line 80. Changing a width here changes the table definition.
			ColumnDefinition phonenumber = new ColumnDefinition("phonenumber", DataType.Char, (long)32);
			phonenumber.Property = "_phonenumber";
			phonenumber.IsPrimary = false;
			phonenumber.IsIdentity = false;
			phonenumber.MaxNumKey = 0;
			ColumnDefinition faxnum = new ColumnDefinition("faxnum", DataType.Char, (long)30);
			faxnum.Property = "_faxnum";
			faxnum.IsPrimary = false;
			faxnum.IsIdentity = false;
			faxnum.MaxNumKey = 0;
			ColumnDefinition emailaddress = new ColumnDefinition("emailaddress", DataType.Char, (long)255);
			emailaddress.Property = "_emailaddress";
			emailaddress.IsPrimary = false;
			emailaddress.IsIdentity = false;
			emailaddress.MaxNumKey = 0;
			ColumnDefinition address1 = new ColumnDefinition("address1", DataType.Char, (long)80);
			address1.Property = "_address1";
			address1.IsPrimary = false;
			address1.IsIdentity = false;
			address1.MaxNumKey = 0;
			ColumnDefinition address2 = new ColumnDefinition("address2", DataType.Char, (long)80);
			address2.Property = "_address2";
			address2.IsPrimary = false;
			address2.IsIdentity = false;
			address2.MaxNumKey = 0;
			ColumnDefinition address3 = new ColumnDefinition("address3", DataType.Char, (long)80);
			address3.Property = "_address3";
			address3.IsPrimary = false;
			address3.IsIdentity = false;
			address3.MaxNumKey = 0;
			ColumnDefinition address4 = new ColumnDefinition("address4", DataType.Char, (long)80);
			address4.Property = "_address4";
			address4.IsPrimary = false;
			address4.IsIdentity = false;
			address4.MaxNumKey = 0;
			ColumnDefinition contactother = new ColumnDefinition("contactother", DataType.Char, (long)255);
			contactother.Property = "_contactother";
			contactother.IsPrimary = false;
			contactother.IsIdentity = false;
			contactother.MaxNumKey = 0;
			ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;
			// mkplcontact1 is unique on the contact number, so each contact number appears once.
			IndexDefinition mkplcontact1 = new IndexDefinition("mkplcontact1", new ColumnDefinition[] { mkplcontactnum }, DbSpace.Default);
			mkplcontact1.IsUnique = true;
			// mkplcontact2 is not marked unique, so one prospect number can appear on many contact
			// rows.
			IndexDefinition mkplcontact2 = new IndexDefinition("mkplcontact2", new ColumnDefinition[] { mkplprospectnum }, DbSpace.Default);
			return new TableDefinition("mkplcontact", new ColumnDefinition[] {mkplcontactnum,mkplprospectnum,mkplcontactname,contactmethod,phonenumber,faxnum,emailaddress,address1,address2,address3,address4,contactother,flags}, new IndexDefinition[] {mkplcontact1,mkplcontact2}, DbSpace.Default, typeof(FenteLor.mkplcontact), "dranerel");
		}
		public mkplcontact() {
		}
		/// <summary>
		/// These are instance field initializers, so every new contact starts with the default
		/// string in each text column instead of null.
		/// </summary>
		private string _mkplcontactname = Default.ONBASE_DEFAULT_STRING;
		private string _phonenumber = Default.ONBASE_DEFAULT_STRING;
		private string _faxnum = Default.ONBASE_DEFAULT_STRING;
		private string _emailaddress = Default.ONBASE_DEFAULT_STRING;
		private string _address1 = Default.ONBASE_DEFAULT_STRING;
		private string _address2 = Default.ONBASE_DEFAULT_STRING;
		private string _address3 = Default.ONBASE_DEFAULT_STRING;
		private string _address4 = Default.ONBASE_DEFAULT_STRING;
		private string _contactother = Default.ONBASE_DEFAULT_STRING;
	}
}
