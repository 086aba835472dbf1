/*
 * Maps the hl7propertyset table, which pairs a numeric key with a name string and a value string,
 * onto a serializable data object. One static table definition serves GetTableDefinition and the
 * typed columns in Columns, and InitializeColumns binds the three private fields. Unlike the
 * integer-keyed tables without a generator, this one fills in its key in SetMaxnumKey through
 * KeyGenerator whenever the key is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class hl7propertyset : DataObject
	{
		#region Properties

		// hl7propertyset properties
		private long _hl7propertysetnum;
		/// <summary>
		/// Both strings start at the shared default string constant rather than null, so a new
		/// object has a defined value in each text column before anything is assigned.
		/// </summary>
		private string _hl7propertysetname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7propertysetvalue = Common.Default.ONBASE_DEFAULT_STRING;
		
		#region Definition Info

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long hl7propertysetnum
		{
			get { return _hl7propertysetnum; }
			set { setFieldIfDifferent(ref _hl7propertysetnum, value, "hl7propertysetnum"); }
		}
		public string hl7propertysetname
		{
			get { return _hl7propertysetname; }
			set { setFieldIfDifferent(ref _hl7propertysetname, value, "hl7propertysetname"); }
		}
		public string hl7propertysetvalue
		{
			get { return _hl7propertysetvalue; }
			set { setFieldIfDifferent(ref _hl7propertysetvalue, value, "hl7propertysetvalue"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(hl7propertyset).Name;
				}

				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _hl7propertysetnum, Columns.HL7PROPERTYSETNUM);
				objectMapper.MapColumn(ref _hl7propertysetname, Columns.HL7PROPERTYSETNAME);
				objectMapper.MapColumn(ref _hl7propertysetvalue, Columns.HL7PROPERTYSETVALUE);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. For example, a new object with
			// hl7propertysetnum 0 receives a generated key, while one loaded or set with 42 keeps
			// 42.
			if( hl7propertysetnum == 0 )
			{
				// The new key comes from the legacy generator for the data source passed in, under
				// the LegacyKeys.HL7PropertySetNum entry, and is stored through the property
				// setter like any other change.
				hl7propertysetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7PropertySetNum);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;
		#endregion Definition Info

		public static class Columns
		{
			public static readonly IntegerColumn HL7PROPERTYSETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7PROPERTYSETNUM, _tableDef);
			public static readonly CharColumn HL7PROPERTYSETNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7PROPERTYSETNAME, _tableDef);
			public static readonly CharColumn HL7PROPERTYSETVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7PROPERTYSETVALUE, _tableDef);
			public static readonly AllColumns All =
				DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7PROPERTYSETNUM, HL7PROPERTYSETNAME, HL7PROPERTYSETVALUE });
		}

		/// <summary>
		/// The names of the table's columns.
		/// </summary>
		public static class ColumnNames
		{
			public const string HL7PROPERTYSETNUM = "hl7propertysetnum";
			public const string HL7PROPERTYSETNAME = "hl7propertysetname";
			public const string HL7PROPERTYSETVALUE = "hl7propertysetvalue";
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols =
			{
				new ColumnDefinition("hl7propertysetnum", DataType.LongInteger)
				{
					// This is the only column with a nonzero MaxNumKey, and it is the column that
					// SetMaxnumKey fills.
					Property = "_hl7propertysetnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 251
				},
				new ColumnDefinition("hl7propertysetname", DataType.Char, 64)
				{
					Property = "_hl7propertysetname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7propertysetvalue", DataType.Char, 255)
				{
					Property = "_hl7propertysetvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// The index hl7propertyset1 covers the key column and sits in DbSpace.Data1, the same
			// space as the table itself.
			var indexes = new[]
			{
				new IndexDefinition(
					"hl7propertyset1",
					new []
					{
						cols[0]
					},
					DbSpace.Data1)
			};
			return new TableDefinition(
				"hl7propertyset",
				cols,
				indexes,
				DbSpace.Data1,
				typeof(hl7propertyset),
				"dranerel");

		}
		#endregion Properties
	}
}
