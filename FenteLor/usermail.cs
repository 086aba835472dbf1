/*
 * Maps one row of the usermail table, which lives in DbSpace.System rather than Workbench like the
 * other tables here. Its primary key spans three columns: usertonum, userfromnum and mailnum.
 * Three further integer columns, ack, mailread and deleteditem, are not part of the key.
 * initTableDef builds the one shared definition at type initialization, with two non-unique
 * indexes. GetTableDefinition and the Columns objects reuse it, and InitializeColumns binds all
 * six fields.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usermail : DataObject
	{
		#region Fields
		private long _usertonum;
		private long _userfromnum;
		private long _mailnum;
		private long _ack;
		private long _mailread;
		private long _deleteditem;

		/// <summary>
		/// Created by initTableDef when the type initializes, before the Columns class reads it to
		/// build its six column objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Properties

		public long usertonum
		{ 
			get {
				return _usertonum;
			}
			set {
				// The setter hands the field by reference, with ColumnNames.USERTONUM, to
				// setFieldIfDifferent; the constant equals the first column name in initTableDef.
				setFieldIfDifferent<long>(ref _usertonum, value, ColumnNames.USERTONUM);
			}
		}

		public long userfromnum
		{ 
			get {
				return _userfromnum;
			}
			set {
				setFieldIfDifferent<long>(ref _userfromnum, value, ColumnNames.USERFROMNUM);
			}
		}

		public long mailnum
		{ 
			get {
				return _mailnum;
			}
			set {
				setFieldIfDifferent<long>(ref _mailnum, value, ColumnNames.MAILNUM);
			}
		}

		public long ack
		{ 
			get {
				return _ack;
			}
			set {
				setFieldIfDifferent<long>(ref _ack, value, ColumnNames.ACK);
			}
		}

		public long mailread
		{ 
			get {
				return _mailread;
			}
			set {
				// mailread is not a key column, but it is the second column of index usermail1.
				setFieldIfDifferent<long>(ref _mailread, value, ColumnNames.MAILREAD);
			}
		}

		public long deleteditem
		{ 
			get {
				return _deleteditem;
			}
			set {
				setFieldIfDifferent<long>(ref _deleteditem, value, ColumnNames.DELETEDITEM);
			}
		}

        public static string TableName
        {
            get
            {
                // The cached class name is also the table name passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(usermail).Name;
                }
                return _tableName;
            }
        }
		#endregion

		#region Column Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Six calls, one per column, in the same order as the definition array.
				objectMapper.MapColumn(ref _usertonum, Columns.USERTONUM);
				objectMapper.MapColumn(ref _userfromnum, Columns.USERFROMNUM);
				objectMapper.MapColumn(ref _mailnum, Columns.MAILNUM);
				objectMapper.MapColumn(ref _ack, Columns.ACK);
				objectMapper.MapColumn(ref _mailread, Columns.MAILREAD);
				objectMapper.MapColumn(ref _deleteditem, Columns.DELETEDITEM);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No key is generated here; all three key columns keep the values assigned through
			// their properties.
			return;
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] definitions = new ColumnDefinition[] 
			{
				new ColumnDefinition("usertonum", DataType.Integer)
				{
					Property = nameof(_usertonum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("userfromnum", DataType.Integer)
				{
					Property = nameof(_userfromnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mailnum", DataType.Integer)
				{
					Property = nameof(_mailnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ack", DataType.Integer)
				{
					Property = nameof(_ack),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("mailread", DataType.Integer)
				{
					Property = nameof(_mailread),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("deleteditem", DataType.Integer)
				{
					Property = nameof(_deleteditem),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// Index positions refer to the array above. usermail1 is definitions[0] and
			// definitions[4], that is usertonum then mailread. usermail2 is definitions[2] and
			// definitions[0], that is mailnum then usertonum. Inserting a column before position 4
			// would silently move usermail1 onto a different column. Neither index sets IsUnique.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("usermail1", new[]
				{
					definitions[0],
					definitions[4]
				}, DbSpace.System),
				new IndexDefinition("usermail2", new[]
				{
					definitions[2],
					definitions[0]
				}, DbSpace.System)
			};
			
			// Uses DbSpace.System for the table as well as for both indexes, unlike the Workbench
			// tables in this namespace.
			return new TableDefinition("usermail", definitions, indices, DbSpace.System, typeof(usermail), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERTONUM = DatabaseColumn.Create<IntegerColumn>("usertonum", _tableDef);
			public static readonly IntegerColumn USERFROMNUM = DatabaseColumn.Create<IntegerColumn>("userfromnum", _tableDef);
			public static readonly IntegerColumn MAILNUM = DatabaseColumn.Create<IntegerColumn>("mailnum", _tableDef);
			public static readonly IntegerColumn ACK = DatabaseColumn.Create<IntegerColumn>("ack", _tableDef);
			public static readonly IntegerColumn MAILREAD = DatabaseColumn.Create<IntegerColumn>("mailread", _tableDef);
			public static readonly IntegerColumn DELETEDITEM = DatabaseColumn.Create<IntegerColumn>("deleteditem", _tableDef);
			
			/// <summary>
			/// All follows the six columns in definition order. It must stay below them, because
			/// static fields initialize in text order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERTONUM,
				USERFROMNUM,
				MAILNUM,
				ACK,
				MAILREAD,
				DELETEDITEM
				);
		}
		public static class ColumnNames
		{
			public const string USERTONUM = "usertonum";
			public const string USERFROMNUM = "userfromnum";
			public const string MAILNUM = "mailnum";
			public const string ACK = "ack";
			public const string MAILREAD = "mailread";
			public const string DELETEDITEM = "deleteditem";
		}
		#endregion
	} // end usermail
} // end FenteLor
