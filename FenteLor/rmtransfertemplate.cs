using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all functions for database table rmtransfertemplate.
	///
	/// This is the DataObject class for rmtransfertemplate.
	/// </summary>
	[Serializable]
	public sealed class rmtransfertemplate : DataObject
	{
		//This is a TableDefinition object initialized by initTableDef.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Column Definitions

		/////////BEGIN FIELDS/////////////////
		/// <summary>
		/// Defines pertinent information about fields within this class.
		///
		/// This class uses column names to reference fields within the database.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// transfertemplateid column definition
			/// </summary>
			public static readonly IntegerColumn TRANSFERTEMPLATEID = DatabaseColumn.Create<IntegerColumn>("transfertemplateid", _tableDef);
			
			/// <summary>
			/// rootelementname column definition
			/// </summary>
			public static readonly CharColumn ROOTELEMENTNAME = DatabaseColumn.Create<CharColumn>("rootelementname", _tableDef);
			
			/// <summary>
			/// templatetype column definition
			/// </summary>
			public static readonly IntegerColumn TEMPLATETYPE = DatabaseColumn.Create<IntegerColumn>("templatetype", _tableDef);
			
			/// <summary>
			/// transfertemplatename column definition
			/// </summary>
			public static readonly CharColumn TRANSFERTEMPLATENAME = DatabaseColumn.Create<CharColumn>("transfertemplatename", _tableDef);
			
			/// <summary>
			/// All columns referenced by this object
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				TRANSFERTEMPLATEID,
				ROOTELEMENTNAME,
				TEMPLATETYPE,
				TRANSFERTEMPLATENAME
			});
			
		}

        /// <summary>
        /// Column names for Export DTO
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// TRANSFERTEMPLATEID column definition
			/// </summary>
			public const string TRANSFERTEMPLATEID = "transfertemplateid";
			
			/// <summary>
			/// ROOTELEMENTNAME column definition
			/// </summary>
			public const string ROOTELEMENTNAME = "rootelementname";
			
			/// <summary>
			/// TEMPLATETYPE column definition
			/// </summary>
			public const string TEMPLATETYPE = "templatetype";
			
			/// <summary>
			/// TRANSFERTEMPLATENAME column definition
			/// </summary>
			public const string TRANSFERTEMPLATENAME = "transfertemplatename";
			
        }
		/////////END FIELDS/////////////////

		#endregion

		/// <summary>
		/// Gets the table definition for this class.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one definition built once per type by initTableDef, so every instance
			// shares the same column and index description.
			return _tableDef;
		}

		/// <summary>
		/// Starts at 0 because SetMaxnumKey assigns nothing here; the key must be set before the
		/// row is written, or every new row carries 0 into the primary key.
		/// </summary>
		private long _transfertemplateid = 0;
		/// <summary>
		/// Accesses database field rmtransfertemplate.transfertemplateid
		/// </summary>
		public long transfertemplateid
		{
			get
			{
				return _transfertemplateid;
			}
			set
			{
				// The column name passed here must match the Columns entry and the
				// ColumnDefinition name, since it is the only link between this setter and the
				// column it marks as changed.
				setFieldIfDifferent(ref _transfertemplateid, value, "transfertemplateid");
			}
		}

		/// <summary>
		/// Starts at the shared default string rather than null, so an unset name still has a value
		/// to write into the Char column.
		/// </summary>
		private string _rootelementname = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Accesses database field rmtransfertemplate.rootelementname
		/// </summary>
		public string rootelementname
		{
			get
			{
				return _rootelementname;
			}
			set
			{
				// Values longer than the 255 declared in initTableDef are not trimmed here, so the
				// length limit has to be kept by the caller.
				setFieldIfDifferent(ref _rootelementname, value, "rootelementname");
			}
		}

		private long _templatetype = 0;
		/// <summary>
		/// Accesses database field rmtransfertemplate.templatetype
		/// </summary>
		public long templatetype
		{
			get
			{
				return _templatetype;
			}
			set
			{
				setFieldIfDifferent(ref _templatetype, value, "templatetype");
			}
		}

		private string _transfertemplatename = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Accesses database field rmtransfertemplate.transfertemplatename
		/// </summary>
		public string transfertemplatename
		{
			get
			{
				return _transfertemplatename;
			}
			set
			{
				setFieldIfDifferent(ref _transfertemplatename, value, "transfertemplatename");
			}
		}

		/// <summary>
		/// Default constructor.  Constructs an empty class.
		/// </summary>
		public rmtransfertemplate()
		{
		}

		private static string _tableName;
		/// <summary>
		/// Gets the table name for this class.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The table name comes from the class name, so renaming the class changes this
					// value even though initTableDef keeps the literal "rmtransfertemplate". Two
					// threads may both fill the cache, but both store the same string.
					_tableName = typeof(rmtransfertemplate).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the fields of this object to their database columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn call ties a private field by reference to its column, in the same
			// order as the ColumnDefinition array. A column added to initTableDef needs a matching
			// line here or it is never filled or written.
			Action<IDataObjectMapper> mapAction = delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _transfertemplateid, Columns.TRANSFERTEMPLATEID);
				objectMapper.MapColumn(ref _rootelementname, Columns.ROOTELEMENTNAME);
				objectMapper.MapColumn(ref _templatetype, Columns.TEMPLATETYPE);
				objectMapper.MapColumn(ref _transfertemplatename, Columns.TRANSFERTEMPLATENAME);
			};
			builder.SetMapAction(mapAction);
		}

		/// <summary>
		/// Does nothing, as this table uses non-standard key generation.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// See if this table uses non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always true, which pairs with the empty SetMaxnumKey above: no key is generated
				// here, and transfertemplateid must come from elsewhere.
				return true;
			}
		}

		/// <summary>
		/// Initializes the table definition for this class.  The table definition is used to describe the
		/// underlying database table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				// Column 0
				new ColumnDefinition("transfertemplateid", DataType.Integer)
				{
					// The Property string must equal the private field's name exactly, so renaming
					// _transfertemplateid without changing this text breaks the link to the
					// column.
					Property = "_transfertemplateid",
					IsPrimary = true,
				},
				// Column 1
				new ColumnDefinition("rootelementname", DataType.Char, (long)255)
				{
					Property = "_rootelementname",
				},
				// Column 2
				new ColumnDefinition("templatetype", DataType.Integer)
				{
					Property = "_templatetype",
				},
				// Column 3
				new ColumnDefinition("transfertemplatename", DataType.Char, (long)255)
				{
					Property = "_transfertemplatename",
				},
			};
			// Index 0 takes cols[0], so reordering the column array moves this index onto a
			// different column.
			IndexDefinition[] ind = new IndexDefinition[]
			{
				// Index 0
				new IndexDefinition("rmtransfertemplate1", new ColumnDefinition[] { cols[0], }, DbSpace.Data)
				{
					// Marks the key column as unique, so saving a second row with the same
					// transfertemplateid, including two rows left at the default 0, fails at the
					// database.
					IsUnique = true,
				},
			};
			// The table name, column array and index array given here are the only schema
			// description; the Columns fields read it through _tableDef.
			return new TableDefinition("rmtransfertemplate", cols, ind, DbSpace.Data, typeof(rmtransfertemplate), "dranerel");
		}
	}
}
