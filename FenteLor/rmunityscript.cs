using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class contains all functions for database table rmunityscript.
	///
	/// This is the DataObject class for rmunityscript.
	/// </summary>
	[Serializable]
	public sealed class rmunityscript : DataObject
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
			/// scriptid column definition
			/// </summary>
			public static readonly IntegerColumn SCRIPTID = DatabaseColumn.Create<IntegerColumn>("scriptid", _tableDef);
			
			/// <summary>
			/// objectkey column definition
			/// </summary>
			public static readonly IntegerColumn OBJECTKEY = DatabaseColumn.Create<IntegerColumn>("objectkey", _tableDef);
			
			/// <summary>
			/// objecttype column definition
			/// </summary>
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
			
			/// <summary>
			/// operationid column definition
			/// </summary>
			public static readonly IntegerColumn OPERATIONID = DatabaseColumn.Create<IntegerColumn>("operationid", _tableDef);
			
			/// <summary>
			/// projectid column definition
			/// </summary>
			public static readonly IntegerColumn PROJECTID = DatabaseColumn.Create<IntegerColumn>("projectid", _tableDef);
			
			/// <summary>
			/// scripttype column definition
			/// </summary>
			public static readonly IntegerColumn SCRIPTTYPE = DatabaseColumn.Create<IntegerColumn>("scripttype", _tableDef);
			
			/// <summary>
			/// status column definition
			/// </summary>
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			
			/// <summary>
			/// All columns referenced by this object
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				SCRIPTID,
				OBJECTKEY,
				OBJECTTYPE,
				OPERATIONID,
				PROJECTID,
				SCRIPTTYPE,
				STATUS
			});
			
		}

        /// <summary>
        /// Column names for Export DTO
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// SCRIPTID column definition
			/// </summary>
			public const string SCRIPTID = "scriptid";
			
			/// <summary>
			/// OBJECTKEY column definition
			/// </summary>
			public const string OBJECTKEY = "objectkey";
			
			/// <summary>
			/// OBJECTTYPE column definition
			/// </summary>
			public const string OBJECTTYPE = "objecttype";
			
			/// <summary>
			/// OPERATIONID column definition
			/// </summary>
			public const string OPERATIONID = "operationid";
			
			/// <summary>
			/// PROJECTID column definition
			/// </summary>
			public const string PROJECTID = "projectid";
			
			/// <summary>
			/// SCRIPTTYPE column definition
			/// </summary>
			public const string SCRIPTTYPE = "scripttype";
			
			/// <summary>
			/// STATUS column definition
			/// </summary>
			public const string STATUS = "status";
			
        }
		/////////END FIELDS/////////////////

		#endregion

		/// <summary>
		/// Gets the table definition for this class.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the one definition built once per type by initTableDef, so all rows of this
			// type share it.
			return _tableDef;
		}

		/// <summary>
		/// Stays 0 unless a caller sets it, since SetMaxnumKey assigns no key; that 0 is written as
		/// the primary key if nothing else replaces it.
		/// </summary>
		private long _scriptid = 0;
		/// <summary>
		/// Accesses database field rmunityscript.scriptid
		/// </summary>
		public long scriptid
		{
			get
			{
				return _scriptid;
			}
			set
			{
				// The name passed here must match the column name in Columns and initTableDef,
				// because it is the only thing tying this setter to the column it marks as
				// changed.
				setFieldIfDifferent(ref _scriptid, value, "scriptid");
			}
		}

		/// <summary>
		/// Together with objecttype, this identifies the object the script belongs to. The two are
		/// stored as separate integers with no constraint between them in this definition.
		/// </summary>
		private long _objectkey = 0;
		/// <summary>
		/// Accesses database field rmunityscript.objectkey
		/// </summary>
		public long objectkey
		{
			get
			{
				return _objectkey;
			}
			set
			{
				setFieldIfDifferent(ref _objectkey, value, "objectkey");
			}
		}

		private long _objecttype = 0;
		/// <summary>
		/// Accesses database field rmunityscript.objecttype
		/// </summary>
		public long objecttype
		{
			get
			{
				return _objecttype;
			}
			set
			{
				setFieldIfDifferent(ref _objecttype, value, "objecttype");
			}
		}

		private long _operationid = 0;
		/// <summary>
		/// Accesses database field rmunityscript.operationid
		/// </summary>
		public long operationid
		{
			get
			{
				return _operationid;
			}
			set
			{
				setFieldIfDifferent(ref _operationid, value, "operationid");
			}
		}

		private long _projectid = 0;
		/// <summary>
		/// Accesses database field rmunityscript.projectid
		/// </summary>
		public long projectid
		{
			get
			{
				return _projectid;
			}
			set
			{
				setFieldIfDifferent(ref _projectid, value, "projectid");
			}
		}

		private long _scripttype = 0;
		/// <summary>
		/// Accesses database field rmunityscript.scripttype
		/// </summary>
		public long scripttype
		{
			get
			{
				return _scripttype;
			}
			set
			{
				setFieldIfDifferent(ref _scripttype, value, "scripttype");
			}
		}

		/// <summary>
		/// Every integer field here starts at 0, so a freshly built row writes 0 for each column it
		/// was not given.
		/// </summary>
		private long _status = 0;
		/// <summary>
		/// Accesses database field rmunityscript.status
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent(ref _status, value, "status");
			}
		}

		/// <summary>
		/// Default constructor.  Constructs an empty class.
		/// </summary>
		public rmunityscript()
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
					// Built from the class name, so this matches the "rmunityscript" literal in
					// initTableDef only while the two names stay the same. Two threads filling the
					// cache at once store the same string.
					_tableName = typeof(rmunityscript).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the fields of this object to their database columns.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The fields are mapped in the same order as the seven ColumnDefinitions. Each column
			// needs exactly one MapColumn line here, or it is neither read nor written.
			Action<IDataObjectMapper> mapAction = delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _scriptid, Columns.SCRIPTID);
				objectMapper.MapColumn(ref _objectkey, Columns.OBJECTKEY);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _operationid, Columns.OPERATIONID);
				objectMapper.MapColumn(ref _projectid, Columns.PROJECTID);
				objectMapper.MapColumn(ref _scripttype, Columns.SCRIPTTYPE);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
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
				// Always true, so the framework is told not to draw this table's key from the
				// standard counter; scriptid has to be assigned by the caller.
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
				new ColumnDefinition("scriptid", DataType.Integer)
				{
					// The Property string names the private field literally. Renaming _scriptid
					// means changing this text too, because nothing else enforces it.
					Property = "_scriptid",
					IsPrimary = true,
				},
				// Column 1
				new ColumnDefinition("objectkey", DataType.Integer)
				{
					Property = "_objectkey",
				},
				// Column 2
				new ColumnDefinition("objecttype", DataType.Integer)
				{
					Property = "_objecttype",
				},
				// Column 3
				new ColumnDefinition("operationid", DataType.Integer)
				{
					Property = "_operationid",
				},
				// Column 4
				new ColumnDefinition("projectid", DataType.Integer)
				{
					Property = "_projectid",
				},
				// Column 5
				new ColumnDefinition("scripttype", DataType.Integer)
				{
					Property = "_scripttype",
				},
				// Column 6
				new ColumnDefinition("status", DataType.Integer)
				{
					Property = "_status",
				},
			};
			// This index covers only cols[0] and does not set IsUnique, so, unlike the other rm
			// tables' key indexes, it does not itself reject duplicate scriptid values.
			IndexDefinition[] ind = new IndexDefinition[]
			{
				// Index 0
				new IndexDefinition("rmunityscript1", new ColumnDefinition[] { cols[0], }, DbSpace.Data),
			};
			// Supplies the schema that the static Columns fields resolve against; a column name
			// used there and missing from cols has nothing to bind to.
			return new TableDefinition("rmunityscript", cols, ind, DbSpace.Data, typeof(rmunityscript), "dranerel");
		}
	}
}
