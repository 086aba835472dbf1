using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///   <para>
	/// This is the current version of the chartxphysician class. It is not recommended to use the
	/// versioned classes tied to a product version. <see cref="T:FenteLor.chartxphysician" /> is the most recent version.
	/// </para>
	/// </summary>
	/// <remarks>
	///   <para>
	/// This class is an in-memory representation of a row in the chartxphysician table and
	/// <see cref="T:Meldanix.Data.DatabaseConnection" /> can be used with the <see cref="M:Meldanix.Data.Selectable`2.Find" />, <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(System.Collections.Generic.IEnumerable{``0})" />, and <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(Meldanix.Data.ISqlStatement,System.Boolean)" /> functions. The <see cref="T:FenteLor.chartxphysician.Columns" />
	/// class can also be used with <see cref="M:Meldanix.Data.DatabaseConnection.Find``2(``1,Meldanix.Data.DatabaseColumn[])" /> for advanced queries and <see cref="T:Meldanix.Data.DataObject" /> is used with the
	/// <see cref="M:Meldanix.Data.DataObject.Save(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Insert(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Update(Meldanix.Data.DatabaseConnection)" />, and <see cref="M:Meldanix.Data.SaveContext.Add(Meldanix.Data.DataObject)" /> functions.
	/// </para>
	///   <para>
	/// The <see cref="T:Meldanix.Data.DataObject" /> version of a table has the definition snapshot of the table in the Unity Client or WPF Client.  The properties in
	/// this chartxphysician class start at the beginning of Unity Client development. Unless you are
	/// using the oldest built version of Unity Client, fields may be available for this
	/// chartxphysician that are not available in this version of the chartxphysician class for the
	/// oldest Unity Client or WPF Solution.
	/// The <see cref="T:FenteLor.chartxphysician" /> class is the most recent version of the <see cref="T:Meldanix.Data.DataObject" />-based chartxphysician class.
	/// </para>
	/// </remarks>
	[Serializable]
	public sealed class chartxphysician : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shares one table definition built when the type is initialized.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }


		#region numbers

		private long _chtnum;

		private long _physnum;

		private long _physclass;

		private long _phystypecodenum;

		private long _flags;


		#endregion

		public long chtnum
		{
			get { return _chtnum; }
			// Writing the value the field already holds does not count as a change.
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		public long physnum
		{
			get { return _physnum; }
			set { setFieldIfDifferent(ref _physnum, value, "physnum"); }
		}

		public long physclass
		{
			get { return _physclass; }
			set { setFieldIfDifferent(ref _physclass, value, "physclass"); }
		}

		public long phystypecodenum
		{
			get { return _phystypecodenum; }
			set { setFieldIfDifferent(ref _phystypecodenum, value, "phystypecodenum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#region strings

		#endregion

		#region numbers
		#endregion

		#region dates

		#endregion

		#region special
		#endregion

		/// <summary>
		/// Not carried with a serialized row; each process rebuilds it from initTableDef.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Cached on first read; concurrent first reads all store the same type name.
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
					_tableName = typeof(chartxphysician).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Mapping order follows the column array in initTableDef; a field left out here is never
		/// loaded or saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				objectMapper =>
				{
					objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
					objectMapper.MapColumn(ref _physnum, Columns.PHYSNUM);
					objectMapper.MapColumn(ref _physclass, Columns.PHYSCLASS);
					objectMapper.MapColumn(ref _phystypecodenum, Columns.PHYSTYPECODENUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);

				});
		}

		/// <summary>
		/// Nothing to do: no column in this table is defined with a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}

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
			public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn PHYSNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("physnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn PHYSCLASS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("physclass", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn PHYSTYPECODENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("phystypecodenum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Get all available DataBaseColumn
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(CHTNUM, PHYSNUM, PHYSCLASS, PHYSTYPECODENUM, FLAGS);
		}

		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string PHYSNUM = "physnum";

			public const string PHYSCLASS = "physclass";

			public const string PHYSTYPECODENUM = "phystypecodenum";

			public const string FLAGS = "flags";
		}
		#endregion DatabaseColumns

		#region TableDefinition
		internal static Meldanix.Data.TableDefinition initTableDef()
		{

		    // No column here is marked primary or identity, so the definition gives no key;
		    // several rows may hold the same chtnum and physnum.
		    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
		    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Num) { Property="_chtnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("physnum", Meldanix.Data.DataType.Num) { Property="_physnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("physclass", Meldanix.Data.DataType.Num) { Property="_physclass", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("phystypecodenum", Meldanix.Data.DataType.Num) { Property="_phystypecodenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Num) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };
		    // The one index covers chtnum then physclass, picked by position as columns[0] and
		    // columns[2]; reordering the array changes which columns are indexed.
		    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
		        new Meldanix.Data.IndexDefinition("chartxphysician1", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[2]}, Meldanix.Data.DbSpace.GENERAL)
		    };
		    return new Meldanix.Data.TableDefinition("chartxphysician", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(chartxphysician), "dranerel");
		}
		#endregion 
	}
}
