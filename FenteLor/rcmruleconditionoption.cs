using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This class is used to map to the database table rcmruleconditionoption.
	/// </summary>
	[Serializable()]
	public sealed class rcmruleconditionoption  : DataObject
	{
		private static string _tableName;

		/// <summary>
		/// This static initializer must finish before Columns is touched, because every column
		/// object reads _tableDef.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();
		//This method is used to define the database table and all its columns (with the desired types) and indexes along with some
		//book keeping values for syncing with the database.
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		//This class defines the column names and their types that are used by the database methods when querying.
		public static class Columns
		{
			public static readonly IntegerColumn RCMRULECONDOPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRULECONDOPTNUM, _tableDef);
			/// <summary>
			/// This column has the same name as the key column of rcmrulecondition, but it is
			/// defined here as a plain integer column with no index and no constraint.
			/// </summary>
			public static readonly IntegerColumn RCMRULECONDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRULECONDNUM, _tableDef);
			public static readonly IntegerColumn OPTIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OPTIONTYPE, _tableDef);
			public static readonly IntegerColumn RECORDTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECORDTYPE, _tableDef);
			public static readonly IntegerColumn FIELDTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDTYPE, _tableDef);
			public static readonly CharColumn OPTVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.OPTVALUE, _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			//This collection define all columns in this table to be used for constructing simple queries
			public static readonly AllColumns All = DatabaseColumn.Create(RCMRULECONDOPTNUM, RCMRULECONDNUM, OPTIONTYPE, RECORDTYPE, FIELDTYPE, OPTVALUE, SEQNUM);
		}

		//This class defines the column names themselves
		public static class ColumnNames
		{
			public const string RCMRULECONDOPTNUM = "rcmrulecondoptnum";
			public const string RCMRULECONDNUM = "rcmrulecondnum";
			public const string OPTIONTYPE = "optiontype";
			public const string RECORDTYPE = "recordtype";
			public const string FIELDTYPE = "fieldtype";
			public const string OPTVALUE = "optvalue";
			public const string SEQNUM = "seqnum";
		}
		/// <summary>
		/// Called automatically from the Constructor in DataObject.  This is 
		/// used to map all of the columns in this table to the
		/// object fields.
		/// </summary>
		/// <param name="builder">The columns builder to which to add columns.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field must be mapped by ref to its column, or values will not move between the
			// row and the object.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _rcmrulecondoptnum, Columns.RCMRULECONDOPTNUM);
				objectMapper.MapColumn(ref _rcmrulecondnum, Columns.RCMRULECONDNUM);
				objectMapper.MapColumn(ref _optiontype, Columns.OPTIONTYPE);
				objectMapper.MapColumn(ref _recordtype, Columns.RECORDTYPE);
				objectMapper.MapColumn(ref _fieldtype, Columns.FIELDTYPE);
				objectMapper.MapColumn(ref _optvalue, Columns.OPTVALUE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>
		/// Assigns a newly generated key to the primary key column when it is not yet set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A value of 0 means no key yet. A nonzero key is never replaced, so repeated calls
			// are harmless.
			if (this.rcmrulecondoptnum == 0)
			{
				this.rcmrulecondoptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementRuleConditionOptionNum);
			}
		}
		/// <summary>
		/// This method needed to turn off the hard coded max num key implementation and use the base class instead
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[7];
			// Only the primary key has a nonzero MaxNumKey. The Property string must match the
			// field name _rcmrulecondoptnum.
			columnDefinitions[0] = new ColumnDefinition("rcmrulecondoptnum", DataType.INTEGER)
			{
				Property = "_rcmrulecondoptnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1086
			};
			columnDefinitions[1] = new ColumnDefinition("rcmrulecondnum", DataType.INTEGER)
			{
				Property = "_rcmrulecondnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[2] = new ColumnDefinition("optiontype", DataType.INTEGER)
			{
				Property = "_optiontype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[3] = new ColumnDefinition("recordtype", DataType.INTEGER)
			{
				Property = "_recordtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[4] = new ColumnDefinition("fieldtype", DataType.INTEGER)
			{
				Property = "_fieldtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// The option value is declared with a width of 255.
			columnDefinitions[5] = new ColumnDefinition("optvalue", DataType.CHAR, 255)
			{
				Property = "_optvalue",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[6] = new ColumnDefinition("seqnum", DataType.INTEGER)
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Only the unique primary key index is defined. Queries by rcmrulecondnum, such as
			// fetching the options of one condition, have no index in this definition.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			indexDefinitions[0] = new IndexDefinition("rcmruleconditionoption1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Application)
			{
				IsUnique = true
			};
			return new TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Application, typeof(rcmruleconditionoption), "dranerel");
		}
		public static string TableName
		{
			get
			{
				// The lazy type name lets initTableDef use TableName while static initialization
				// is still running.
				if (_tableName == null)
					_tableName = typeof(rcmruleconditionoption).Name;
				return _tableName;
			}
		}

		private long _rcmrulecondoptnum;
		private long _rcmrulecondnum;
		private long _optiontype;
		private long _recordtype;
		private long _fieldtype;
		/// <summary>
		/// The field starts at the shared default string, so a new object already has a value
		/// before optvalue is set.
		/// </summary>
		private string _optvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;

		public rcmruleconditionoption() {}
		public long rcmrulecondoptnum
		{
			get 
			{
				return _rcmrulecondoptnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrulecondoptnum, value, "rcmrulecondoptnum");
			}
		}
		public long rcmrulecondnum
		{
			get 
			{
				return _rcmrulecondnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrulecondnum, value, "rcmrulecondnum");
			}
		}
		public long optiontype
		{
			get 
			{
				return _optiontype;
			}
			set
			{
				setFieldIfDifferent(ref _optiontype, value, "optiontype");
			}
		}
		public long recordtype
		{
			get 
			{
				return _recordtype;
			}
			set
			{
				setFieldIfDifferent(ref _recordtype, value, "recordtype");
			}
		}
		public long fieldtype
		{
			get 
			{
				return _fieldtype;
			}
			set
			{
				setFieldIfDifferent(ref _fieldtype, value, "fieldtype");
			}
		}
		public string optvalue
		{
			get 
			{
				return _optvalue;
			}
			set
			{
				// The name passed to setFieldIfDifferent must stay identical to
				// ColumnNames.OPTVALUE.
				setFieldIfDifferent(ref _optvalue, value, "optvalue");
			}
		}
		public long seqnum
		{
			get 
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
	}
}
