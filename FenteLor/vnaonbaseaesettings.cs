using System;
using System.ComponentModel;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
	// *** Start programmer edit section *** (vnaonbaseaesettings Class Annotations)

	// *** End programmer edit section *** (vnaonbaseaesettings Class Annotations)

	[Serializable()]
	public sealed class vnaonbaseaesettings : Meldanix.Data.DataObject // *** Start programmer edit section *** (vnaonbaseaesettings Class Modifier)
    // *** End programmer edit section *** (vnaonbaseaesettings Class Modifier)
	{
		/// <summary>
		/// Every instance returns the same static definition, so column and index metadata is
		/// shared across all rows of this table.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef; // *** Start programmer edit section *** (vnaonbaseaesettings GetTableDefinition) // *** End programmer edit section *** (vnaonbaseaesettings GetTableDefinition)
		}

		/// <summary> vnaaesettingsconst </summary>
		public long vnaaesettingsconst
		{
			// Reads the field directly. Only the setter goes through setFieldIfDifferent.
			get	{	return this._vnaaesettingsconst; }
			// Setting the value a field already holds is passed to setFieldIfDifferent like any
			// other write. The name string must equal the column name "vnaaesettingsconst".
			set	{	this.setFieldIfDifferent(ref _vnaaesettingsconst, value, "vnaaesettingsconst"); }
		}
		private long _vnaaesettingsconst; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst DataMember) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst DataMember)

		/// <summary> vnaaesettingname </summary>
		public string vnaaesettingname
		{
			get	{	return this._vnaaesettingname; }
			set	{	this.setFieldIfDifferent(ref _vnaaesettingname, value, "vnaaesettingname"); }
		}
		private string _vnaaesettingname = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingname DataMember) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingname DataMember)

		/// <summary> vnaaesettingvalue </summary>
		public string vnaaesettingvalue
		{
			get	{	return this._vnaaesettingvalue; }
			set	{	this.setFieldIfDifferent(ref _vnaaesettingvalue, value, "vnaaesettingvalue"); }
		}
		private string _vnaaesettingvalue = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue DataMember) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue DataMember)


		/// <summary>
		/// Comes from the type name, so it matches the "vnaonbaseaesettings" passed in initTableDef
		/// only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The value is cached after the first read. Two threads racing here both compute
				// the same string, so the race gives the same result.
				if (null == _tableName)
					_tableName = typeof(vnaonbaseaesettings).Name; // *** Start programmer edit section *** (vnaonbaseaesettings TableName Static Property) // *** End programmer edit section *** (vnaonbaseaesettings TableName Static Property)
				return _tableName;
			}
		}
		private static string _tableName; // *** Start programmer edit section *** (vnaonbaseaesettings.TableName DataMember) // *** End programmer edit section *** (vnaonbaseaesettings.TableName DataMember)

		/// <summary>
		/// Each MapColumn takes the backing field by ref, so the mapper reads and writes the
		/// private field itself. A value put here skips setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) // *** Start programmer edit section *** (vnaonbaseaesettings.InitializeColumns Modifier) // *** End programmer edit section *** (vnaonbaseaesettings.InitializeColumns Modifier)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) // *** Start programmer edit section *** (vnaonbaseaesettings.InitializeColumns) // *** End programmer edit section *** (vnaonbaseaesettings.InitializeColumns)
			{
				// This column has no primary or unique index, and SetMaxnumKey assigns nothing. A
				// row's value is whatever the caller set, and it is 0 when left unset.
				objectMapper.MapColumn(ref _vnaaesettingsconst, vnaonbaseaesettings.Columns.VNAAESETTINGSCONST);
				objectMapper.MapColumn(ref _vnaaesettingname, vnaonbaseaesettings.Columns.VNAAESETTINGNAME);
				objectMapper.MapColumn(ref _vnaaesettingvalue, vnaonbaseaesettings.Columns.VNAAESETTINGVALUE);
			});
		}

		public static class Columns // *** Start programmer edit section *** (vnaonbaseaesettings Columns Modifier) // *** End programmer edit section *** (vnaonbaseaesettings Columns Modifier)
		{
			// *** Start programmer edit section *** (vnaonbaseaesettings Columns class) // *** End programmer edit section *** (vnaonbaseaesettings Columns class)

			public static readonly global::Meldanix.Data.IntegerColumn VNAAESETTINGSCONST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vnaaesettingsconst", _tableDef); // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst static member) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst static member)

			/// <summary>
			/// The column name strings here, in ColumnNames and in initTableDef must stay
			/// identical. Nothing in the shown code checks that they agree.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn VNAAESETTINGNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("vnaaesettingname", _tableDef); // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingname static member) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingname static member)

			public static readonly global::Meldanix.Data.CharColumn VNAAESETTINGVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("vnaaesettingvalue", _tableDef); // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue static member) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue static member)

			/// <summary>
			/// The order is VNAAESETTINGSCONST, VNAAESETTINGNAME, VNAAESETTINGVALUE, the same order
			/// as the columns array in initTableDef.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { VNAAESETTINGSCONST, VNAAESETTINGNAME, VNAAESETTINGVALUE });
		} // *** Start programmer edit section *** (vnaonbaseaesettings Columns Class) // *** End programmer edit section *** (vnaonbaseaesettings Columns Class)

		public static class ColumnNames // *** Start programmer edit section *** (vnaonbaseaesettings ColumnNames Modifier) // *** End programmer edit section *** (vnaonbaseaesettings ColumnNames Modifier)
		{
			// *** Start programmer edit section *** (vnaonbaseaesettings ColumnNames class) // *** End programmer edit section *** (vnaonbaseaesettings ColumnNames class)

			public const string VNAAESETTINGSCONST = "vnaaesettingsconst"; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst static ColumnName) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingsconst static ColumnName)

			public const string VNAAESETTINGNAME = "vnaaesettingname"; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingname static ColumnName) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingname static ColumnName)

			public const string VNAAESETTINGVALUE = "vnaaesettingvalue"; // *** Start programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue static ColumnName) // *** End programmer edit section *** (vnaonbaseaesettings.vnaaesettingvalue static ColumnName)

		} // *** Start programmer edit section *** (vnaonbaseaesettings End of ColumnsNames class) // *** End programmer edit section *** (vnaonbaseaesettings End of ColumnsNames class)
		// *** Start programmer edit section *** (vnaonbaseaesettings file-scope) // *** End programmer edit section *** (vnaonbaseaesettings file-scope)

        public override void SetMaxnumKey(string dataSourceName)
        { // *** Start programmer edit section *** (vnaonbaseaesettings.SetMaxnumKey Modifier) // *** End programmer edit section *** (vnaonbaseaesettings.SetMaxnumKey Modifier)
            // *** Start programmer edit section *** (vnaonbaseaesettings.SetMaxnumKey)


            // *** End programmer edit section *** (vnaonbaseaesettings.SetMaxnumKey)
        }

        /// <summary>
        /// Returning false leaves this table on the standard key path. Combined with the empty
        /// SetMaxnumKey, no key is generated for these rows.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { // *** Start programmer edit section *** (vnaonbaseaesettings.UseNonStandardKeyGeneration Modifier) // *** End programmer edit section *** (vnaonbaseaesettings.UseNonStandardKeyGeneration Modifier)
            get { // *** Start programmer edit section *** (vnaonbaseaesettings.UseNonStandardKeyGeneration)
                return false; // *** End programmer edit section *** (vnaonbaseaesettings.UseNonStandardKeyGeneration)
            }
        }

        /// <summary> @VNAAESETTINGSCONST int not null </summary>		/// <summary> @VNAAESETTINGNAME char(50) not null </summary>		/// <summary> @VNAAESETTINGVALUE char(255) not null </summary>		/// <summary> Index vnaonbaseaesettings1 (vnaaesettingsconst)</summary>

        // *** Start programmer edit section *** (vnaonbaseaesettings file-scope) // *** End programmer edit section *** (vnaonbaseaesettings file-scope)

        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef(); // *** Start programmer edit section *** (vnaonbaseaesettings file-scope table def) // *** End programmer edit section *** (vnaonbaseaesettings file-scope table def)
        /// <summary>
        /// This runs once, from the static initializer of _tableDef. The nested Columns class
        /// passes _tableDef to each Create call, so any use of a column constant first forces this
        /// definition to exist.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        { // *** Start programmer edit section *** (vnaonbaseaesettings.initTableDef) // *** End programmer edit section *** (vnaonbaseaesettings.initTableDef)

            // Each Property string has to match a private field name exactly, such as
            // "_vnaaesettingname". Renaming a field without updating its string separates the two,
            // and the compiler will not catch it.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("vnaaesettingsconst", DataType.Integer) { Property = "_vnaaesettingsconst", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnaaesettingname", DataType.Char, 50L) { Property = "_vnaaesettingname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnaaesettingvalue", DataType.Char, 255L) { Property = "_vnaaesettingvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Indexes point at columns by array position. Reordering the columns array silently
			// moves an index onto a different column. This index is not marked unique, so
			// duplicate vnaaesettingsconst values are allowed.
			IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("vnaonbaseaesettings1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary),
			};
			// The lengths above, 50 and 255, are limits on the stored char columns. The C# string
			// properties do not enforce them.
			return new Meldanix.Data.TableDefinition("vnaonbaseaesettings", columns, indices, DbSpace.Primary, typeof(vnaonbaseaesettings), "dranerel");
			// *** Start programmer edit section *** (vnaonbaseaesettings.initTableDef) // *** End programmer edit section *** (vnaonbaseaesettings.initTableDef)
		}

		// *** Start programmer edit section *** (vnaonbaseaesettings file scope members) // *** End programmer edit section *** (vnaonbaseaesettings file scope members)
	}
}
