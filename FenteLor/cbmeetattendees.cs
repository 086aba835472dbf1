/*
 * Maps one row of the cbmeetattendees table to a serializable DataObject with six fields.
 * Properties write through setFieldIfDifferent with their ColumnNames constant, and
 * InitializeColumns binds the same fields by reference to the Columns descriptors. One static
 * TableDefinition from initTableDef is shared by all instances and by the Columns entries.
 * SetMaxnumKey assigns attendeenum from KeyGenerator only while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class cbmeetattendees : DataObject
	{
		/// <summary>
		/// Primary key; 0 on a new object, which is the value SetMaxnumKey treats as unassigned.
		/// </summary>
		private long _attendeenum;
		private long _schedmeetnum;
		private long _externaluser;
		private long _usernum;
		/// <summary>
		/// Both string fields start at the shared default string constant rather than being left
		/// unassigned.
		/// </summary>
		private string _attendname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _emailaddress = Common.Default.ONBASE_DEFAULT_STRING;

		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>Retrieves a value denoting a cbmeetattendees's attendeenum.</summary>
		public long attendeenum
		{
			get
			{
				return this._attendeenum;
			}
			set
			{
				// Each setter passes the field by reference, the new value and its column name to
				// the DataObject helper.
				setFieldIfDifferent<long>(ref this._attendeenum, value, ColumnNames.ATTENDEENUM);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeetattendees's schedmeetnum.</summary>
		public long schedmeetnum
		{
			get
			{
				return this._schedmeetnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._schedmeetnum, value, ColumnNames.SCHEDMEETNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeetattendees's externaluser.</summary>
		public long externaluser
		{
			get
			{
				return this._externaluser;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._externaluser, value, ColumnNames.EXTERNALUSER);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeetattendees's usernum.</summary>
		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._usernum, value, ColumnNames.USERNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeetattendees's attendname.</summary>
		public string attendname
		{
			get
			{
				return this._attendname;
			}
			set
			{
				setFieldIfDifferent<string>(ref this._attendname, value, ColumnNames.ATTENDNAME);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeetattendees's emailaddress.</summary>
		public string emailaddress
		{
			get
			{
				return this._emailaddress;
			}
			set
			{
				setFieldIfDifferent<string>(ref this._emailaddress, value, ColumnNames.EMAILADDRESS);
			}
		}
		/// <summary>Retrieves the name of the cbmeetattendees table.</summary>
		public static string TableName
		{
			get
			{
				// Computed once from the type name, cbmeetattendees; a racing first read just
				// assigns the same string again.
				if (_tableName == null)
				{
					_tableName = typeof(cbmeetattendees).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Created during cbmeetattendees' static initialization. Columns reads it, which runs that
		/// initializer first, so the descriptors are created against the built definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class ColumnNames
		{
			public const string ATTENDEENUM = "attendeenum";
			public const string SCHEDMEETNUM = "schedmeetnum";
			public const string EXTERNALUSER = "externaluser";
			public const string USERNUM = "usernum";
			public const string ATTENDNAME = "attendname";
			public const string EMAILADDRESS = "emailaddress";
		}
		public static class Columns
		{
			public static readonly IntegerColumn ATTENDEENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ATTENDEENUM, _tableDef);
			public static readonly IntegerColumn SCHEDMEETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDMEETNUM, _tableDef);
			public static readonly IntegerColumn EXTERNALUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALUSER, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly CharColumn ATTENDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ATTENDNAME, _tableDef);
			public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.EMAILADDRESS, _tableDef);
			/// <summary>
			/// All keeps the six descriptors in the same order as columnDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTENDEENUM, SCHEDMEETNUM, EXTERNALUSER, USERNUM, ATTENDNAME, EMAILADDRESS });
		}
		#region User code regions
		#region DataObject Constructors
		#region Default

		public cbmeetattendees()
		{
		}
		#endregion
		#endregion

		#region Initialize Columns
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate is stored for later; when the framework invokes it, each MapColumn gets
			// a field by reference, so values move without going through the property setters.
			builder.SetMapAction
			(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _attendeenum, cbmeetattendees.Columns.ATTENDEENUM);
					objectMapper.MapColumn(ref _schedmeetnum, cbmeetattendees.Columns.SCHEDMEETNUM);
					objectMapper.MapColumn(ref _externaluser, cbmeetattendees.Columns.EXTERNALUSER);
					objectMapper.MapColumn(ref _usernum, cbmeetattendees.Columns.USERNUM);
					objectMapper.MapColumn(ref _attendname, cbmeetattendees.Columns.ATTENDNAME);
					objectMapper.MapColumn(ref _emailaddress, cbmeetattendees.Columns.EMAILADDRESS);
				}
			);
		}
		#endregion

		/// <summary>
		/// Generate the MaxNumKey value for a data source
		/// </summary>
		/// <param name="dataSourceName">Name of data source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// An attendeenum that is already nonzero is kept; only 0 triggers generation from the
			// data source named by dataSourceName.
			if (this.attendeenum == 0)
			{
				// Example: a new attendee with attendeenum 0 receives whatever the generator
				// returns, say 57, through the property setter; calling again leaves 57.
				this.attendeenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AttendeeNum);
			}
		}
		#endregion
		/// <summary>
		/// UseNonStandardKeyGeneration
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false, so the base class is told this type uses standard key generation.
				return false;
			}
		}
		#region User code initTableDef
		internal static TableDefinition initTableDef()
		{	

		ColumnDefinition dd;
		ColumnDefinition[] columnDefs = new ColumnDefinition[6];
	
		dd = new ColumnDefinition("attendeenum", DataType.Integer);
		dd.Property = "_attendeenum";
		// attendeenum is primary but not identity, and it is the only column with a nonzero
		// MaxNumKey.
		dd.IsPrimary = true;
		dd.IsIdentity = false;
		dd.MaxNumKey = 247;
		columnDefs[0] = dd;
		dd = new ColumnDefinition("schedmeetnum", DataType.Integer);
		dd.Property = "_schedmeetnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[1] = dd;
		dd = new ColumnDefinition("externaluser", DataType.Integer);
		dd.Property = "_externaluser";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[2] = dd;
		dd = new ColumnDefinition("usernum", DataType.Integer);
		dd.Property = "_usernum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[3] = dd;
		// The Char columns carry a third constructor argument: 100 for attendname and 255 for
		// emailaddress.
		dd = new ColumnDefinition("attendname", DataType.Char, 100);
		dd.Property = "_attendname";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[4] = dd;
		dd = new ColumnDefinition("emailaddress", DataType.Char, 255);
		dd.Property = "_emailaddress";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[5] = dd;
		// One index, cbmeetattendees1, on columnDefs[0], the primary key attendeenum; schedmeetnum
		// and usernum have no index defined here.
		IndexDefinition[] indexDefs = new IndexDefinition[1];
		indexDefs[0] = new IndexDefinition("cbmeetattendees1", new ColumnDefinition[]{columnDefs[0] }, DbSpace.Other);
			// Bundles the table name, columns, indexes, storage space and class type; the last
			// string is passed through unchanged.
			return new TableDefinition("cbmeetattendees", columnDefs, indexDefs, DbSpace.Other, typeof(FenteLor.cbmeetattendees), "dranerel");
		}
		#endregion
	}
}
