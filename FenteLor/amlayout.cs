/*
 * Maps one row of the amlayout table, made of a primary key amlayoutnum and a portletnum, onto
 * private fields and describes the table's schema. The static _tableDef built by initTableDef
 * feeds both GetTableDefinition and the typed objects in Columns, and InitializeColumns links each
 * field to one of those objects. SetMaxnumKey gives a new row, whose key is still 0, a number from
 * the AMLayoutNum legacy counter.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
	#region amlayout
	/// <summary>
	/// A class representing a row in the amlayout database table: the agenda manager's layout,
	/// naming the portlet it shows in.
	/// </summary>
	[Serializable]
	public sealed class amlayout : DataObject
	{
		private long _amlayoutnum;
		private long _portletnum;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Property and field definitions

		/// <summary>Initialize this instance.</summary>
		public amlayout()
		{
		}

		public long amlayoutnum
		{
			get
			{
				return _amlayoutnum;
			}
			set
			{
				// Calls setFieldIfDifferent without a type argument; T is inferred as long from
				// the ref field.
				setFieldIfDifferent(ref _amlayoutnum, value, "amlayoutnum");
			}
		}
		public long portletnum
		{
			get
			{
				return _portletnum;
			}
			set
			{
				setFieldIfDifferent(ref _portletnum, value, "portletnum");
			}
		}
		#endregion // Property and field definitions

		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(amlayout).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _amlayoutnum, Columns.AMLAYOUTNUM);
				objectMapper.MapColumn(ref _portletnum, Columns.PORTLETNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 is taken as unassigned; a row already set to 12 keeps 12, so repeated
			// calls do not change it.
			if (amlayoutnum == 0)
			{
				amlayoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMLayoutNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

	#region Static column names
		public static class Columns
		{
			/// <summary>
			/// Passing the ColumnNames constants keeps these names and the ones in initTableDef
			/// from drifting apart.
			/// </summary>
			public static readonly IntegerColumn AMLAYOUTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AMLAYOUTNUM, _tableDef);
			public static readonly IntegerColumn PORTLETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PORTLETNUM, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMLAYOUTNUM, PORTLETNUM });
		}
		#endregion // Static column names

		#region Column name constants
		public static class ColumnNames
		{
			public const string AMLAYOUTNUM = "amlayoutnum";
			public const string PORTLETNUM = "portletnum";
		}
		#endregion // Column name constants

		#region Definition Code
		internal static TableDefinition initTableDef()
		{
			// ColumnNames works here because const values are compiled in and need no static
			// initializer, whereas Columns reads _tableDef and would not be ready yet.
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.AMLAYOUTNUM, DataType.Integer) { Property = "_amlayoutnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 709 },
				new ColumnDefinition(ColumnNames.PORTLETNUM, DataType.Integer) { Property = "_portletnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("amlayout1", new ColumnDefinition[] { cols[0] }, DbSpace.Index1) { IsUnique = true },
			};

			// The table and its unique index both go in Index1, unlike the other tables here,
			// which use Data or Small.
			return new TableDefinition("amlayout", cols, indexes, DbSpace.Index1, typeof(amlayout), "dranerel");
		}
		#endregion // Definition Code
	}
	#endregion // amlayout
}
