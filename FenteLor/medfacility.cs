/*
 * Maps one row of the medfacility table to an object the Meldanix.Data layer can load and save.
 * The row has nineteen columns: a generated long key, seven more long values and eleven character
 * fields. initTableDef builds the column types, widths, key and three unique indexes once into a
 * static TableDefinition shared by all instances. The nested Columns objects are created from that
 * definition, and InitializeColumns binds every private field to its column by reference.
 * SetMaxnumKey fills facilitynum from KeyGenerator only while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>"medfacility" DataObject definition</summary>
	[Serializable]
	public sealed class medfacility : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>Column definitions that map to the local properties</summary>
		public static class Columns
		{
			/// <summary>
			/// Column objects come from the shared _tableDef. Columns is a nested static class, so
			/// the first use of any entry runs medfacility's type initializer, and the definition
			/// already exists. The generic type follows the DataType chosen in initTableDef:
			/// IntegerColumn for every Int64 column and CharColumn for every Char column.
			/// </summary>
			public static readonly IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
			public static readonly CharColumn FACILITYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FACILITYNAME, _tableDef);
			public static readonly IntegerColumn ACTIVEPERIOD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIVEPERIOD, _tableDef);
			public static readonly CharColumn CHTAUTONAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CHTAUTONAME, _tableDef);
			public static readonly IntegerColumn DELINQDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DELINQDAYS, _tableDef);
			public static readonly IntegerColumn LEGALSTATUSDELAY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.LEGALSTATUSDELAY, _tableDef);
			public static readonly IntegerColumn ALLOWEMERGENCYACC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ALLOWEMERGENCYACC, _tableDef);
			public static readonly CharColumn FACILITYNAMEHL7 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FACILITYNAMEHL7, _tableDef);
			public static readonly IntegerColumn REQUESTDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.REQUESTDAYS, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly IntegerColumn SECURITYFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SECURITYFLAGS, _tableDef);
			public static readonly CharColumn TERMDIGITMASK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.TERMDIGITMASK, _tableDef);
			public static readonly CharColumn ADDRESS1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ADDRESS1, _tableDef);
			public static readonly CharColumn ADDRESS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ADDRESS2, _tableDef);
			public static readonly CharColumn CITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CITY, _tableDef);
			public static readonly CharColumn STATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.STATE, _tableDef);
			public static readonly CharColumn ZIPCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ZIPCODE, _tableDef);
			public static readonly CharColumn PHONENUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.PHONENUMBER, _tableDef);
			public static readonly CharColumn FAXNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FAXNUM, _tableDef);
			/// <summary>
			/// All holds the nineteen columns in the same order as ColumnNames, the map action and
			/// the ColumnDefinition array in initTableDef. A new column needs an entry in each of
			/// these, plus a field, a property and a ColumnDefinition, or it will not be read or
			/// written.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{FACILITYNUM, FACILITYNAME, ACTIVEPERIOD, CHTAUTONAME, DELINQDAYS, LEGALSTATUSDELAY, ALLOWEMERGENCYACC, FACILITYNAMEHL7, REQUESTDAYS, FLAGS, SECURITYFLAGS, TERMDIGITMASK, ADDRESS1, ADDRESS2, CITY, STATE, ZIPCODE, PHONENUMBER, FAXNUM});
		}

		/// <summary>String column name constants used by quoted queries</summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Each constant is spelled exactly as the name given to its ColumnDefinition in
			/// initTableDef and as the string passed by its property setter. Renaming a column
			/// means changing all three together.
			/// </summary>
			public const string FACILITYNUM = @"facilitynum";
			public const string FACILITYNAME = @"facilityname";
			public const string ACTIVEPERIOD = @"activeperiod";
			public const string CHTAUTONAME = @"chtautoname";
			public const string DELINQDAYS = @"delinqdays";
			public const string LEGALSTATUSDELAY = @"legalstatusdelay";
			public const string ALLOWEMERGENCYACC = @"allowemergencyacc";
			public const string FACILITYNAMEHL7 = @"facilitynamehl7";
			public const string REQUESTDAYS = @"requestdays";
			public const string FLAGS = @"flags";
			public const string SECURITYFLAGS = @"securityflags";
			public const string TERMDIGITMASK = @"termdigitmask";
			public const string ADDRESS1 = @"address1";
			public const string ADDRESS2 = @"address2";
			public const string CITY = @"city";
			public const string STATE = @"state";
			public const string ZIPCODE = @"zipcode";
			public const string PHONENUMBER = @"phonenumber";
			public const string FAXNUM = @"faxnum";
		}

		/// <summary>"facilitynum" true value for for member _facilitynum</summary>
		private long _facilitynum;

		/// <summary>"medfacility" true value for table name.</summary>
		private static string _tableName;

		/// <summary>"facilitynum" property</summary>
		public long facilitynum
		{
			get { return _facilitynum; }
			// Every setter hands the base class helper the field by ref, the new value and the
			// column name. Giving facilitynum a nonzero value here before saving stops
			// SetMaxnumKey from replacing it.
			set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
		}

		/// <summary>"facilityname" true value for for member _facilityname</summary>
		private string _facilityname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"facilityname" property</summary>
		public string facilityname
		{
			// Text fields start at the shared Default constant rather than null, so a new
			// facility's names, mask, address and phone fields read as that value until assigned.
			// This matters for facilityname and facilitynamehl7, which sit under unique indexes.
			get { return _facilityname; }
			set { setFieldIfDifferent(ref _facilityname, value, "facilityname"); }
		}

		/// <summary>"activeperiod" true value for for member _activeperiod</summary>
		private long _activeperiod;

		/// <summary>"activeperiod" property</summary>
		public long activeperiod
		{
			get { return _activeperiod; }
			set { setFieldIfDifferent(ref _activeperiod, value, "activeperiod"); }
		}

		/// <summary>"chtautoname" true value for for member _chtautoname</summary>
		private string _chtautoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"chtautoname" property</summary>
		public string chtautoname
		{
			get { return _chtautoname; }
			set { setFieldIfDifferent(ref _chtautoname, value, "chtautoname"); }
		}

		/// <summary>"delinqdays" true value for for member _delinqdays</summary>
		private long _delinqdays;

		/// <summary>"delinqdays" property</summary>
		public long delinqdays
		{
			get { return _delinqdays; }
			set { setFieldIfDifferent(ref _delinqdays, value, "delinqdays"); }
		}

		/// <summary>"legalstatusdelay" true value for for member _legalstatusdelay</summary>
		private long _legalstatusdelay;

		/// <summary>"legalstatusdelay" property</summary>
		public long legalstatusdelay
		{
			get { return _legalstatusdelay; }
			set { setFieldIfDifferent(ref _legalstatusdelay, value, "legalstatusdelay"); }
		}

		/// <summary>"allowemergencyacc" true value for for member _allowemergencyacc</summary>
		private long _allowemergencyacc;

		/// <summary>"allowemergencyacc" property</summary>
		public long allowemergencyacc
		{
			get { return _allowemergencyacc; }
			set { setFieldIfDifferent(ref _allowemergencyacc, value, "allowemergencyacc"); }
		}

		/// <summary>"facilitynamehl7" true value for for member _facilitynamehl7</summary>
		private string _facilitynamehl7 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"facilitynamehl7" property</summary>
		public string facilitynamehl7
		{
			get { return _facilitynamehl7; }
			set { setFieldIfDifferent(ref _facilitynamehl7, value, "facilitynamehl7"); }
		}

		/// <summary>"requestdays" true value for for member _requestdays</summary>
		private long _requestdays;

		/// <summary>"requestdays" property</summary>
		public long requestdays
		{
			get { return _requestdays; }
			set { setFieldIfDifferent(ref _requestdays, value, "requestdays"); }
		}

		/// <summary>"flags" true value for for member _flags</summary>
		private long _flags;

		/// <summary>"flags" property</summary>
		public long flags
		{
			get { return _flags; }
			// flags and securityflags are stored as single long values. This class reads and
			// writes them whole and does not test or combine individual bits.
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>"securityflags" true value for for member _securityflags</summary>
		private long _securityflags;

		/// <summary>"securityflags" property</summary>
		public long securityflags
		{
			get { return _securityflags; }
			set { setFieldIfDifferent(ref _securityflags, value, "securityflags"); }
		}

		/// <summary>"termdigitmask" true value for for member _termdigitmask</summary>
		private string _termdigitmask = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"termdigitmask" property</summary>
		public string termdigitmask
		{
			get { return _termdigitmask; }
			set { setFieldIfDifferent(ref _termdigitmask, value, "termdigitmask"); }
		}

		/// <summary>"address1" true value for for member _address1</summary>
		private string _address1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"address1" property</summary>
		public string address1
		{
			get { return _address1; }
			set { setFieldIfDifferent(ref _address1, value, "address1"); }
		}

		/// <summary>"address2" true value for for member _address2</summary>
		private string _address2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"address2" property</summary>
		public string address2
		{
			get { return _address2; }
			set { setFieldIfDifferent(ref _address2, value, "address2"); }
		}

		/// <summary>"city" true value for for member _city</summary>
		private string _city = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"city" property</summary>
		public string city
		{
			get { return _city; }
			set { setFieldIfDifferent(ref _city, value, "city"); }
		}

		/// <summary>"state" true value for for member _state</summary>
		private string _state = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"state" property</summary>
		public string state
		{
			get { return _state; }
			set { setFieldIfDifferent(ref _state, value, "state"); }
		}

		/// <summary>"zipcode" true value for for member _zipcode</summary>
		private string _zipcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"zipcode" property</summary>
		public string zipcode
		{
			get { return _zipcode; }
			set { setFieldIfDifferent(ref _zipcode, value, "zipcode"); }
		}

		/// <summary>"phonenumber" true value for for member _phonenumber</summary>
		private string _phonenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"phonenumber" property</summary>
		public string phonenumber
		{
			get { return _phonenumber; }
			set { setFieldIfDifferent(ref _phonenumber, value, "phonenumber"); }
		}

		/// <summary>"faxnum" true value for for member _faxnum</summary>
		private string _faxnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"faxnum" property</summary>
		public string faxnum
		{
			get { return _faxnum; }
			set { setFieldIfDifferent(ref _faxnum, value, "faxnum"); }
		}

		/// <summary>"medfacility" true value for table name.</summary>
		public static string TableName
		{
			get
			{
				// The name is computed once from typeof(medfacility).Name and then reused. It
				// yields the same text as the table name passed to TableDefinition in
				// initTableDef, so renaming the class would change this value but not the
				// definition.
				if (null == _tableName)
				{
				    _tableName = typeof(medfacility).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance and passes each private field by ref, so the
			// mapper fills and reads the fields directly without going through the property
			// setters. The nineteen calls follow the order of Columns.All and the ColumnDefinition
			// array.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);

					objectMapper.MapColumn(ref _facilityname, Columns.FACILITYNAME);

					objectMapper.MapColumn(ref _activeperiod, Columns.ACTIVEPERIOD);

					objectMapper.MapColumn(ref _chtautoname, Columns.CHTAUTONAME);

					objectMapper.MapColumn(ref _delinqdays, Columns.DELINQDAYS);

					objectMapper.MapColumn(ref _legalstatusdelay, Columns.LEGALSTATUSDELAY);

					objectMapper.MapColumn(ref _allowemergencyacc, Columns.ALLOWEMERGENCYACC);

					objectMapper.MapColumn(ref _facilitynamehl7, Columns.FACILITYNAMEHL7);

					objectMapper.MapColumn(ref _requestdays, Columns.REQUESTDAYS);

					objectMapper.MapColumn(ref _flags, Columns.FLAGS);

					objectMapper.MapColumn(ref _securityflags, Columns.SECURITYFLAGS);

					objectMapper.MapColumn(ref _termdigitmask, Columns.TERMDIGITMASK);

					objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);

					objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);

					objectMapper.MapColumn(ref _city, Columns.CITY);

					objectMapper.MapColumn(ref _state, Columns.STATE);

					objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);

					objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);

					objectMapper.MapColumn(ref _faxnum, Columns.FAXNUM);
				});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			
			// A new object's facilitynum is 0, so it receives a value from KeyGenerator under
			// LegacyKeys.FacilityNum. An object that already has a key, say facilitynum 7 from a
			// load or an explicit set, is left unchanged, so calling this twice never replaces an
			// assigned key.
			if (facilitynum == 0)
			{
				facilitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FacilityNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition facilitynum = new Meldanix.Data.ColumnDefinition("facilitynum", Meldanix.Data.DataType.Int64);
			facilitynum.Property = "_facilitynum";
			// facilitynum is the primary key and not an identity column, so values come from
			// SetMaxnumKey or the caller rather than the database. It is the only column here with
			// a nonzero MaxNumKey; meddepartment's key uses 190.
			facilitynum.IsPrimary = true;
			facilitynum.IsIdentity = false;
			facilitynum.MaxNumKey = 187;
			// facilityname is a Char column 50 wide. Together with facilitynamehl7 it is one of
			// the two text columns that also get unique indexes below.
			Meldanix.Data.ColumnDefinition facilityname = new Meldanix.Data.ColumnDefinition("facilityname", Meldanix.Data.DataType.Char, 50);
			facilityname.Property = "_facilityname";
			facilityname.IsPrimary = false;
			facilityname.IsIdentity = false;
			facilityname.MaxNumKey = 0;
			// activeperiod, delinqdays, legalstatusdelay, allowemergencyacc, requestdays, flags
			// and securityflags are all defined as Int64, not primary, not identity and with
			// MaxNumKey 0. They match the long fields, which start at 0.
			Meldanix.Data.ColumnDefinition activeperiod = new Meldanix.Data.ColumnDefinition("activeperiod", Meldanix.Data.DataType.Int64);
			activeperiod.Property = "_activeperiod";
			activeperiod.IsPrimary = false;
			activeperiod.IsIdentity = false;
			activeperiod.MaxNumKey = 0;
			// chtautoname is a Char column 100 wide. Its field starts at the shared default string
			// like the other text fields.
			Meldanix.Data.ColumnDefinition chtautoname = new Meldanix.Data.ColumnDefinition("chtautoname", Meldanix.Data.DataType.Char, 100);
			chtautoname.Property = "_chtautoname";
			chtautoname.IsPrimary = false;
			chtautoname.IsIdentity = false;
			chtautoname.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition delinqdays = new Meldanix.Data.ColumnDefinition("delinqdays", Meldanix.Data.DataType.Int64);
			delinqdays.Property = "_delinqdays";
			delinqdays.IsPrimary = false;
			delinqdays.IsIdentity = false;
			delinqdays.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition legalstatusdelay = new Meldanix.Data.ColumnDefinition("legalstatusdelay", Meldanix.Data.DataType.Int64);
			legalstatusdelay.Property = "_legalstatusdelay";
			legalstatusdelay.IsPrimary = false;
			legalstatusdelay.IsIdentity = false;
			legalstatusdelay.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition allowemergencyacc = new Meldanix.Data.ColumnDefinition("allowemergencyacc", Meldanix.Data.DataType.Int64);
			allowemergencyacc.Property = "_allowemergencyacc";
			allowemergencyacc.IsPrimary = false;
			allowemergencyacc.IsIdentity = false;
			allowemergencyacc.MaxNumKey = 0;
			// facilitynamehl7 is 30 characters wide, the same width meddepartment gives
			// dptnamehl7.
			Meldanix.Data.ColumnDefinition facilitynamehl7 = new Meldanix.Data.ColumnDefinition("facilitynamehl7", Meldanix.Data.DataType.Char, 30);
			facilitynamehl7.Property = "_facilitynamehl7";
			facilitynamehl7.IsPrimary = false;
			facilitynamehl7.IsIdentity = false;
			facilitynamehl7.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition requestdays = new Meldanix.Data.ColumnDefinition("requestdays", Meldanix.Data.DataType.Int64);
			requestdays.Property = "_requestdays";
			requestdays.IsPrimary = false;
			requestdays.IsIdentity = false;
			requestdays.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int64);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition securityflags = new Meldanix.Data.ColumnDefinition("securityflags", Meldanix.Data.DataType.Int64);
			securityflags.Property = "_securityflags";
			securityflags.IsPrimary = false;
			securityflags.IsIdentity = false;
			securityflags.MaxNumKey = 0;
			// termdigitmask is the narrowest text column apart from zipcode, at 20 characters.
			Meldanix.Data.ColumnDefinition termdigitmask = new Meldanix.Data.ColumnDefinition("termdigitmask", Meldanix.Data.DataType.Char, 20);
			termdigitmask.Property = "_termdigitmask";
			termdigitmask.IsPrimary = false;
			termdigitmask.IsIdentity = false;
			termdigitmask.MaxNumKey = 0;
			// The contact columns use these widths: address1 and address2 80, city 200, state 100,
			// zipcode 10, phonenumber 32 and faxnum 30. These definitions are the only place the
			// widths appear in this class, since the string properties take values of any length.
			Meldanix.Data.ColumnDefinition address1 = new Meldanix.Data.ColumnDefinition("address1", Meldanix.Data.DataType.Char, 80);
			address1.Property = "_address1";
			address1.IsPrimary = false;
			address1.IsIdentity = false;
			address1.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition address2 = new Meldanix.Data.ColumnDefinition("address2", Meldanix.Data.DataType.Char, 80);
			address2.Property = "_address2";
			address2.IsPrimary = false;
			address2.IsIdentity = false;
			address2.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition city = new Meldanix.Data.ColumnDefinition("city", Meldanix.Data.DataType.Char, 200);
			city.Property = "_city";
			city.IsPrimary = false;
			city.IsIdentity = false;
			city.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition state = new Meldanix.Data.ColumnDefinition("state", Meldanix.Data.DataType.Char, 100);
			state.Property = "_state";
			state.IsPrimary = false;
			state.IsIdentity = false;
			state.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition zipcode = new Meldanix.Data.ColumnDefinition("zipcode", Meldanix.Data.DataType.Char, 10);
			zipcode.Property = "_zipcode";
			zipcode.IsPrimary = false;
			zipcode.IsIdentity = false;
			zipcode.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition phonenumber = new Meldanix.Data.ColumnDefinition("phonenumber", Meldanix.Data.DataType.Char, 32);
			phonenumber.Property = "_phonenumber";
			phonenumber.IsPrimary = false;
			phonenumber.IsIdentity = false;
			phonenumber.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition faxnum = new Meldanix.Data.ColumnDefinition("faxnum", Meldanix.Data.DataType.Char, 30);
			faxnum.Property = "_faxnum";
			faxnum.IsPrimary = false;
			faxnum.IsIdentity = false;
			faxnum.MaxNumKey = 0;
			// Three unique indexes are built: medfacility2 on the key, medfacility3 on
			// facilityname and medfacility4 on facilitynamehl7. Two facilities therefore cannot
			// share either name. Because every new object starts both names at the same default
			// string, saving more than one row with either still unset would conflict.
			Meldanix.Data.IndexDefinition medfacility2 = new Meldanix.Data.IndexDefinition("medfacility2", new Meldanix.Data.ColumnDefinition[] { facilitynum }, Meldanix.Data.DbSpace.Data);
			medfacility2.IsUnique = true;
			Meldanix.Data.IndexDefinition medfacility3 = new Meldanix.Data.IndexDefinition("medfacility3", new Meldanix.Data.ColumnDefinition[] { facilityname }, Meldanix.Data.DbSpace.Data);
			medfacility3.IsUnique = true;
			Meldanix.Data.IndexDefinition medfacility4 = new Meldanix.Data.IndexDefinition("medfacility4", new Meldanix.Data.ColumnDefinition[] { facilitynamehl7 }, Meldanix.Data.DbSpace.Data);
			medfacility4.IsUnique = true;
			// The ColumnDefinition array fixes the column order and matches Columns.All and the
			// map action. The table is named medfacility, the same text TableName returns, and the
			// trailing arguments repeat the pattern used in the other two table definitions.
			return new Meldanix.Data.TableDefinition("medfacility", new Meldanix.Data.ColumnDefinition[] { facilitynum, facilityname, activeperiod, chtautoname, delinqdays, legalstatusdelay, allowemergencyacc, facilitynamehl7, requestdays, flags, securityflags, termdigitmask, address1, address2, city, state, zipcode, phonenumber, faxnum}, new Meldanix.Data.IndexDefinition[] { medfacility2, medfacility3, medfacility4 }, Meldanix.Data.DbSpace.Data, typeof(medfacility), "dranerel");
		}


		/// <summary>
		/// The field is static, so initTableDef runs once when the type is initialized and every
		/// instance and Columns entry share the result. It is the only static field with an
		/// initializer, so it is set before any Columns entry reads it.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = medfacility.initTableDef();

	}	
}
