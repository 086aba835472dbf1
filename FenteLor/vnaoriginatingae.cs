using System;
using System.ComponentModel;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
	// *** Start programmer edit section *** (vnaoriginatingae Class Annotations)
    
	// *** End programmer edit section *** (vnaoriginatingae Class Annotations)

	[Serializable()]
	public sealed class vnaoriginatingae : Meldanix.Data.DataObject // *** Start programmer edit section *** (vnaoriginatingae Class Modifier)
    // *** End programmer edit section *** (vnaoriginatingae Class Modifier)
	{
		/// <summary>
		/// All instances share one static table definition.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef; // *** Start programmer edit section *** (vnaoriginatingae GetTableDefinition) // *** End programmer edit section *** (vnaoriginatingae GetTableDefinition)
		}

		/// <summary> origaenum </summary>
		public long origaenum
		{
			get	{	return this._origaenum; }
			// The name string must equal the column name "origaenum".
			set	{	this.setFieldIfDifferent(ref _origaenum, value, "origaenum"); }
		}
		private long _origaenum; // *** Start programmer edit section *** (vnaoriginatingae.origaenum DataMember) // *** End programmer edit section *** (vnaoriginatingae.origaenum DataMember)

		/// <summary> aetitle </summary>
		public string aetitle
		{
			get	{	return this._aetitle; }
			set	{	this.setFieldIfDifferent(ref _aetitle, value, "aetitle"); }
		}
		private string _aetitle = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnaoriginatingae.aetitle DataMember) // *** End programmer edit section *** (vnaoriginatingae.aetitle DataMember)

		/// <summary> aeimpluid </summary>
		public string aeimpluid
		{
			get	{	return this._aeimpluid; }
			set	{	this.setFieldIfDifferent(ref _aeimpluid, value, "aeimpluid"); }
		}
		private string _aeimpluid = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnaoriginatingae.aeimpluid DataMember) // *** End programmer edit section *** (vnaoriginatingae.aeimpluid DataMember)

		/// <summary> aeimplversion </summary>
		public string aeimplversion
		{
			get	{	return this._aeimplversion; }
			set	{	this.setFieldIfDifferent(ref _aeimplversion, value, "aeimplversion"); }
		}
		private string _aeimplversion = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnaoriginatingae.aeimplversion DataMember) // *** End programmer edit section *** (vnaoriginatingae.aeimplversion DataMember)

		/// <summary> flags </summary>
		public long flags
		{
			get	{	return this._flags; }
			set	{	this.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private long _flags; // *** Start programmer edit section *** (vnaoriginatingae.flags DataMember) // *** End programmer edit section *** (vnaoriginatingae.flags DataMember)


		/// <summary>
		/// This relies on the class name equalling the "vnaoriginatingae" passed in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is computed once and then cached. Concurrent first reads produce the
				// same value.
				if (null == _tableName)
					_tableName = typeof(vnaoriginatingae).Name; // *** Start programmer edit section *** (vnaoriginatingae TableName Static Property) // *** End programmer edit section *** (vnaoriginatingae TableName Static Property)
				return _tableName;
			}
		}
		private static string _tableName; // *** Start programmer edit section *** (vnaoriginatingae.TableName DataMember) // *** End programmer edit section *** (vnaoriginatingae.TableName DataMember)

		/// <summary>
		/// Fields are mapped by ref, so loading a row writes the private fields directly and
		/// bypasses setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) // *** Start programmer edit section *** (vnaoriginatingae.InitializeColumns Modifier) // *** End programmer edit section *** (vnaoriginatingae.InitializeColumns Modifier)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) // *** Start programmer edit section *** (vnaoriginatingae.InitializeColumns) // *** End programmer edit section *** (vnaoriginatingae.InitializeColumns)
			{
				// origaenum is the primary key. It stays 0 until SetMaxnumKey or a load fills it
				// in.
				objectMapper.MapColumn(ref _origaenum, vnaoriginatingae.Columns.ORIGAENUM);
				objectMapper.MapColumn(ref _aetitle, vnaoriginatingae.Columns.AETITLE);
				objectMapper.MapColumn(ref _aeimpluid, vnaoriginatingae.Columns.AEIMPLUID);
				objectMapper.MapColumn(ref _aeimplversion, vnaoriginatingae.Columns.AEIMPLVERSION);
				// flags is the one nullable column in this table, according to the schema summary.
				// The long field itself has no null state and defaults to 0.
				objectMapper.MapColumn(ref _flags, vnaoriginatingae.Columns.FLAGS);
			});
		}

		public static class Columns // *** Start programmer edit section *** (vnaoriginatingae Columns Modifier) // *** End programmer edit section *** (vnaoriginatingae Columns Modifier)
		{
			// *** Start programmer edit section *** (vnaoriginatingae Columns class) // *** End programmer edit section *** (vnaoriginatingae Columns class)
			
			public static readonly global::Meldanix.Data.IntegerColumn ORIGAENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("origaenum", _tableDef); // *** Start programmer edit section *** (vnaoriginatingae.origaenum static member) // *** End programmer edit section *** (vnaoriginatingae.origaenum static member)
			
			/// <summary>
			/// The column name strings in Columns, ColumnNames and initTableDef must stay
			/// identical.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn AETITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("aetitle", _tableDef); // *** Start programmer edit section *** (vnaoriginatingae.aetitle static member) // *** End programmer edit section *** (vnaoriginatingae.aetitle static member)
			
			public static readonly global::Meldanix.Data.CharColumn AEIMPLUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("aeimpluid", _tableDef); // *** Start programmer edit section *** (vnaoriginatingae.aeimpluid static member) // *** End programmer edit section *** (vnaoriginatingae.aeimpluid static member)
			
			public static readonly global::Meldanix.Data.CharColumn AEIMPLVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("aeimplversion", _tableDef); // *** Start programmer edit section *** (vnaoriginatingae.aeimplversion static member) // *** End programmer edit section *** (vnaoriginatingae.aeimplversion static member)
			
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef); // *** Start programmer edit section *** (vnaoriginatingae.flags static member) // *** End programmer edit section *** (vnaoriginatingae.flags static member)

			/// <summary>
			/// The order matches the columns array in initTableDef.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { ORIGAENUM, AETITLE, AEIMPLUID, AEIMPLVERSION, FLAGS });
		} // *** Start programmer edit section *** (vnaoriginatingae Columns Class) // *** End programmer edit section *** (vnaoriginatingae Columns Class)

		public static class ColumnNames // *** Start programmer edit section *** (vnaoriginatingae ColumnNames Modifier) // *** End programmer edit section *** (vnaoriginatingae ColumnNames Modifier)
		{
			// *** Start programmer edit section *** (vnaoriginatingae ColumnNames class) // *** End programmer edit section *** (vnaoriginatingae ColumnNames class)
			
			public const string ORIGAENUM = "origaenum"; // *** Start programmer edit section *** (vnaoriginatingae.origaenum static ColumnName) // *** End programmer edit section *** (vnaoriginatingae.origaenum static ColumnName)
			
			public const string AETITLE = "aetitle"; // *** Start programmer edit section *** (vnaoriginatingae.aetitle static ColumnName) // *** End programmer edit section *** (vnaoriginatingae.aetitle static ColumnName)
			
			public const string AEIMPLUID = "aeimpluid"; // *** Start programmer edit section *** (vnaoriginatingae.aeimpluid static ColumnName) // *** End programmer edit section *** (vnaoriginatingae.aeimpluid static ColumnName)
			
			public const string AEIMPLVERSION = "aeimplversion"; // *** Start programmer edit section *** (vnaoriginatingae.aeimplversion static ColumnName) // *** End programmer edit section *** (vnaoriginatingae.aeimplversion static ColumnName)
			
			public const string FLAGS = "flags"; // *** Start programmer edit section *** (vnaoriginatingae.flags static ColumnName) // *** End programmer edit section *** (vnaoriginatingae.flags static ColumnName)
			
		} // *** Start programmer edit section *** (vnaoriginatingae End of ColumnsNames class) // *** End programmer edit section *** (vnaoriginatingae End of ColumnsNames class)
		// *** Start programmer edit section *** (vnaoriginatingae file-scope) // *** End programmer edit section *** (vnaoriginatingae file-scope)

        public override void SetMaxnumKey(string dataSourceName)
        { // *** Start programmer edit section *** (vnaoriginatingae.SetMaxnumKey Modifier) // *** End programmer edit section *** (vnaoriginatingae.SetMaxnumKey Modifier)
            // *** Start programmer edit section *** (vnaoriginatingae.SetMaxnumKey)
			if (this.origaenum == 0)
			{
				// A key is only drawn when origaenum is still 0, so a value set earlier, for
				// example by a load or by the caller, is never replaced. This means 0 cannot be
				// used as a real key.
				// The value is assigned through the property, so the change goes through
				// setFieldIfDifferent like any other write.
				this.origaenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OriginatingApplicationEntityNum);
			}
            // *** End programmer edit section *** (vnaoriginatingae.SetMaxnumKey)
        }

        /// <summary>
        /// Returning false keeps the standard key path. The key comes from SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { // *** Start programmer edit section *** (vnaoriginatingae.UseNonStandardKeyGeneration Modifier) // *** End programmer edit section *** (vnaoriginatingae.UseNonStandardKeyGeneration Modifier)
            get { // *** Start programmer edit section *** (vnaoriginatingae.UseNonStandardKeyGeneration)
                return false; // *** End programmer edit section *** (vnaoriginatingae.UseNonStandardKeyGeneration)
            }
        }

        /// <summary> @ORIGAENUM int not null </summary>		/// <summary> @AETITLE char(30) not null </summary>		/// <summary> @AEIMPLUID char(64) not null </summary>		/// <summary> @AEIMPLVERSION char(16) not null </summary>		/// <summary> @FLAGS int </summary>		/// <summary> Primary Key Index vnaoriginatingae1 (origaenum) </summary>		/// <summary> Unique Index vnaoriginatingae1 (origaenum) </summary>		/// <summary> Index on vnaoriginatingae (aetitle,aeimpluid,aeimplversion) </summary>

        // *** Start programmer edit section *** (vnaoriginatingae file-scope) // *** End programmer edit section *** (vnaoriginatingae file-scope)

        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef(); // *** Start programmer edit section *** (vnaoriginatingae file-scope table def) // *** End programmer edit section *** (vnaoriginatingae file-scope table def)
        /// <summary>
        /// This runs once, through the static initializer of _tableDef. The nested Columns fields
        /// pass _tableDef to Create, so touching them first forces this definition to be built.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        { // *** Start programmer edit section *** (vnaoriginatingae.initTableDef) // *** End programmer edit section *** (vnaoriginatingae.initTableDef)

            // The Property strings must match the private field names exactly. MaxNumKey is
            // nonzero only on the primary column. Every other column carries 0.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("origaenum", DataType.Integer) { Property = "_origaenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1107 },
                new ColumnDefinition("aetitle", DataType.Char, 30L) { Property = "_aetitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("aeimpluid", DataType.Char, 64L) { Property = "_aeimpluid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("aeimplversion", DataType.Char, 16L) { Property = "_aeimplversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Index 1 is unique on origaenum, which backs the primary key. Index 2, on aetitle,
			// aeimpluid and aeimplversion, is not unique, so the same combination can appear in
			// several rows. Both indexes address columns by array position, so reordering the
			// columns array moves them.
			IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("vnaoriginatingae1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary){ IsUnique = true, },
                new IndexDefinition("vnaoriginatingae2", new ColumnDefinition[]{ columns[1], columns[2], columns[3] }, DbSpace.Primary),
			};
			// The lengths 30, 64 and 16 are limits on the stored char columns. The string
			// properties do not check them.
			return new Meldanix.Data.TableDefinition("vnaoriginatingae", columns, indices, DbSpace.Primary, typeof(vnaoriginatingae), "dranerel");
			// *** Start programmer edit section *** (vnaoriginatingae.initTableDef) // *** End programmer edit section *** (vnaoriginatingae.initTableDef)
		}

		// *** Start programmer edit section *** (vnaoriginatingae file scope members) // *** End programmer edit section *** (vnaoriginatingae file scope members)
	}
}
