/*
 * Maps the medservice table onto a DataObject: a numeric key, an HL7 code and a description.
 * initTableDef builds the static schema, and the Columns objects are created from it.
 * InitializeColumns binds those columns by reference to the backing fields. medservicenum is the
 * primary key, and SetMaxnumKey fills it when it is zero with a key from KeyGenerator.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class medservice : DataObject
	{
		#region PK / Column / Column Name constants

        /// <summary>
        /// Starts at zero, the value that SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _medservicenum;
		private string _medservicecodehl7 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _medservicedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#endregion

		/// <summary>
		/// Shared by all instances and set by the type initializer before Columns can read it.
		/// </summary>
		[NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();

		#region Public Properties

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		public static class Columns
		{
			/// <summary>
			/// These name strings must agree with initTableDef and ColumnNames.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn MEDSERVICENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medservicenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn MEDSERVICECODEHL7 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("medservicecodehl7", _tableDef);
			public static readonly Meldanix.Data.CharColumn MEDSERVICEDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("medservicedesc", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { MEDSERVICENUM, MEDSERVICECODEHL7, MEDSERVICEDESC });
		}

		public static class ColumnNames
		{
			public const string MEDSERVICENUM = "medservicenum";
			public const string MEDSERVICECODEHL7 = "medservicecodehl7";
			public const string MEDSERVICEDESC = "medservicedesc";
		}

		#region properties accessors 


		public long medservicenum
		{
			get { return _medservicenum; }
			// SetMaxnumKey also writes through this setter, so a generated key takes the same
			// base-class path as a value set by a caller.
			set { base.setFieldIfDifferent(ref _medservicenum, value, "medservicenum"); }
		}
		public string medservicecodehl7
		{
			get { return _medservicecodehl7; }
			set { base.setFieldIfDifferent(ref _medservicecodehl7, value, "medservicecodehl7"); }
		}
		public string medservicedesc
		{
			get { return _medservicedesc; }
			set { base.setFieldIfDifferent(ref _medservicedesc, value, "medservicedesc"); }
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The class name is cached on first read, so it equals the schema's literal
				// "medservice" only while the class keeps that name.
				if (_tableName == null)
				{
					_tableName = typeof(medservice).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#endregion 

		#region construction 

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each backing field by reference to its column, in schema order.
			builder.SetMapAction(i_objectMapper =>
			{
				i_objectMapper.MapColumn(ref _medservicenum, Columns.MEDSERVICENUM);
				i_objectMapper.MapColumn(ref _medservicecodehl7, Columns.MEDSERVICECODEHL7);
				i_objectMapper.MapColumn(ref _medservicedesc, Columns.MEDSERVICEDESC);
			});

		}

		/// <summary>
		/// Assigns a generated legacy key to medservicenum when it is not yet set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero counts as unset. A new row with medservicenum 0 gets a key from KeyGenerator
			// for the given data source under LegacyKeys.MedServiceNum. A row already holding,
			// say, 42 keeps that value.
			if (medservicenum == 0)
			{
				medservicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedServiceNum);
			}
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
            // medservicenum is the only primary and maxnum-keyed column. As in the other tables,
            // every Property string must name a real backing field.
            ColumnDefinition[] columnDefs = new[]
            {
                new ColumnDefinition("medservicenum", DataType.Integer) { Property = "_medservicenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 475 },
                new ColumnDefinition("medservicecodehl7", DataType.Char, 20) { Property = "_medservicecodehl7", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("medservicedesc", DataType.Char, 50) { Property = "_medservicedesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

            // Both indexes are unique and pick columns by array position: medservice1 covers
            // medservicenum and medservice2 covers medservicecodehl7. Two rows with the same HL7
            // code would therefore conflict.
            IndexDefinition[] indexDefs = new[]
            {
                new IndexDefinition("medservice1", new[] { columnDefs[0] }, DbSpace.Data) { IsUnique = true },
                new IndexDefinition("medservice2", new[] { columnDefs[1] }, DbSpace.Data) { IsUnique = true },
			};

			return new TableDefinition("medservice", columnDefs, indexDefs, DbSpace.Data, typeof(medservice), "dranerel");

		}
		#endregion
	}
}
