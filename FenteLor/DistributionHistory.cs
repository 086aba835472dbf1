/*
 * Maps one row of the distributionhistory table onto a serializable DataObject. Each private field
 * holds one column value, and each public property writes through base.setFieldIfDifferent along
 * with that column's name. A static TableDefinition is built once by initTableDef and describes
 * the twenty columns, their types and lengths, and one unique index. GetTableDefinition hands that
 * definition to the base class, and the nested Columns class builds its typed column objects from
 * it. InitializeColumns registers a map action that binds each private field by reference to its
 * column object, which is how values move between a row and this object. Four lists of names must
 * agree: the ColumnNames constants, the literals in Columns, the Property strings in initTableDef
 * and the private field names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// The instance fields below carry every column value of a row, so they are what a serialized
	/// copy of this object holds for the table.
	/// </summary>
	[Serializable]
	public sealed class distributionhistory : DataObject
	{
		/// <summary>
		/// Long fields have no initializer and start at 0. No key is generated for this table (see
		/// SetMaxnumKey), so distributejobnum keeps whatever value the caller sets.
		/// </summary>
		private long _distributejobnum;
		public long distributejobnum
		{
			get
      {
				return this._distributejobnum;
			}
			set
      {
        // The base method receives the backing field by reference plus the column name. Every
        // setter below follows this pattern, and each name string equals its ColumnNames entry.
        base.setFieldIfDifferent<long>(ref this._distributejobnum, value, "distributejobnum");
      }
		}
		private long _jobnum;
		public long jobnum
		{
			get
      {
				return this._jobnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._jobnum, value, "jobnum");
      }
		}
		private long _recipientnum;
		public long recipientnum
		{
			get
      {
				return this._recipientnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._recipientnum, value, "recipientnum");
      }
		}
		private long _jobtype;
		public long jobtype
		{
			get
      {
				return this._jobtype;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._jobtype, value, "jobtype");
      }
		}
		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so an
		/// object that has never been loaded still holds that shared default in every text column.
		/// </summary>
		private string _address1 = Common.Default.ONBASE_DEFAULT_STRING;
		public string address1
		{
			get
      {
				return this._address1;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._address1, value, "address1");
      }
		}
		private string _address2 = Common.Default.ONBASE_DEFAULT_STRING;
		public string address2
		{
			get
      {
				return this._address2;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._address2, value, "address2");
      }
		}
		private string _address3 = Common.Default.ONBASE_DEFAULT_STRING;
		public string address3
		{
			get
      {
				return this._address3;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._address3, value, "address3");
      }
		}
		/// <summary>
		/// faxnum is declared with length 30 in initTableDef, shorter than the 80 used for the
		/// address and email columns.
		/// </summary>
		private string _faxnum = Common.Default.ONBASE_DEFAULT_STRING;
		public string faxnum
		{
			get
      {
				return this._faxnum;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._faxnum, value, "faxnum");
      }
		}
		private string _email = Common.Default.ONBASE_DEFAULT_STRING;
		public string email
		{
			get
      {
				return this._email;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._email, value, "email");
      }
		}
		private string _emailcc1 = Common.Default.ONBASE_DEFAULT_STRING;
		public string emailcc1
		{
			get
      {
				return this._emailcc1;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._emailcc1, value, "emailcc1");
      }
		}
		private string _emailcc2 = Common.Default.ONBASE_DEFAULT_STRING;
		public string emailcc2
		{
			get
      {
				return this._emailcc2;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._emailcc2, value, "emailcc2");
      }
		}
		/// <summary>
		/// The date starts at the shared Common.Default.ONBASE_DEFAULT_DATETIME value. It is the
		/// only date column and is declared as DateTimeUtc in initTableDef.
		/// </summary>
		private DateTime _datesent = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime datesent
		{
			get
      {
				return this._datesent;
			}
			set
      {
        base.setFieldIfDifferent<DateTime>(ref this._datesent, value, "datesent");
      }
		}
		private long _itemnum;
		public long itemnum
		{
			get
      {
				return this._itemnum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
      }
		}
		/// <summary>
		/// attempt and distributejobnum together form the unique index distributionhistory2. For
		/// example, rows (10, 1) and (10, 2) may coexist, but a second row with job 10 and attempt
		/// 1 breaks the index.
		/// </summary>
		private long _attempt;
		public long attempt
		{
			get
      {
				return this._attempt;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._attempt, value, "attempt");
      }
		}
		private long _distributionflags;
		public long distributionflags
		{
			get
      {
				return this._distributionflags;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._distributionflags, value, "distributionflags");
      }
		}
		private long _deliveryinfonum;
		public long deliveryinfonum
		{
			get
      {
				return this._deliveryinfonum;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._deliveryinfonum, value, "deliveryinfonum");
      }
		}
		/// <summary>
		/// pdfpassword and initvectordata are the two widest text columns, each declared with
		/// length 255.
		/// </summary>
		private string _pdfpassword = Common.Default.ONBASE_DEFAULT_STRING;
		public string pdfpassword
		{
			get
      {
				return this._pdfpassword;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._pdfpassword, value, "pdfpassword");
      }
		}
		private long _flags;
		public long flags
		{
			get
      {
				return this._flags;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
      }
		}
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		public string initvectordata
		{
			get
      {
				return this._initvectordata;
			}
			set
      {
        base.setFieldIfDifferent<string>(ref this._initvectordata, value, "initvectordata");
      }
		}
		private long _cryptotype;
		public long cryptotype
		{
			get
      {
				return this._cryptotype;
			}
			set
      {
        base.setFieldIfDifferent<long>(ref this._cryptotype, value, "cryptotype");
      }
		}
		/// <summary>
		/// This static initializer runs before any instance or Columns member can use _tableDef. It
		/// calls initTableDef, which in turn reads TableName while the type is still initializing.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Static initializers run in textual order, and this field has none. The name assigned
		/// during the _tableDef initializer above is therefore not overwritten afterwards; an
		/// initializer added here would run after initTableDef had already used the name.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
        // The name comes from the class's own name, so the table is exactly "distributionhistory".
        // Renaming the class changes the table it maps to.
        if (_tableName == null)
        {
          _tableName = typeof(distributionhistory).Name;
        }

				return _tableName;
			}
		}
		/// <summary>
		/// Every instance returns the same shared static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Typed column objects used by the map action and for building queries. Each is looked up
		/// in _tableDef by a literal name, so first use of this class forces the outer type's
		/// static initializer to build _tableDef. The literals must match the ColumnNames strings
		/// used in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn DISTRIBUTEJOBNUM = DatabaseColumn.Create<IntegerColumn>("distributejobnum", _tableDef);
			public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>("jobnum", _tableDef);
			public static readonly IntegerColumn RECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("recipientnum", _tableDef);
			public static readonly IntegerColumn JOBTYPE = DatabaseColumn.Create<IntegerColumn>("jobtype", _tableDef);
			public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
			public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);
			public static readonly CharColumn ADDRESS3 = DatabaseColumn.Create<CharColumn>("address3", _tableDef);
			public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);
			public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);
			public static readonly CharColumn EMAILCC1 = DatabaseColumn.Create<CharColumn>("emailcc1", _tableDef);
			public static readonly CharColumn EMAILCC2 = DatabaseColumn.Create<CharColumn>("emailcc2", _tableDef);
			public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>("datesent", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ATTEMPT = DatabaseColumn.Create<IntegerColumn>("attempt", _tableDef);
			public static readonly IntegerColumn DISTRIBUTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("distributionflags", _tableDef);
			public static readonly IntegerColumn DELIVERYINFONUM = DatabaseColumn.Create<IntegerColumn>("deliveryinfonum", _tableDef);
			public static readonly CharColumn PDFPASSWORD = DatabaseColumn.Create<CharColumn>("pdfpassword", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			/// <summary>
			/// All lists the twenty columns in the same order as the column array passed to
			/// TableDefinition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DISTRIBUTEJOBNUM, JOBNUM, RECIPIENTNUM, JOBTYPE, ADDRESS1, ADDRESS2, ADDRESS3, FAXNUM, EMAIL, EMAILCC1, EMAILCC2, DATESENT, ITEMNUM, ATTEMPT, DISTRIBUTIONFLAGS, DELIVERYINFONUM, PDFPASSWORD, FLAGS, INITVECTORDATA, CRYPTOTYPE });
		}
		public static class ColumnNames
		{
			public const string DISTRIBUTEJOBNUM = "distributejobnum";
			public const string JOBNUM = "jobnum";
			public const string RECIPIENTNUM = "recipientnum";
			public const string JOBTYPE = "jobtype";
			public const string ADDRESS1 = "address1";
			public const string ADDRESS2 = "address2";
			public const string ADDRESS3 = "address3";
			public const string FAXNUM = "faxnum";
			public const string EMAIL = "email";
			public const string EMAILCC1 = "emailcc1";
			public const string EMAILCC2 = "emailcc2";
			public const string DATESENT = "datesent";
			public const string ITEMNUM = "itemnum";
			public const string ATTEMPT = "attempt";
			public const string DISTRIBUTIONFLAGS = "distributionflags";
			public const string DELIVERYINFONUM = "deliveryinfonum";
			public const string PDFPASSWORD = "pdfpassword";
			public const string FLAGS = "flags";
			public const string INITVECTORDATA = "initvectordata";
			public const string CRYPTOTYPE = "cryptotype";
		}
		/// <summary>
		/// The delegate is handed to the builder rather than run inline. Each MapColumn call passes
		/// a private field by reference, so the mapper can read or assign it directly, bypassing
		/// the property setters and setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._distributejobnum, Columns.DISTRIBUTEJOBNUM);
				objectMapper.MapColumn(ref this._jobnum, Columns.JOBNUM);
				objectMapper.MapColumn(ref this._recipientnum, Columns.RECIPIENTNUM);
				objectMapper.MapColumn(ref this._jobtype, Columns.JOBTYPE);
				objectMapper.MapColumn(ref this._address1, Columns.ADDRESS1);
				objectMapper.MapColumn(ref this._address2, Columns.ADDRESS2);
				objectMapper.MapColumn(ref this._address3, Columns.ADDRESS3);
				objectMapper.MapColumn(ref this._faxnum, Columns.FAXNUM);
				objectMapper.MapColumn(ref this._email, Columns.EMAIL);
				objectMapper.MapColumn(ref this._emailcc1, Columns.EMAILCC1);
				objectMapper.MapColumn(ref this._emailcc2, Columns.EMAILCC2);
				objectMapper.MapColumn(ref this._datesent, Columns.DATESENT);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._attempt, Columns.ATTEMPT);
				objectMapper.MapColumn(ref this._distributionflags, Columns.DISTRIBUTIONFLAGS);
				objectMapper.MapColumn(ref this._deliveryinfonum, Columns.DELIVERYINFONUM);
				objectMapper.MapColumn(ref this._pdfpassword, Columns.PDFPASSWORD);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._initvectordata, Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref this._cryptotype, Columns.CRYPTOTYPE);
			});
		}
		/// <summary>
		/// This method assigns no key. Every column here has MaxNumKey 0 and none is primary, so
		/// distributejobnum and attempt are stored as the caller set them.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Each Property string names the private backing field (such as "_jobnum"), not the public
		/// property, so renaming a field means updating its string here. Every column in this table
		/// is non-primary and non-identity, with MaxNumKey 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition cDdistributejobnum = new ColumnDefinition(ColumnNames.DISTRIBUTEJOBNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_distributejobnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDjobnum = new ColumnDefinition(ColumnNames.JOBNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_jobnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDrecipientnum = new ColumnDefinition(ColumnNames.RECIPIENTNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_recipientnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDjobtype = new ColumnDefinition(ColumnNames.JOBTYPE, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_jobtype",
				MaxNumKey = 0
			};
			// Text lengths: the three address columns and the three email columns use 80. Integer
			// and date columns pass no length.
			ColumnDefinition cDaddress1 = new ColumnDefinition(ColumnNames.ADDRESS1, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_address1",
				MaxNumKey = 0
			};
			ColumnDefinition cDaddress2 = new ColumnDefinition(ColumnNames.ADDRESS2, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_address2",
				MaxNumKey = 0
			};
			ColumnDefinition cDaddress3 = new ColumnDefinition(ColumnNames.ADDRESS3, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_address3",
				MaxNumKey = 0
			};
			ColumnDefinition cDfaxnum = new ColumnDefinition(ColumnNames.FAXNUM, DataType.Char, 30L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_faxnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDemail = new ColumnDefinition(ColumnNames.EMAIL, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_email",
				MaxNumKey = 0
			};
			ColumnDefinition cDemailcc1 = new ColumnDefinition(ColumnNames.EMAILCC1, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_emailcc1",
				MaxNumKey = 0
			};
			ColumnDefinition cDemailcc2 = new ColumnDefinition(ColumnNames.EMAILCC2, DataType.Char, 80L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_emailcc2",
				MaxNumKey = 0
			};
			ColumnDefinition cDdatesent = new ColumnDefinition(ColumnNames.DATESENT, DataType.DateTimeUtc)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_datesent",
				MaxNumKey = 0
			};
			ColumnDefinition cDitemnum = new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_itemnum",
				MaxNumKey = 0
			};
			ColumnDefinition cDattempt = new ColumnDefinition(ColumnNames.ATTEMPT, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_attempt",
				MaxNumKey = 0
			};
			ColumnDefinition cDdistributionflags = new ColumnDefinition(ColumnNames.DISTRIBUTIONFLAGS, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_distributionflags",
				MaxNumKey = 0
			};
			ColumnDefinition cDdeliveryinfonum = new ColumnDefinition(ColumnNames.DELIVERYINFONUM, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_deliveryinfonum",
				MaxNumKey = 0
			};
			ColumnDefinition cDpdfpassword = new ColumnDefinition(ColumnNames.PDFPASSWORD, DataType.Char, 255L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_pdfpassword",
				MaxNumKey = 0
			};
			ColumnDefinition cDflags = new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_flags",
				MaxNumKey = 0
			};
			ColumnDefinition cDinitvectordata = new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.Char, 255L)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_initvectordata",
				MaxNumKey = 0
			};
			ColumnDefinition cDcryptotype = new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.Integer)
			{
				IsPrimary = false,
				IsIdentity = false,
				Property = "_cryptotype",
				MaxNumKey = 0
			};
			// This is the table's only index: distributionhistory2 over distributejobnum then
			// attempt, placed in DbSpace.Default like the table itself.
			IndexDefinition[] idDistributionhistoryIndexes = new IndexDefinition[] { new IndexDefinition("distributionhistory2", new ColumnDefinition[] { cDdistributejobnum, cDattempt }, DbSpace.Default) };
			// Uniqueness is set on the array element after construction. Without this line the
			// index would be built non-unique and duplicate (distributejobnum, attempt) pairs
			// would be accepted.
			idDistributionhistoryIndexes[0].IsUnique = true;

			// The column order here sets the table's column order. "dranerel" is passed through as
			// given.
			return new TableDefinition(TableName, new ColumnDefinition[] { cDdistributejobnum, cDjobnum, cDrecipientnum, cDjobtype, cDaddress1, cDaddress2, cDaddress3, cDfaxnum, cDemail, cDemailcc1, cDemailcc2, cDdatesent, cDitemnum, cDattempt, cDdistributionflags, cDdeliveryinfonum, cDpdfpassword, cDflags, cDinitvectordata, cDcryptotype }, idDistributionhistoryIndexes, DbSpace.Default, typeof(distributionhistory), "dranerel");
		}
	}
}
