using System;
using System.ComponentModel;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
	// *** Start programmer edit section *** (vnapendingchange Class Annotations)

	// *** End programmer edit section *** (vnapendingchange Class Annotations)

	[Serializable()]
	public sealed class vnapendingchange : Meldanix.Data.DataObject // *** Start programmer edit section *** (vnapendingchange Class Modifier)
    // *** End programmer edit section *** (vnapendingchange Class Modifier)
	{
		/// <summary>
		/// All instances share one static definition.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef; // *** Start programmer edit section *** (vnapendingchange GetTableDefinition) // *** End programmer edit section *** (vnapendingchange GetTableDefinition)
		}

		/// <summary> vnapendingchgnum </summary>
		public long vnapendingchgnum
		{
			get	{	return this._vnapendingchgnum; }
			// The name string must equal the column name "vnapendingchgnum".
			set	{	this.setFieldIfDifferent(ref _vnapendingchgnum, value, "vnapendingchgnum"); }
		}
		private long _vnapendingchgnum; // *** Start programmer edit section *** (vnapendingchange.vnapendingchgnum DataMember) // *** End programmer edit section *** (vnapendingchange.vnapendingchgnum DataMember)

		/// <summary> vnaaccessnum </summary>
		public long vnaaccessnum
		{
			get	{	return this._vnaaccessnum; }
			set	{	this.setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum"); }
		}
		private long _vnaaccessnum; // *** Start programmer edit section *** (vnapendingchange.vnaaccessnum DataMember) // *** End programmer edit section *** (vnapendingchange.vnaaccessnum DataMember)

		/// <summary> vnastudynum </summary>
		public long vnastudynum
		{
			get	{	return this._vnastudynum; }
			set	{	this.setFieldIfDifferent(ref _vnastudynum, value, "vnastudynum"); }
		}
		private long _vnastudynum; // *** Start programmer edit section *** (vnapendingchange.vnastudynum DataMember) // *** End programmer edit section *** (vnapendingchange.vnastudynum DataMember)

		/// <summary> vnarevnum </summary>
		public long vnarevnum
		{
			get	{	return this._vnarevnum; }
			set	{	this.setFieldIfDifferent(ref _vnarevnum, value, "vnarevnum"); }
		}
		private long _vnarevnum; // *** Start programmer edit section *** (vnapendingchange.vnarevnum DataMember) // *** End programmer edit section *** (vnapendingchange.vnarevnum DataMember)

		/// <summary> createdate </summary>
		public DateTime createdate
		{
			get	{	return this._createdate; }
			set	{	this.setFieldIfDifferent(ref _createdate, value, "createdate"); }
		}
		/// <summary>
		/// The date starts at the library default instead of DateTime's own default. createdate is
		/// declared not null.
		/// </summary>
		private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME; // *** Start programmer edit section *** (vnapendingchange.createdate DataMember) // *** End programmer edit section *** (vnapendingchange.createdate DataMember)

		/// <summary> studyinstanceuid </summary>
		public string studyinstanceuid
		{
			get	{	return this._studyinstanceuid; }
			set	{	this.setFieldIfDifferent(ref _studyinstanceuid, value, "studyinstanceuid"); }
		}
		private string _studyinstanceuid = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnapendingchange.studyinstanceuid DataMember) // *** End programmer edit section *** (vnapendingchange.studyinstanceuid DataMember)

		/// <summary> studyhash </summary>
		public string studyhash
		{
			get	{	return this._studyhash; }
			set	{	this.setFieldIfDifferent(ref _studyhash, value, "studyhash"); }
		}
		private string _studyhash = Common.Default.ONBASE_DEFAULT_STRING; // *** Start programmer edit section *** (vnapendingchange.studyhash DataMember) // *** End programmer edit section *** (vnapendingchange.studyhash DataMember)


		/// <summary>
		/// This only matches the "vnapendingchange" passed in initTableDef while the class keeps
		/// that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is cached after the first read. A race between threads writes the same
				// string.
				if (null == _tableName)
					_tableName = typeof(vnapendingchange).Name; // *** Start programmer edit section *** (vnapendingchange TableName Static Property) // *** End programmer edit section *** (vnapendingchange TableName Static Property)
				return _tableName;
			}
		}
		private static string _tableName; // *** Start programmer edit section *** (vnapendingchange.TableName DataMember) // *** End programmer edit section *** (vnapendingchange.TableName DataMember)

		/// <summary>
		/// Fields are mapped by ref, so row loads bypass setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) // *** Start programmer edit section *** (vnapendingchange.InitializeColumns Modifier) // *** End programmer edit section *** (vnapendingchange.InitializeColumns Modifier)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) // *** Start programmer edit section *** (vnapendingchange.InitializeColumns) // *** End programmer edit section *** (vnapendingchange.InitializeColumns)
			{
				objectMapper.MapColumn(ref _vnapendingchgnum, vnapendingchange.Columns.VNAPENDINGCHGNUM);
				objectMapper.MapColumn(ref _vnaaccessnum, vnapendingchange.Columns.VNAACCESSNUM);
				// vnastudynum carries a unique index, vnapendingchange2. Two rows with the same
				// study number cannot both be stored.
				objectMapper.MapColumn(ref _vnastudynum, vnapendingchange.Columns.VNASTUDYNUM);
				objectMapper.MapColumn(ref _vnarevnum, vnapendingchange.Columns.VNAREVNUM);
				objectMapper.MapColumn(ref _createdate, vnapendingchange.Columns.CREATEDATE);
				// studyinstanceuid and studyhash are the nullable columns in the schema summary.
				// Their fields still start with the default string rather than null.
				objectMapper.MapColumn(ref _studyinstanceuid, vnapendingchange.Columns.STUDYINSTANCEUID);
				objectMapper.MapColumn(ref _studyhash, vnapendingchange.Columns.STUDYHASH);
			});
		}

		public static class Columns // *** Start programmer edit section *** (vnapendingchange Columns Modifier) // *** End programmer edit section *** (vnapendingchange Columns Modifier)
		{
			// *** Start programmer edit section *** (vnapendingchange Columns class) // *** End programmer edit section *** (vnapendingchange Columns class)
			
			public static readonly global::Meldanix.Data.IntegerColumn VNAPENDINGCHGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vnapendingchgnum", _tableDef); // *** Start programmer edit section *** (vnapendingchange.vnapendingchgnum static member) // *** End programmer edit section *** (vnapendingchange.vnapendingchgnum static member)
			
			public static readonly global::Meldanix.Data.IntegerColumn VNAACCESSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vnaaccessnum", _tableDef); // *** Start programmer edit section *** (vnapendingchange.vnaaccessnum static member) // *** End programmer edit section *** (vnapendingchange.vnaaccessnum static member)
			
			public static readonly global::Meldanix.Data.IntegerColumn VNASTUDYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vnastudynum", _tableDef); // *** Start programmer edit section *** (vnapendingchange.vnastudynum static member) // *** End programmer edit section *** (vnapendingchange.vnastudynum static member)
			
			public static readonly global::Meldanix.Data.IntegerColumn VNAREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("vnarevnum", _tableDef); // *** Start programmer edit section *** (vnapendingchange.vnarevnum static member) // *** End programmer edit section *** (vnapendingchange.vnarevnum static member)
			
			public static readonly global::Meldanix.Data.DateTimeColumn CREATEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("createdate", _tableDef); // *** Start programmer edit section *** (vnapendingchange.createdate static member) // *** End programmer edit section *** (vnapendingchange.createdate static member)
			
			/// <summary>
			/// The column name strings in Columns, ColumnNames and initTableDef must stay
			/// identical.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn STUDYINSTANCEUID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("studyinstanceuid", _tableDef); // *** Start programmer edit section *** (vnapendingchange.studyinstanceuid static member) // *** End programmer edit section *** (vnapendingchange.studyinstanceuid static member)
			
			public static readonly global::Meldanix.Data.CharColumn STUDYHASH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("studyhash", _tableDef); // *** Start programmer edit section *** (vnapendingchange.studyhash static member) // *** End programmer edit section *** (vnapendingchange.studyhash static member)

			/// <summary>
			/// The order matches the columns array in initTableDef.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { VNAPENDINGCHGNUM, VNAACCESSNUM, VNASTUDYNUM, VNAREVNUM, CREATEDATE, STUDYINSTANCEUID, STUDYHASH });
		} // *** Start programmer edit section *** (vnapendingchange Columns Class) // *** End programmer edit section *** (vnapendingchange Columns Class)

		public static class ColumnNames // *** Start programmer edit section *** (vnapendingchange ColumnNames Modifier) // *** End programmer edit section *** (vnapendingchange ColumnNames Modifier)
		{
			// *** Start programmer edit section *** (vnapendingchange ColumnNames class) // *** End programmer edit section *** (vnapendingchange ColumnNames class)
			
			public const string VNAPENDINGCHGNUM = "vnapendingchgnum"; // *** Start programmer edit section *** (vnapendingchange.vnapendingchgnum static ColumnName) // *** End programmer edit section *** (vnapendingchange.vnapendingchgnum static ColumnName)
			
			public const string VNAACCESSNUM = "vnaaccessnum"; // *** Start programmer edit section *** (vnapendingchange.vnaaccessnum static ColumnName) // *** End programmer edit section *** (vnapendingchange.vnaaccessnum static ColumnName)
			
			public const string VNASTUDYNUM = "vnastudynum"; // *** Start programmer edit section *** (vnapendingchange.vnastudynum static ColumnName) // *** End programmer edit section *** (vnapendingchange.vnastudynum static ColumnName)
			
			public const string VNAREVNUM = "vnarevnum"; // *** Start programmer edit section *** (vnapendingchange.vnarevnum static ColumnName) // *** End programmer edit section *** (vnapendingchange.vnarevnum static ColumnName)
			
			public const string CREATEDATE = "createdate"; // *** Start programmer edit section *** (vnapendingchange.createdate static ColumnName) // *** End programmer edit section *** (vnapendingchange.createdate static ColumnName)
			
			public const string STUDYINSTANCEUID = "studyinstanceuid"; // *** Start programmer edit section *** (vnapendingchange.studyinstanceuid static ColumnName) // *** End programmer edit section *** (vnapendingchange.studyinstanceuid static ColumnName)
			
			public const string STUDYHASH = "studyhash"; // *** Start programmer edit section *** (vnapendingchange.studyhash static ColumnName) // *** End programmer edit section *** (vnapendingchange.studyhash static ColumnName)
			
		} // *** Start programmer edit section *** (vnapendingchange End of ColumnsNames class) // *** End programmer edit section *** (vnapendingchange End of ColumnsNames class)
		// *** Start programmer edit section *** (vnapendingchange file-scope) // *** End programmer edit section *** (vnapendingchange file-scope)

        public override void SetMaxnumKey(string dataSourceName)
        { // *** Start programmer edit section *** (vnapendingchange.SetMaxnumKey Modifier) // *** End programmer edit section *** (vnapendingchange.SetMaxnumKey Modifier)
            // *** Start programmer edit section *** (vnapendingchange.SetMaxnumKey)
			if (this.vnapendingchgnum == 0)
			{
				// A key is generated only when vnapendingchgnum is 0, so an existing key survives
				// a repeat call. 0 is therefore never a usable key.
				// The value is assigned through the property, so it is tracked like any caller
				// write.
				this.vnapendingchgnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchivePendingChangeNum);
			}
            // *** End programmer edit section *** (vnapendingchange.SetMaxnumKey)
        }

        /// <summary>
        /// Returning false keeps the standard path, and SetMaxnumKey supplies the key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { // *** Start programmer edit section *** (vnapendingchange.UseNonStandardKeyGeneration Modifier) // *** End programmer edit section *** (vnapendingchange.UseNonStandardKeyGeneration Modifier)
            get { // *** Start programmer edit section *** (vnapendingchange.UseNonStandardKeyGeneration)
                return false; // *** End programmer edit section *** (vnapendingchange.UseNonStandardKeyGeneration)
            }
        }

        /// <summary> @VNAPENDINGCHGNUM int not null </summary>		/// <summary> @VNAACCESSNUM int not null </summary>		/// <summary> @VNASTUDYNUM int not null </summary>		/// <summary> @VNAREVNUM int not null </summary>		/// <summary> @CREATEDATE datetime not null </summary>		/// <summary> @STUDYINSTANCEUID char(80) </summary>		/// <summary> @STUDYHASH char(250) </summary>		/// <summary> Primary Key Index vnapendingchange1 (vnapendingchgnum) </summary>		/// <summary> Unique Index vnapendingchange1 (vnapendingchgnum) </summary>		/// <summary> Index on vnapendingchange (vnastudynum) </summary>		/// <summary> Unique Index vnapendingchange2 (vnastudynum) </summary>

        // *** Start programmer edit section *** (vnapendingchange file-scope) // *** End programmer edit section *** (vnapendingchange file-scope)

        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef(); // *** Start programmer edit section *** (vnapendingchange file-scope table def) // *** End programmer edit section *** (vnapendingchange file-scope table def)
        /// <summary>
        /// This runs once, through the static initializer of _tableDef. Using any Columns field
        /// forces it to run first.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        { // *** Start programmer edit section *** (vnapendingchange.initTableDef) // *** End programmer edit section *** (vnapendingchange.initTableDef)

            // The Property strings must match the private field names. MaxNumKey is nonzero only
            // on the primary column.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("vnapendingchgnum", DataType.Integer) { Property = "_vnapendingchgnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1256 },
                new ColumnDefinition("vnaaccessnum", DataType.Integer) { Property = "_vnaaccessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnastudynum", DataType.Integer) { Property = "_vnastudynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("vnarevnum", DataType.Integer) { Property = "_vnarevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("createdate", DataType.DateTime) { Property = "_createdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("studyinstanceuid", DataType.Char, 80L) { Property = "_studyinstanceuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("studyhash", DataType.Char, 250L) { Property = "_studyhash", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Both indexes are unique. The second one points at columns[2], which is vnastudynum,
			// by position. Inserting or reordering columns would move that uniqueness rule onto a
			// different column.
			IndexDefinition[] indices = new IndexDefinition[] {
                new IndexDefinition("vnapendingchange1", new ColumnDefinition[]{ columns[0] }, DbSpace.Primary){ IsUnique = true, },
                new IndexDefinition("vnapendingchange2", new ColumnDefinition[]{ columns[2] }, DbSpace.Primary){ IsUnique = true, },
			};
			// The lengths 80 and 250 are limits on the stored columns. The string properties do
			// not enforce them.
			return new Meldanix.Data.TableDefinition("vnapendingchange", columns, indices, DbSpace.Primary, typeof(vnapendingchange), "dranerel");
			// *** Start programmer edit section *** (vnapendingchange.initTableDef) // *** End programmer edit section *** (vnapendingchange.initTableDef)
		}

		// *** Start programmer edit section *** (vnapendingchange file scope members) // *** End programmer edit section *** (vnapendingchange file scope members)
	}
}
