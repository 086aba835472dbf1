using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///   <para>
	/// This is the current version of the chartxitemdata class. It is not recommended to use the
	/// versioned classes tied to a product version. <see cref="T:FenteLor.chartxitemdata" /> is the most recent version.
	/// </para>
	/// </summary>
	/// <remarks>
	///   <para>
	/// This class is an in-memory representation of a row in the chartxitemdata table and
	/// <see cref="T:Meldanix.Data.DatabaseConnection" /> can be used with the <see cref="M:Meldanix.Data.Selectable`2.Find" />, <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(System.Collections.Generic.IEnumerable{``0})" />, and <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(Meldanix.Data.ISqlStatement,System.Boolean)" /> functions. The <see cref="T:FenteLor.chartxitemdata.Columns" />
	/// class can also be used with <see cref="M:Meldanix.Data.DatabaseConnection.Find``2(``1,Meldanix.Data.DatabaseColumn[])" /> for advanced queries and <see cref="T:Meldanix.Data.DataObject" /> is used with the
	/// <see cref="M:Meldanix.Data.DataObject.Save(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Insert(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Update(Meldanix.Data.DatabaseConnection)" />, and <see cref="M:Meldanix.Data.SaveContext.Add(Meldanix.Data.DataObject)" /> functions.
	/// </para>
	///   <para>
	/// The <see cref="T:Meldanix.Data.DataObject" /> version of a table has the definition snapshot of the table in the Unity Client or WPF Client.  The properties in
	/// this chartxitemdata class start at the beginning of Unity Client development. Unless you are
	/// using the oldest built version of Unity Client, fields may be available for this
	/// chartxitemdata that are not available in this version of the chartxitemdata class for the
	/// oldest Unity Client or WPF Solution.
	/// The <see cref="T:FenteLor.chartxitemdata" /> class is the most recent version of the <see cref="T:Meldanix.Data.DataObject" />-based chartxitemdata class.
	/// </para>
	/// </remarks>
	[Serializable]
	public sealed class chartxitemdata : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Each row object reports the same shared table definition, built once when the type is
		/// initialized, so every instance describes identical columns, keys and indexes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }


		#region numbers

		private long _chtnum;

		private long _itemnum;

		private long _analysisstatus;

		private long _currentpage;

		private long _itemtypenum;

		private long _seqnum;

		private long _relateditemnum;

		private long _relatedpagenum;

		private long _codingstatus;


		#endregion

		public long chtnum
		{
			get { return _chtnum; }
			// Assignment goes through setFieldIfDifferent, so writing the value the field already
			// holds does not count as a change for this column.
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

		public long analysisstatus
		{
			get { return _analysisstatus; }
			set { setFieldIfDifferent(ref _analysisstatus, value, "analysisstatus"); }
		}

		public long currentpage
		{
			get { return _currentpage; }
			set { setFieldIfDifferent(ref _currentpage, value, "currentpage"); }
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		#region strings
		/// <summary>
		/// A new row starts with the common default string rather than null, so an unset document
		/// id has the same value as other default strings in the data layer.
		/// </summary>
		private string _hl7externaldocid = Common.Default.ONBASE_DEFAULT_STRING;

		public string hl7externaldocid
		{
			get { return _hl7externaldocid; }
			set { setFieldIfDifferent(ref _hl7externaldocid, value, "hl7externaldocid"); }
		}

		#endregion

		#region numbers

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		public long relateditemnum
		{
			get { return _relateditemnum; }
			set { setFieldIfDifferent(ref _relateditemnum, value, "relateditemnum"); }
		}

		public long relatedpagenum
		{
			get { return _relatedpagenum; }
			set { setFieldIfDifferent(ref _relatedpagenum, value, "relatedpagenum"); }
		}

		public long codingstatus
		{
			get { return _codingstatus; }
			set { setFieldIfDifferent(ref _codingstatus, value, "codingstatus"); }
		}


		#endregion

		#region dates

		#endregion

		#region special
		#endregion

		/// <summary>
		/// Static fields are not part of the serialized object graph in any case; the table
		/// definition is rebuilt by the static initializer in each process rather than carried with
		/// a row.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Filled on first read and never reset; two threads may both assign it, but both write the
		/// same type name, so the race is harmless.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// The object name of this table's associated <see cref="T:Meldanix.Data.DataObject" />.  This is not necessarily the same as the database table name but typically are.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(chartxitemdata).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Each mapped field is paired with its column from Columns; a field added to the class but
		/// not mapped here is not read or written by the data layer.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				objectMapper =>
				{
					// The mapping order matches the column order in initTableDef and in
					// Columns.All; keep the three lists aligned when a column is added or removed.
					objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
					objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
					objectMapper.MapColumn(ref _analysisstatus, Columns.ANALYSISSTATUS);
					objectMapper.MapColumn(ref _currentpage, Columns.CURRENTPAGE);
					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref _hl7externaldocid, Columns.HL7EXTERNALDOCID);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _relateditemnum, Columns.RELATEDITEMNUM);
					objectMapper.MapColumn(ref _relatedpagenum, Columns.RELATEDPAGENUM);
					objectMapper.MapColumn(ref _codingstatus, Columns.CODINGSTATUS);

				});
		}

		/// <summary>
		/// Left empty because this table's keys are given by the caller: no column has a MaxNumKey,
		/// and chtnum and itemnum are plain non-identity key columns.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

		/// <summary>
		/// False keeps this table on the data layer's standard key handling.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region DatabaseColumns
		/// <summary>
		/// Provides a series of <see cref="T:Meldanix.Data.DatabaseColumn" /> fields that can be used for referencing the table structure.
		/// This is useful when using specialized queries with <see cref="T:Meldanix.Data.DatabaseConnection" /> or with <see cref="T:Meldanix.Data.AdvancedFind" />.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These columns are built from _tableDef, which is assigned before this nested class
			/// is first used, so the definition they refer to is already complete.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn ANALYSISSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("analysisstatus", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn CURRENTPAGE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("currentpage", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

			public static readonly Meldanix.Data.CharColumn HL7EXTERNALDOCID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("hl7externaldocid", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn RELATEDITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("relateditemnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn RELATEDPAGENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("relatedpagenum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn CODINGSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("codingstatus", _tableDef);

			/// <summary>
			/// Get all available DataBaseColumn
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(CHTNUM, ITEMNUM, ANALYSISSTATUS, CURRENTPAGE, ITEMTYPENUM, HL7EXTERNALDOCID, SEQNUM, RELATEDITEMNUM, RELATEDPAGENUM, CODINGSTATUS);
		}

		/// <summary>
		/// Plain constants for use where a compile-time string is needed; each must stay equal to
		/// the name passed to the matching column in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string ITEMNUM = "itemnum";

			public const string ANALYSISSTATUS = "analysisstatus";

			public const string CURRENTPAGE = "currentpage";

			public const string ITEMTYPENUM = "itemtypenum";

			public const string HL7EXTERNALDOCID = "hl7externaldocid";

			public const string SEQNUM = "seqnum";

			public const string RELATEDITEMNUM = "relateditemnum";

			public const string RELATEDPAGENUM = "relatedpagenum";

			public const string CODINGSTATUS = "codingstatus";
		}
		#endregion DatabaseColumns

		#region TableDefinition
		internal static Meldanix.Data.TableDefinition initTableDef()
		{

		    // chtnum and itemnum together form the primary key. A length is given only for the
		    // character column: hl7externaldocid holds at most 63 characters.
		    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
		    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Num) { Property="_chtnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Num) { Property="_itemnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("analysisstatus", Meldanix.Data.DataType.Num) { Property="_analysisstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("currentpage", Meldanix.Data.DataType.Num) { Property="_currentpage", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Num) { Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("hl7externaldocid", Meldanix.Data.DataType.Char, 63) { Property="_hl7externaldocid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Num) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("relateditemnum", Meldanix.Data.DataType.Num) { Property="_relateditemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("relatedpagenum", Meldanix.Data.DataType.Num) { Property="_relatedpagenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("codingstatus", Meldanix.Data.DataType.Num) { Property="_codingstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };
		    // Index columns are taken from the array by position: columns[0] is chtnum, [1]
		    // itemnum, [2] analysisstatus, [4] itemtypenum, [7] relateditemnum, [9] codingstatus.
		    // Reordering the array changes these indexes without any compile error.
		    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
		        new Meldanix.Data.IndexDefinition("chartxitemdata1", new Meldanix.Data.ColumnDefinition[] { columns[2], columns[0]}, Meldanix.Data.DbSpace.GENERAL),
		        new Meldanix.Data.IndexDefinition("chartxitemdata3", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[4]}, Meldanix.Data.DbSpace.GENERAL),
		        new Meldanix.Data.IndexDefinition("chartxitemdata5", new Meldanix.Data.ColumnDefinition[] { columns[7]}, Meldanix.Data.DbSpace.GENERAL),
		        new Meldanix.Data.IndexDefinition("chartxitemdata7", new Meldanix.Data.ColumnDefinition[] { columns[9], columns[0]}, Meldanix.Data.DbSpace.GENERAL),
		        new Meldanix.Data.IndexDefinition("chartxitemdata8", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[1]}, Meldanix.Data.DbSpace.GENERAL),
		        new Meldanix.Data.IndexDefinition("chartxitemdata9", new Meldanix.Data.ColumnDefinition[] { columns[1]}, Meldanix.Data.DbSpace.GENERAL){IsUnique = true}
		    };
		    // All of this table's indexes are placed in the same GENERAL space as the table.
		    return new Meldanix.Data.TableDefinition("chartxitemdata", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(chartxitemdata), "dranerel");
		}
		#endregion 
	}
}
