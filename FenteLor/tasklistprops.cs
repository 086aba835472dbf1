/*
 * Describes one row of the tasklistprops table, holding propertyname and propertyvalue pairs under
 * a tasklistnum together with a type, an element location and flags. initTableDef builds one
 * static TableDefinition of six columns. The nested Columns and ColumnNames classes expose
 * descriptors and literal names for those columns. Setters go through the base class's
 * setFieldIfDifferent, and InitializeColumns binds each backing field by reference to its
 * descriptor. The primary key spans tasklistnum, propertyname and elementloc, and SetMaxnumKey
 * generates none of them, so callers supply all three.
 */
using System;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[System.SerializableAttribute()] 
	public sealed class tasklistprops : DataObject 
	{	
		/// <summary>
		/// The table definition for this DataObject
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Gets the TableDefinition for the 
		/// DataObject represented by this class
		/// </summary>
		/// <returns>An instance of Meldanix.Data.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the single shared definition that was built when the type was initialized.
			return _tableDef;
		}

		/// <summary>
		/// These descriptors read _tableDef, which the outer type's initialization builds first.
		/// Their name strings repeat those in initTableDef and ColumnNames, so a rename must touch
		/// all three.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", _tableDef);
			public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
			public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
			public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
			public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>("elementloc", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the six descriptors in definition order, which also matches the MapColumn
			/// calls below.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TASKLISTNUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, ELEMENTLOC, FLAGS });
		}

		public static class ColumnNames {
			public const string TASKLISTNUM = "tasklistnum";
			public const string PROPERTYNAME = "propertyname";
			public const string PROPERTYVALUE = "propertyvalue";
			public const string PROPERTYTYPE = "propertytype";
			public const string ELEMENTLOC = "elementloc";
			public const string FLAGS = "flags";
		}

#region Properties

		private long _tasklistnum;
		public long tasklistnum
		{
			get
			{
				return _tasklistnum;
			}

			set
			{
				setFieldIfDifferent(ref _tasklistnum, value, "tasklistnum");
			}
		}
		/// <summary>
		/// String columns start from the shared default in FenteLor.Common.Default, not null, and
		/// long columns start at 0.
		/// </summary>
		private string _propertyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string propertyname
		{
			get
			{
				return _propertyname;
			}

			set
			{
				setFieldIfDifferent(ref _propertyname, value, "propertyname");
			}
		}
		private string _propertyvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string propertyvalue
		{
			get
			{
				return _propertyvalue;
			}

			set
			{
				setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue");
			}
		}
		private long _propertytype;
		public long propertytype
		{
			get
			{
				return _propertytype;
			}

			set
			{
				setFieldIfDifferent(ref _propertytype, value, "propertytype");
			}
		}
		private long _elementloc;
		public long elementloc
		{
			get
			{
				return _elementloc;
			}

			set
			{
				setFieldIfDifferent(ref _elementloc, value, "elementloc");
			}
		}
		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}

			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}


		private static string _tableName;

		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					// Yields "tasklistprops", the same text as the table name given to the
					// TableDefinition.
					_tableName = typeof( tasklistprops ).Name;
				}
				return _tableName;
			}
		}

#endregion

#region ColumnInitializer

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The field and descriptor pairs here must line up with the Property strings in
			// initTableDef, which name the same backing fields.
			builder.SetMapAction( (IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _tasklistnum, Columns.TASKLISTNUM );
				objectMapper.MapColumn( ref _propertyname, Columns.PROPERTYNAME );
				objectMapper.MapColumn( ref _propertyvalue, Columns.PROPERTYVALUE );
				objectMapper.MapColumn( ref _propertytype, Columns.PROPERTYTYPE );
				objectMapper.MapColumn( ref _elementloc, Columns.ELEMENTLOC );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );

			} );
		}

#endregion

#region Constructor

		public tasklistprops() : base()
		{
		}

#endregion

#region UserDefinedFunctions
        /// <summary>
        /// Left empty because no column has a generated key. The composite key is kept exactly as
        /// the caller set it, even when it is still 0 or the default string.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

		public override bool UseNonStandardKeyGeneration => false;
#endregion

#region InitTableDef
		/// <summary>
		/// The method for initializing the TableDefinition
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Three columns carry IsPrimary, giving a composite key of tasklistnum, propertyname
			// and elementloc. One tasklistnum can therefore own many rows, each told apart by name
			// and location. Within this method, Columns is this local array.
			ColumnDefinition[] Columns = new ColumnDefinition[] {
				new ColumnDefinition("tasklistnum", DataType.Integer)
				{
					Property = "_tasklistnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertyname", DataType.Char, 64)
				{
					Property = "_propertyname",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertyvalue", DataType.Char, 255)
				{
					Property = "_propertyvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("propertytype", DataType.Integer)
				{
					Property = "_propertytype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("elementloc", DataType.Integer)
				{
					Property = "_elementloc",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Columns[0] is the local tasklistnum definition, so tasklistprops1 indexes that one
			// column in the user space.
			IndexDefinition[] Indexes = new IndexDefinition[] {
				new IndexDefinition("tasklistprops1", new ColumnDefinition[] { Columns[0] }, DbSpace.User),
			};

			return new TableDefinition("tasklistprops", Columns, Indexes, DbSpace.User, typeof( tasklistprops ), "dranerel");
		}
#endregion
	}
}
#pragma warning restore 1591
