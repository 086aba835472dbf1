/*
 * Maps one row of the windowtitle table to a DataObject holding a numeric key and a text of up to
 * 60 characters. initTableDef builds the static table definition once, and it is shared through
 * GetTableDefinition and the Columns handles. InitializeColumns binds the two backing fields by
 * ref. SetMaxnumKey generates a key only when titlenum is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// WindowTitle Import Export Table Entity
	/// </summary>
	[Serializable]
	public sealed class windowtitle : DataObject
	{
		/// <summary>
		/// Returns the TableDefinition object that describes the database table into which this class is mapped.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, not a per-instance copy.
			return _tableDef;
		}
		#region Data Fields
		long _titlenum;
		public long titlenum
		{
			get
			{
				return _titlenum;
			}
			set
			{
				setFieldIfDifferent(ref _titlenum, value, "titlenum");
			}
		}
		/// <summary>
		/// Starts from Common.Default.ONBASE_DEFAULT_STRING instead of null, so a fresh object
		/// holds that default until the title is set.
		/// </summary>
		string _titletext = Common.Default.ONBASE_DEFAULT_STRING;
		public string titletext
		{
			get
			{
				return _titletext;
			}
			set
			{
				setFieldIfDifferent(ref _titletext, value, "titletext");
			}
		}
		#endregion

		/// <summary>
		/// Ready before Columns can use it, because accessing the nested Columns class runs this
		/// type's static initializer first.
		/// </summary>
		[NonSerialized]
		internal static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn TITLENUM = DatabaseColumn.Create<IntegerColumn>("titlenum", _tableDef);
			public static readonly CharColumn TITLETEXT = DatabaseColumn.Create<CharColumn>("titletext", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TITLENUM, TITLETEXT });
		}

		public static class ColumnNames
		{
			public const string TITLENUM = "titlenum";
			public const string TITLETEXT = "titletext";
		}

		static string _tableName = default(string);

		public static string TableName
		{
			get
			{
				// Yields "windowtitle", the class name. It matches the table name literal in
				// initTableDef only while the two are kept the same.
				if ((_tableName) == null)
					_tableName = typeof(windowtitle).Name;

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Fields are passed by ref, so mapping bypasses the property setters.
				objectMapper.MapColumn(ref _titlenum, Columns.TITLENUM);
				objectMapper.MapColumn(ref _titletext, Columns.TITLETEXT);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Nonzero keys, such as one already loaded on a row, are left untouched and no
			// generator call is made.
			if (titlenum == 0)
			{
				titlenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WindowTitle);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition titlenumColumn = new ColumnDefinition("titlenum", DataType.INTEGER);
			titlenumColumn.Property = "_titlenum";
			titlenumColumn.IsPrimary = true;
			titlenumColumn.IsIdentity = false;
			// titlenum is the primary key and the only column with a nonzero MaxNumKey.
			titlenumColumn.MaxNumKey = 99;
			ColumnDefinition titletextColumn = new ColumnDefinition("titletext", DataType.CHAR, 60L);
			titletextColumn.Property = "_titletext";
			titletextColumn.IsPrimary = false;
			titletextColumn.IsIdentity = false;
			titletextColumn.MaxNumKey = 0;
			ColumnDefinition[] columnDefArray = new ColumnDefinition[] {
				titlenumColumn,
				titletextColumn};
			// The index array is empty, so this table declares no index; titlenum is marked only
			// through IsPrimary.
			return new TableDefinition("windowtitle", columnDefArray, new IndexDefinition[] {
			}, DbSpace.None, typeof(windowtitle), "dranerel");
		}
	} // windowtitle
}
