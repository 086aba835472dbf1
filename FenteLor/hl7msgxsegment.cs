/*
 * Maps one row of the hl7msgxsegment table, four 64-bit integer columns, onto a serializable data
 * object. initTableDef builds one static table definition that every instance shares through
 * GetTableDefinition and that Columns uses to create its typed column objects. InitializeColumns
 * binds each private field to its column, and the setters send changes through setFieldIfDifferent
 * with the matching column name. The key is the pair of message number and segment number, and
 * SetMaxnumKey generates neither of them.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7msgxsegment : DataObject
	{
		#region Properties

		// hl7msgxsegment properties
		private long _hl7messagenum;
		private long _hl7segmentnum;
		private long _seqnum;
		private long _flags;
		
		#region Definition Info

		/// <summary>
		/// Assigned by the type's static initializer. Columns reads this field, and C# runs this
		/// class's static initializer before that read, so the definition always exists when the
		/// column objects are created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long hl7messagenum
		{
			get { return _hl7messagenum; }
			set { setFieldIfDifferent(ref _hl7messagenum, value, "hl7messagenum"); }
		}
		public long hl7segmentnum
		{
			get { return _hl7segmentnum; }
			set { setFieldIfDifferent(ref _hl7segmentnum, value, "hl7segmentnum"); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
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
					// Set on first use from the class name, so it returns "hl7msgxsegment", the
					// same text that initTableDef passes as the table name.
					_tableName = typeof(hl7msgxsegment).Name;
				}

				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The fields are bound in the same order as the definitions in initTableDef and the
			// list in Columns.All, so a new column needs an entry in all three places.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _hl7messagenum, Columns.HL7MESSAGENUM);
				objectMapper.MapColumn(ref _hl7segmentnum, Columns.HL7SEGMENTNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Left empty: no key is generated, so hl7messagenum and hl7segmentnum keep whatever values
		/// the caller assigned.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion Definition Info

		public static class Columns
		{
			public static readonly IntegerColumn HL7MESSAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7MESSAGENUM, _tableDef);
			public static readonly IntegerColumn HL7SEGMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7SEGMENTNUM, _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All =
				DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7MESSAGENUM, HL7SEGMENTNUM, SEQNUM, FLAGS });
		}

		/// <summary>
		/// The names of the table's columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7MESSAGENUM = "hl7messagenum";
			public const string HL7SEGMENTNUM = "hl7segmentnum";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols =
			{
				new ColumnDefinition("hl7messagenum", DataType.LongInteger)
				{
					// Property holds the private field name as plain text, and the compiler does
					// not check it against the declared field.
					Property = "_hl7messagenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7segmentnum", DataType.LongInteger)
				{
					Property = "_hl7segmentnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.LongInteger)
				{
					Property = "_seqnum",
					IsPrimary = false,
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
			// The table has no secondary index.
			var indexes = new IndexDefinition[]
			{
			};
			return new TableDefinition(
				"hl7msgxsegment",
				cols,
				indexes,
				DbSpace.Index,
				typeof(hl7msgxsegment),
				"dranerel");

		}
		#endregion Properties
	}
}
