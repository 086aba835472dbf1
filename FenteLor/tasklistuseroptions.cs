/*
 * Describes one row of the tasklistuseroptions table: five long columns pairing a usernum with a
 * tasklistnum, along with seqnum, flags and statenum values. As in the other task list tables, a
 * static TableDefinition is built once, and Columns and ColumnNames expose the column names.
 * Setters go through setFieldIfDifferent, and InitializeColumns binds each field to its
 * descriptor. No column is marked primary, so uniqueness comes from a single index. Both the table
 * and that index are placed in DbSpace.Trans rather than DbSpace.User.
 */
using System;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[System.SerializableAttribute()] 
	public sealed class tasklistuseroptions : DataObject 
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
			// Returns the shared definition that was built once at type initialization.
			return _tableDef;
		}

		/// <summary>
		/// These name strings repeat those in initTableDef, and the descriptors are built against
		/// the already initialized _tableDef.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>("tasklistnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			/// <summary>
			/// All keeps definition order: usernum, tasklistnum, seqnum, flags, statenum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, TASKLISTNUM, SEQNUM, FLAGS, STATENUM });
		}

		public static class ColumnNames {
			public const string USERNUM = "usernum";
			public const string TASKLISTNUM = "tasklistnum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string STATENUM = "statenum";
		}

#region Properties

		/// <summary>
		/// Every column is a long starting at 0. Nothing in this class assigns usernum or
		/// tasklistnum, so a new instance carries zeros until the caller sets them.
		/// </summary>
		private long _usernum;
		public long usernum
		{
			get
			{
				return _usernum;
			}

			set
			{
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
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
		private long _seqnum;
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
		private long _statenum;
		public long statenum
		{
			get
			{
				return _statenum;
			}

			set
			{
				setFieldIfDifferent(ref _statenum, value, "statenum");
			}
		}


		private static string _tableName;

		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					// Yields "tasklistuseroptions", matching the table name passed to the
					// TableDefinition.
					_tableName = typeof( tasklistuseroptions ).Name;
				}
				return _tableName;
			}
		}

#endregion

#region ColumnInitializer

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Pairs each backing field with its descriptor; the Property strings in initTableDef
			// name the same fields.
			builder.SetMapAction( (IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
				objectMapper.MapColumn( ref _tasklistnum, Columns.TASKLISTNUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _statenum, Columns.STATENUM );

			} );
		}

#endregion

#region Constructor

		public tasklistuseroptions() : base()
		{
		}

#endregion

#region UserDefinedFunctions
        /// <summary>
        /// Empty because no column is generated. The three columns covered by the unique index are
        /// stored exactly as the caller set them.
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
			// All five columns have IsPrimary false, so the unique index below is the table's only
			// uniqueness rule.
			ColumnDefinition[] Columns = new ColumnDefinition[] {
				new ColumnDefinition("usernum", DataType.Integer)
				{
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("tasklistnum", DataType.Integer)
				{
					Property = "_tasklistnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.Integer)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("statenum", DataType.Integer)
				{
					Property = "_statenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Columns[0], Columns[4] and Columns[1] are usernum, statenum and tasklistnum, so no
			// two rows may share all three values. For example, user 5 may hold task list 9 under
			// state 1 and again under state 2, but not twice under state 1. seqnum and flags play
			// no part in this rule.
			IndexDefinition[] Indexes = new IndexDefinition[] {
				new IndexDefinition("tasklistuseroptions2", new ColumnDefinition[] { Columns[0], Columns[4], Columns[1] }, DbSpace.Trans)
				{
					IsUnique = true
				},
			};

			return new TableDefinition("tasklistuseroptions", Columns, Indexes, DbSpace.Trans, typeof( tasklistuseroptions ), "dranerel");
		}
#endregion
	}
}
#pragma warning restore 1591
