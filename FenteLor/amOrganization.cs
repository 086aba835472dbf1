/*
 * Maps one row of the amorganization table: a numeric organization key, a name, a type, a
 * description and flags. The table definition is built once during static initialization and
 * shared with the nested Columns handles. InitializeColumns binds each private field by reference
 * for the mapper, while public setters route changes through setFieldIfDifferent with the column
 * name. amorgannum is the primary key, and SetMaxnumKey fills it from KeyGenerator when it is
 * still zero. This is the same pattern amorganrole uses for its role key.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
namespace FenteLor
{
	[System.Serializable]
	public sealed class amorganization : DataObject
	{
		private long _amorgannum;

		/// <summary>
		/// The three string fields start at the shared default from FenteLor.Common.Default, so a
		/// new object holds that value until set or loaded.
		/// </summary>
		private string _amorganname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _amorgantype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private string _organdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;


		// Constructors

		public amorganization():base()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return amorganization._tableDef;
		}

		public long amorgannum
		{
			get {
				return this._amorgannum;
			}
			// Each setter passes the column name string, which matches the corresponding
			// ColumnNames constant.
			set {
				this.setFieldIfDifferent<long>(ref this._amorgannum, value, "amorgannum");
			}
		}

		public string amorganname
		{
			get {
				return this._amorganname;
			}
			set {
				this.setFieldIfDifferent<string>(ref this._amorganname, value, "amorganname");
			}
		}

		public string amorgantype
		{
			get {
				return this._amorgantype;
			}
			set {
				this.setFieldIfDifferent<string>(ref this._amorgantype, value, "amorgantype");
			}
		}

		public string organdescription
		{
			get {
				return this._organdescription;
			}
			set {
				this.setFieldIfDifferent<string>(ref this._organdescription, value, "organdescription");
			}
		}

		public long flags
		{
			get {
				return this._flags;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		/// <summary>
		/// A constant name for the underlying database table that this <see cref="T:FenteLor.amorganization" /> is based off of.
		/// </summary>
		public static string TableName
		{
			get{
				if (_tableName == null)
				{
					_tableName = typeof(amorganization).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Fields are bound by ref in definition order; values loaded this way skip the
				// setters.
				objectMapper.MapColumn(ref _amorgannum, Columns.AMORGANNUM);
				objectMapper.MapColumn(ref _amorganname, Columns.AMORGANNAME);
				objectMapper.MapColumn(ref _amorgantype, Columns.AMORGANTYPE);
				objectMapper.MapColumn(ref _organdescription, Columns.ORGANDESCRIPTION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key counts as unassigned. An organization created with amorgannum 0 gets a
			// new AMMOrganNum legacy key, while one set to 40 beforehand keeps 40. The generated
			// value is assigned through the property setter.
			if (amorgannum==0)
			{
				amorgannum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMOrganNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get{
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			columns = new ColumnDefinition[]{
				new ColumnDefinition("amorgannum", DataType.Integer)
				{
					// The only primary key column and the only one with a nonzero MaxNumKey in
					// this table.
					Property="_amorgannum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=372
				},
				new ColumnDefinition("amorganname", DataType.Char, 100)
				{
					Property="_amorganname",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("amorgantype", DataType.Char, 50)
				{
					Property="_amorgantype",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("organdescription", DataType.Char, 255)
				{
					Property="_organdescription",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property="_flags",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};
			// Declared unique on amorgannum alone, matching the single-column primary key, and
			// stored in RegularDRANEREL like the table.
			indexes = new IndexDefinition[]{
				new IndexDefinition("amorganization1", new ColumnDefinition[]{ columns[0] }, DbSpace.RegularDRANEREL)
				{
					IsUnique=true
				}
			};
			tableDef = new TableDefinition("amorganization", columns, indexes, DbSpace.RegularDRANEREL, typeof(amorganization), "dranerel");
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn AMORGANNUM = DatabaseColumn.Create<IntegerColumn>("amorgannum", amorganization._tableDef);
			public static readonly CharColumn AMORGANNAME = DatabaseColumn.Create<CharColumn>("amorganname", amorganization._tableDef);
			public static readonly CharColumn AMORGANTYPE = DatabaseColumn.Create<CharColumn>("amorgantype", amorganization._tableDef);
			public static readonly CharColumn ORGANDESCRIPTION = DatabaseColumn.Create<CharColumn>("organdescription", amorganization._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amorganization._tableDef);
			/// <summary>
			/// Built after the five handles above because static initializers run in textual order;
			/// placing it earlier would collect nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				amorganization.Columns.AMORGANNUM,
				amorganization.Columns.AMORGANNAME,
				amorganization.Columns.AMORGANTYPE,
				amorganization.Columns.ORGANDESCRIPTION,
				amorganization.Columns.FLAGS
			});
		}


		public static class ColumnNames
		{
			public const string AMORGANNUM = "amorgannum";
			public const string AMORGANNAME = "amorganname";
			public const string AMORGANTYPE = "amorgantype";
			public const string ORGANDESCRIPTION = "organdescription";
			public const string FLAGS = "flags";
		}
	}
}
