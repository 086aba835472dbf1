/*
 * Maps one row of the amorganxmember table, which links an organization number, a member number
 * and a role number, plus a sequence number and flags. The first three columns together form the
 * primary key. None of them has a MaxNumKey and SetMaxnumKey is empty, so every key part has to be
 * set on the object rather than generated here. The static table definition is built once and the
 * nested Columns handles are created from it. InitializeColumns binds the fields by reference for
 * the mapper.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
namespace FenteLor
{
	[System.Serializable]
	public sealed class amorganxmember : DataObject
	{
		private long _amorgannum;

		private long _ammembernum;

		private long _amrolenum;

		private long _seqnum;

		private long _flags;

		/// <summary>
		/// Shared by every instance through GetTableDefinition and read by the Columns handles,
		/// which force this initializer to run before they use it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;


		// Constructors

		public amorganxmember():base()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return amorganxmember._tableDef;
		}

		public long amorgannum
		{
			get {
				return this._amorgannum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._amorgannum, value, "amorgannum");
			}
		}

		public long ammembernum
		{
			get {
				return this._ammembernum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._ammembernum, value, "ammembernum");
			}
		}

		public long amrolenum
		{
			get {
				return this._amrolenum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._amrolenum, value, "amrolenum");
			}
		}

		public long seqnum
		{
			get {
				return this._seqnum;
			}
			set {
				this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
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
		/// A constant name for the underlying database table that this <see cref="T:FenteLor.amorganxmember" /> is based off of.
		/// </summary>
		public static string TableName
		{
			get{
				if (_tableName == null)
				{
					_tableName = typeof(amorganxmember).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// All five fields are bound by ref, so the mapper writes them directly and the
				// property setters are not involved on load.
				objectMapper.MapColumn(ref _amorgannum, Columns.AMORGANNUM);
				objectMapper.MapColumn(ref _ammembernum, Columns.AMMEMBERNUM);
				objectMapper.MapColumn(ref _amrolenum, Columns.AMROLENUM);
				// seqnum is mapped like any other column; nothing in this class assigns or
				// increments it.
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Nothing is generated: all three key parts have MaxNumKey 0, so any key part still at
		/// zero is left at zero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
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
					// Three columns are marked IsPrimary, making a composite key of organization,
					// member and role. The same member can therefore appear again in one
					// organization only with a different role number.
					Property="_amorgannum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("ammembernum", DataType.Integer)
				{
					Property="_ammembernum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("amrolenum", DataType.Integer)
				{
					Property="_amrolenum",
					IsPrimary=true,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("seqnum", DataType.Integer)
				{
					Property="_seqnum",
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
			// The only index covers amorgannum alone, not the full key, and leaves IsUnique unset.
			indexes = new IndexDefinition[]{
				new IndexDefinition("amorganxmember1", new ColumnDefinition[]{ columns[0] }, DbSpace.IndexDRANEREL)
				{
				}
			};
			// This table and its index are stored in IndexDRANEREL, while the other three tables here
			// use RegularDRANEREL.
			tableDef = new TableDefinition("amorganxmember", columns, indexes, DbSpace.IndexDRANEREL, typeof(amorganxmember), "dranerel");
			return tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn AMORGANNUM = DatabaseColumn.Create<IntegerColumn>("amorgannum", amorganxmember._tableDef);
			public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", amorganxmember._tableDef);
			public static readonly IntegerColumn AMROLENUM = DatabaseColumn.Create<IntegerColumn>("amrolenum", amorganxmember._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", amorganxmember._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", amorganxmember._tableDef);
			/// <summary>
			/// Static fields initialize in textual order, so All must stay below the five handles
			/// it lists.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				amorganxmember.Columns.AMORGANNUM,
				amorganxmember.Columns.AMMEMBERNUM,
				amorganxmember.Columns.AMROLENUM,
				amorganxmember.Columns.SEQNUM,
				amorganxmember.Columns.FLAGS
			});
		}


		public static class ColumnNames
		{
			public const string AMORGANNUM = "amorgannum";
			public const string AMMEMBERNUM = "ammembernum";
			public const string AMROLENUM = "amrolenum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
	}
}
