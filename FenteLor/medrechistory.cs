/*
 * Maps one row of the medrechistory table onto a DataObject with one integer and three character
 * fields. initTableDef builds the static schema when the type is first used. The column objects in
 * Columns are created from that schema, and InitializeColumns binds them by reference to the
 * backing fields. Each setter hands its change to the base class under the matching column name.
 * No column is a primary key, and SetMaxnumKey assigns nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class medrechistory : DataObject
	{
		#region PK / Column / Column Name constants

        private long _mrnum;
		private string _prevmedrec = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _medrecsource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7root = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#endregion

		/// <summary>
		/// Static, so every instance shares one schema. The type initializer sets it before Columns
		/// can read it, because reading this field first runs this type's static initialization.
		/// </summary>
		[NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();

		#region Public Properties

		/// <summary>
		/// Every instance returns the same shared schema object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		public static class Columns
		{
			/// <summary>
			/// Each column is created from a name string and _tableDef. These strings must match
			/// the names in initTableDef and ColumnNames.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn MRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn PREVMEDREC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("prevmedrec", _tableDef);
			public static readonly Meldanix.Data.CharColumn MEDRECSOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("medrecsource", _tableDef);
			public static readonly Meldanix.Data.CharColumn HL7ROOT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("hl7root", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { MRNUM, PREVMEDREC, MEDRECSOURCE, HL7ROOT });
		}

		public static class ColumnNames
		{
			public const string MRNUM = "mrnum";
			public const string PREVMEDREC = "prevmedrec";
			public const string MEDRECSOURCE = "medrecsource";
			public const string HL7ROOT = "hl7root";
		}

		#region properties accessors 


		public long mrnum
		{
			get { return _mrnum; }
			// The name passed with the field is the column name, the same as ColumnNames.MRNUM.
			// The other three setters follow the same pattern.
			set { base.setFieldIfDifferent(ref _mrnum, value, "mrnum"); }
		}
		public string prevmedrec
		{
			get { return _prevmedrec; }
			set { base.setFieldIfDifferent(ref _prevmedrec, value, "prevmedrec"); }
		}
		public string medrecsource
		{
			get { return _medrecsource; }
			set { base.setFieldIfDifferent(ref _medrecsource, value, "medrecsource"); }
		}
		public string hl7root
		{
			get { return _hl7root; }
			set { base.setFieldIfDifferent(ref _hl7root, value, "hl7root"); }
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The class name is cached on first read, so TableName equals the literal
				// "medrechistory" in initTableDef only while the class keeps that name.
				if (_tableName == null)
				{
					_tableName = typeof(medrechistory).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#endregion 

		#region construction 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// One MapColumn call per column, in schema order.
			builder.SetMapAction(i_objectMapper =>
			{
				i_objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
				i_objectMapper.MapColumn(ref _prevmedrec, Columns.PREVMEDREC);
				i_objectMapper.MapColumn(ref _medrecsource, Columns.MEDRECSOURCE);
				i_objectMapper.MapColumn(ref _hl7root, Columns.HL7ROOT);
			});

		}

		/// <summary>
		/// Sets bound properties that are keys but flagged not to use the standard auto-generated maxnum value.
		/// This implementation does nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		/// <summary>
		/// This table does not use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region schema 

		internal static TableDefinition initTableDef()
		{
            // Each Property string names a private backing field, so renaming a field also means
            // changing its string. No column is primary, identity or maxnum-keyed, which fits the
            // empty SetMaxnumKey.
            ColumnDefinition[] columnDefs = new[]
            {
                new ColumnDefinition("mrnum", DataType.Integer) { Property = "_mrnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("prevmedrec", DataType.Char, 20) { Property = "_prevmedrec", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("medrecsource", DataType.Char, 50) { Property = "_medrecsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("hl7root", DataType.Char, 120) { Property = "_hl7root", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

            // Indexes pick columns by array position: medrechistory1 covers mrnum and
            // medrechistory2 covers prevmedrec. Neither sets IsUnique, and reordering columnDefs
            // would move them.
            IndexDefinition[] indexDefs = new[]
            {
                new IndexDefinition("medrechistory1", new[] { columnDefs[0] }, DbSpace.Table) { },
                new IndexDefinition("medrechistory2", new[] { columnDefs[1] }, DbSpace.Table) { },
			};

			return new TableDefinition("medrechistory", columnDefs, indexDefs, DbSpace.Table, typeof(medrechistory), "dranerel");

		}
		#endregion
	}
}
