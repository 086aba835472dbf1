using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	///   <para>
	/// This is the current version of the chartxitemdatadel class. It is not recommended to use the
	/// versioned classes tied to a product version. <see cref="T:FenteLor.chartxitemdatadel" /> is the most recent version.
	/// </para>
	/// </summary>
	/// <remarks>
	///   <para>
	/// This class is an in-memory representation of a row in the chartxitemdatadel table and
	/// <see cref="T:Meldanix.Data.DatabaseConnection" /> can be used with the <see cref="M:Meldanix.Data.Selectable`2.Find" />, <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(System.Collections.Generic.IEnumerable{``0})" />, and <see cref="M:Meldanix.Data.DatabaseConnection.FindAll``1(Meldanix.Data.ISqlStatement,System.Boolean)" /> functions. The <see cref="T:FenteLor.chartxitemdatadel.Columns" />
	/// class can also be used with <see cref="M:Meldanix.Data.DatabaseConnection.Find``2(``1,Meldanix.Data.DatabaseColumn[])" /> for advanced queries and <see cref="T:Meldanix.Data.DataObject" /> is used with the
	/// <see cref="M:Meldanix.Data.DataObject.Save(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Insert(Meldanix.Data.DatabaseConnection)" />, <see cref="M:Meldanix.Data.DataObject.Update(Meldanix.Data.DatabaseConnection)" />, and <see cref="M:Meldanix.Data.SaveContext.Add(Meldanix.Data.DataObject)" /> functions.
	/// </para>
	///   <para>
	/// The <see cref="T:Meldanix.Data.DataObject" /> version of a table has the definition snapshot of the table in the Unity Client or WPF Client.  The properties in
	/// this chartxitemdatadel class start at the beginning of Unity Client development. Unless you are
	/// using the oldest built version of Unity Client, fields may be available for this
	/// chartxitemdatadel that are not available in this version of the chartxitemdatadel class for the
	/// oldest Unity Client or WPF Solution.
	/// The <see cref="T:FenteLor.chartxitemdatadel" /> class is the most recent version of the <see cref="T:Meldanix.Data.DataObject" />-based chartxitemdatadel class.
	/// </para>
	/// </remarks>
	[Serializable]
	public sealed class chartxitemdatadel : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shares one table definition built when the type is initialized.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }


		#region numbers

		private long _chtnum;

		private long _delchtnum;

		private long _itemnum;


		#endregion

		public long chtnum
		{
			get { return _chtnum; }
			// Writing the value the field already holds does not count as a change.
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		public long delchtnum
		{
			get { return _delchtnum; }
			set { setFieldIfDifferent(ref _delchtnum, value, "delchtnum"); }
		}

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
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
					_tableName = typeof(chartxitemdatadel).Name;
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
					objectMapper.MapColumn(ref _delchtnum, Columns.DELCHTNUM);
					objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);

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

			public static readonly Meldanix.Data.IntegerColumn DELCHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("delchtnum", _tableDef);

			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

			/// <summary>
			/// Get all available DataBaseColumn
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(CHTNUM, DELCHTNUM, ITEMNUM);
		}

		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";

			public const string DELCHTNUM = "delchtnum";

			public const string ITEMNUM = "itemnum";
		}
		#endregion DatabaseColumns

		#region TableDefinition
		internal static Meldanix.Data.TableDefinition initTableDef()
		{

		    // None of these columns is marked primary, so the definition gives this table no key;
		    // the same chtnum and itemnum pair may appear in more than one row.
		    Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
		    new Meldanix.Data.ColumnDefinition("chtnum", Meldanix.Data.DataType.Num) { Property="_chtnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("delchtnum", Meldanix.Data.DataType.Num) { Property="_delchtnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
		    new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Num) { Property="_itemnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };
		    // The only index is on chtnum, taken from the array by position; moving columns[0]
		    // changes which column is indexed.
		    Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
		        new Meldanix.Data.IndexDefinition("chartxitemdatadel1", new Meldanix.Data.ColumnDefinition[] { columns[0]}, Meldanix.Data.DbSpace.GENERAL)
		    };
		    return new Meldanix.Data.TableDefinition("chartxitemdatadel", columns, indexes, Meldanix.Data.DbSpace.GENERAL, typeof(chartxitemdatadel), "dranerel");
		}
		#endregion 
	}
}
