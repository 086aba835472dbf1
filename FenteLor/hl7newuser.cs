/*
 * Maps the hl7newuser table onto a serializable data object with a usernum key and a flags value.
 * One static table definition feeds GetTableDefinition and the typed columns in Columns, and
 * InitializeColumns binds the two private fields to those columns. SetMaxnumKey generates nothing,
 * so usernum must be set by the caller.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7newuser : DataObject
	{
		#region Properties

		// hl7newuser properties
		private long _usernum;
		private long _flags;
		
		#region Definition Info

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Computed once from the class name, giving "hl7newuser" to match the table
					// name in initTableDef.
					_tableName = typeof(hl7newuser).Name;
				}

				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty, so usernum is never filled in here and a new row keeps the usernum it was given.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion Definition Info

		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All =
				DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { USERNUM, FLAGS });
		}

		/// <summary>
		/// The names of the table's columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols =
			{
				new ColumnDefinition("usernum", DataType.LongInteger)
				{
					// usernum is the only primary column, so each user number can appear in one
					// row only.
					Property = "_usernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.LongInteger)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// No secondary index is defined for this table.
			var indexes = new IndexDefinition[]
			{
			};
			return new TableDefinition(
				"hl7newuser",
				cols,
				indexes,
				DbSpace.Index,
				typeof(hl7newuser),
				"dranerel");

		}
		#endregion Properties
	}
}
