/*
 * Maps the fieldapp table onto a DataObject. Its six columns are held in five long fields and one
 * string field. Unlike the fapp tables, this one has a primary key: fieldappnum is marked
 * IsPrimary and given a MaxNumKey. SetMaxnumKey fills that key from KeyGenerator when it is still
 * 0. initTableDef builds the shared definition during static initialization. Columns wraps each
 * name with it, and InitializeColumns links the private fields to their columns by reference.
 * Setters pass changes through setFieldIfDifferent.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class fieldapp : DataObject 
	{

		#region Public Static Members
		public static class Columns
		{
			/// <summary>
			/// Creating these columns reads _tableDef, which runs initTableDef first through the
			/// outer class's static initializer.
			/// </summary>
			public static readonly IntegerColumn FIELDAPPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
			public static readonly CharColumn FIELDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FIELDAPPNAME, _tableDef);
			public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ICONNUM, _tableDef);
			public static readonly IntegerColumn FIELDAPPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPNUM, _tableDef);
			public static readonly IntegerColumn ISSECURE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISSECURE, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// Six columns, in the same order as the definition array and the MapColumn calls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDAPPID,
			FIELDAPPNAME,
			ICONNUM,
			FIELDAPPNUM,
			ISSECURE,
			FLAGS });
		}

		public static class ColumnNames
		{
			public const string FIELDAPPID = "fieldappid";
			public const string FIELDAPPNAME = "fieldappname";
			public const string ICONNUM = "iconnum";
			public const string FIELDAPPNUM = "fieldappnum";
			public const string ISSECURE = "issecure";
			public const string FLAGS = "flags";

		}
		#endregion

		#region Private Static Members
		/// <summary>
		/// Built once per type and returned by GetTableDefinition to every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		#endregion

		#region Private Members
		private long _fieldappid;
		/// <summary>
		/// Starts from the Common.Default string value, not null.
		/// </summary>
		private string _fieldappname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _iconnum;
		private long _fieldappnum;
		private long _issecure;
		private long _flags;
		#endregion

		#region Protected Instance Methods
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Public Properties

		public long fieldappid
		{
			get { return _fieldappid; }
			set { setFieldIfDifferent(ref _fieldappid, value, "fieldappid"); }
		}

		public string fieldappname
		{
			get { return _fieldappname; }
			set { setFieldIfDifferent(ref _fieldappname, value, "fieldappname"); }
		}

		public long iconnum
		{
			get { return _iconnum; }
			set { setFieldIfDifferent(ref _iconnum, value, "iconnum"); }
		}

		public long fieldappnum
		{
			get { return _fieldappnum; }
			// The setter is also the path SetMaxnumKey uses, so a generated key is recorded
			// through setFieldIfDifferent like any other change.
			set { setFieldIfDifferent(ref _fieldappnum, value, "fieldappnum"); }
		}

		public long issecure
		{
			get { return _issecure; }
			set { setFieldIfDifferent(ref _issecure, value, "issecure"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// Filled lazily with the class name, which is the same string as the table name in
				// initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(fieldapp).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Constructors
		public fieldapp()
		{
		}
		#endregion
		#region ProtectedVirtualMembers

		/// <summary>
		/// The ref arguments give the mapper direct access to the private fields, including
		/// _fieldappnum, which SetMaxnumKey may fill.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
				objectMapper.MapColumn(ref _fieldappname, Columns.FIELDAPPNAME);
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
				objectMapper.MapColumn(ref _fieldappnum, Columns.FIELDAPPNUM);
				objectMapper.MapColumn(ref _issecure, Columns.ISSECURE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// A key is generated only while fieldappnum is 0. For example, a new fieldapp with
		/// fieldappnum 0 gets a value from GenerateLegacyKey for the given data source under
		/// LegacyKeys.FieldAppNum, while one already holding 12 keeps 12. Calling it a second time
		/// does not replace a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if(fieldappnum == 0) 
			{
				fieldappnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FieldAppNum);
			}
		}

		/// <summary>
		/// False for this table even though it generates a key through SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion
		#region Internal Static Members
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fieldappid", DataType.Integer)
				{
					Property = "_fieldappid"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("fieldappname", DataType.Char, 100)
				{
					Property = "_fieldappname"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("iconnum", DataType.Integer)
				{
					Property = "_iconnum"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("fieldappnum", DataType.Integer)
				{
					Property = "_fieldappnum"
					,IsPrimary = true
					,IsIdentity = false
					,MaxNumKey = 546
				}
				,new ColumnDefinition("issecure", DataType.Integer)
				{
					Property = "_issecure"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};

			// fieldapp1 covers columns[0] (fieldappid) and fieldapp2 covers columns[3]
			// (fieldappnum), the primary column. These are array positions, so moving fieldappnum
			// in the columns array would change what fieldapp2 indexes.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("fieldapp1", new ColumnDefinition[] { columns[0] }, DbSpace.TwoKSys)
				,new IndexDefinition("fieldapp2", new ColumnDefinition[] { columns[3] }, DbSpace.TwoKSys)
			};
			// Uses the TwoKSys space and the "dranerel" owner, the same as the related fapp tables.
			return new TableDefinition("fieldapp", columns, indices, DbSpace.TwoKSys, typeof(fieldapp), "dranerel");
		}

		#endregion

	}
}
