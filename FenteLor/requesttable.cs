using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Class that represents the requesttable table.</summary>
	[Serializable]
	public sealed class requesttable : DataObject
	{
		#region Column Definitions

		/// <summary>
		/// Defines the columns of the requesttable table.
		/// </summary>
		#region Columns class

		public static class Columns
		{
			/// <summary>
			/// Gets the seqnum column.
			/// </summary>
			/// <value>The seqnum column.</value>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );

			/// <summary>
			/// Gets the jobnum column.
			/// </summary>
			/// <value>The jobnum column.</value>
			public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>( "jobnum", _tableDef );

			/// <summary>
			/// Gets the fromcolumn column.
			/// </summary>
			/// <value>The fromcolumn column.</value>
			public static readonly IntegerColumn FROMCOLUMN = DatabaseColumn.Create<IntegerColumn>( "fromcolumn", _tableDef );

			/// <summary>
			/// Gets the jobqueuenum column.
			/// </summary>
			/// <value>The jobqueuenum column.</value>
			public static readonly IntegerColumn JOBQUEUENUM = DatabaseColumn.Create<IntegerColumn>( "jobqueuenum", _tableDef );

			/// <summary>
			/// Gets the jobtempfilepath column.
			/// </summary>
			/// <value>The jobtempfilepath column.</value>
			public static readonly CharColumn JOBTEMPFILEPATH = DatabaseColumn.Create<CharColumn>( "jobtempfilepath", _tableDef );

			/// <summary>
			/// Gets the jobtype column.
			/// </summary>
			/// <value>The jobtype column.</value>
			public static readonly IntegerColumn JOBTYPE = DatabaseColumn.Create<IntegerColumn>( "jobtype", _tableDef );

			/// <summary>
			/// Gets the keycount column.
			/// </summary>
			/// <value>The keycount column.</value>
			public static readonly IntegerColumn KEYCOUNT = DatabaseColumn.Create<IntegerColumn>( "keycount", _tableDef );

			/// <summary>
			/// Gets the curdocnum column.
			/// </summary>
			/// <value>The curdocnum column.</value>
			public static readonly IntegerColumn CURDOCNUM = DatabaseColumn.Create<IntegerColumn>( "curdocnum", _tableDef );

			/// <summary>
			/// Gets the keynum1 column.
			/// </summary>
			/// <value>The keynum1 column.</value>
			public static readonly IntegerColumn KEYNUM1 = DatabaseColumn.Create<IntegerColumn>( "keynum1", _tableDef );

			/// <summary>
			/// Gets the keynum10 column.
			/// </summary>
			/// <value>The keynum10 column.</value>
			public static readonly IntegerColumn KEYNUM10 = DatabaseColumn.Create<IntegerColumn>( "keynum10", _tableDef );

			/// <summary>
			/// Gets the keynum11 column.
			/// </summary>
			/// <value>The keynum11 column.</value>
			public static readonly IntegerColumn KEYNUM11 = DatabaseColumn.Create<IntegerColumn>( "keynum11", _tableDef );

			/// <summary>
			/// Gets the keynum12 column.
			/// </summary>
			/// <value>The keynum12 column.</value>
			public static readonly IntegerColumn KEYNUM12 = DatabaseColumn.Create<IntegerColumn>( "keynum12", _tableDef );

			/// <summary>
			/// Gets the keynum13 column.
			/// </summary>
			/// <value>The keynum13 column.</value>
			public static readonly IntegerColumn KEYNUM13 = DatabaseColumn.Create<IntegerColumn>( "keynum13", _tableDef );

			/// <summary>
			/// Gets the keynum14 column.
			/// </summary>
			/// <value>The keynum14 column.</value>
			public static readonly IntegerColumn KEYNUM14 = DatabaseColumn.Create<IntegerColumn>( "keynum14", _tableDef );

			/// <summary>
			/// Gets the keynum15 column.
			/// </summary>
			/// <value>The keynum15 column.</value>
			public static readonly IntegerColumn KEYNUM15 = DatabaseColumn.Create<IntegerColumn>( "keynum15", _tableDef );

			/// <summary>
			/// Gets the keynum16 column.
			/// </summary>
			/// <value>The keynum16 column.</value>
			public static readonly IntegerColumn KEYNUM16 = DatabaseColumn.Create<IntegerColumn>( "keynum16", _tableDef );

			/// <summary>
			/// Gets the keynum17 column.
			/// </summary>
			/// <value>The keynum17 column.</value>
			public static readonly IntegerColumn KEYNUM17 = DatabaseColumn.Create<IntegerColumn>( "keynum17", _tableDef );

			/// <summary>
			/// Gets the keynum18 column.
			/// </summary>
			/// <value>The keynum18 column.</value>
			public static readonly IntegerColumn KEYNUM18 = DatabaseColumn.Create<IntegerColumn>( "keynum18", _tableDef );

			/// <summary>
			/// Gets the keynum19 column.
			/// </summary>
			/// <value>The keynum19 column.</value>
			public static readonly IntegerColumn KEYNUM19 = DatabaseColumn.Create<IntegerColumn>( "keynum19", _tableDef );

			/// <summary>
			/// Gets the keynum2 column.
			/// </summary>
			/// <value>The keynum2 column.</value>
			public static readonly IntegerColumn KEYNUM2 = DatabaseColumn.Create<IntegerColumn>( "keynum2", _tableDef );

			/// <summary>
			/// Gets the keynum20 column.
			/// </summary>
			/// <value>The keynum20 column.</value>
			public static readonly IntegerColumn KEYNUM20 = DatabaseColumn.Create<IntegerColumn>( "keynum20", _tableDef );

			/// <summary>
			/// Gets the keynum21 column.
			/// </summary>
			/// <value>The keynum21 column.</value>
			public static readonly IntegerColumn KEYNUM21 = DatabaseColumn.Create<IntegerColumn>( "keynum21", _tableDef );

			/// <summary>
			/// Gets the keynum22 column.
			/// </summary>
			/// <value>The keynum22 column.</value>
			public static readonly IntegerColumn KEYNUM22 = DatabaseColumn.Create<IntegerColumn>( "keynum22", _tableDef );

			/// <summary>
			/// Gets the keynum23 column.
			/// </summary>
			/// <value>The keynum23 column.</value>
			public static readonly IntegerColumn KEYNUM23 = DatabaseColumn.Create<IntegerColumn>( "keynum23", _tableDef );

			/// <summary>
			/// Gets the keynum24 column.
			/// </summary>
			/// <value>The keynum24 column.</value>
			public static readonly IntegerColumn KEYNUM24 = DatabaseColumn.Create<IntegerColumn>( "keynum24", _tableDef );

			/// <summary>
			/// Gets the keynum25 column.
			/// </summary>
			/// <value>The keynum25 column.</value>
			public static readonly IntegerColumn KEYNUM25 = DatabaseColumn.Create<IntegerColumn>( "keynum25", _tableDef );

			/// <summary>
			/// Gets the keynum26 column.
			/// </summary>
			/// <value>The keynum26 column.</value>
			public static readonly IntegerColumn KEYNUM26 = DatabaseColumn.Create<IntegerColumn>( "keynum26", _tableDef );

			/// <summary>
			/// Gets the keynum27 column.
			/// </summary>
			/// <value>The keynum27 column.</value>
			public static readonly IntegerColumn KEYNUM27 = DatabaseColumn.Create<IntegerColumn>( "keynum27", _tableDef );

			/// <summary>
			/// Gets the keynum28 column.
			/// </summary>
			/// <value>The keynum28 column.</value>
			public static readonly IntegerColumn KEYNUM28 = DatabaseColumn.Create<IntegerColumn>( "keynum28", _tableDef );

			/// <summary>
			/// Gets the keynum29 column.
			/// </summary>
			/// <value>The keynum29 column.</value>
			public static readonly IntegerColumn KEYNUM29 = DatabaseColumn.Create<IntegerColumn>( "keynum29", _tableDef );

			/// <summary>
			/// Gets the keynum3 column.
			/// </summary>
			/// <value>The keynum3 column.</value>
			public static readonly IntegerColumn KEYNUM3 = DatabaseColumn.Create<IntegerColumn>( "keynum3", _tableDef );

			/// <summary>
			/// Gets the keynum30 column.
			/// </summary>
			/// <value>The keynum30 column.</value>
			public static readonly IntegerColumn KEYNUM30 = DatabaseColumn.Create<IntegerColumn>( "keynum30", _tableDef );

			/// <summary>
			/// Gets the keynum4 column.
			/// </summary>
			/// <value>The keynum4 column.</value>
			public static readonly IntegerColumn KEYNUM4 = DatabaseColumn.Create<IntegerColumn>( "keynum4", _tableDef );

			/// <summary>
			/// Gets the keynum5 column.
			/// </summary>
			/// <value>The keynum5 column.</value>
			public static readonly IntegerColumn KEYNUM5 = DatabaseColumn.Create<IntegerColumn>( "keynum5", _tableDef );

			/// <summary>
			/// Gets the keynum6 column.
			/// </summary>
			/// <value>The keynum6 column.</value>
			public static readonly IntegerColumn KEYNUM6 = DatabaseColumn.Create<IntegerColumn>( "keynum6", _tableDef );

			/// <summary>
			/// Gets the keynum7 column.
			/// </summary>
			/// <value>The keynum7 column.</value>
			public static readonly IntegerColumn KEYNUM7 = DatabaseColumn.Create<IntegerColumn>( "keynum7", _tableDef );

			/// <summary>
			/// Gets the keynum8 column.
			/// </summary>
			/// <value>The keynum8 column.</value>
			public static readonly IntegerColumn KEYNUM8 = DatabaseColumn.Create<IntegerColumn>( "keynum8", _tableDef );

			/// <summary>
			/// Gets the keynum9 column.
			/// </summary>
			/// <value>The keynum9 column.</value>
			public static readonly IntegerColumn KEYNUM9 = DatabaseColumn.Create<IntegerColumn>( "keynum9", _tableDef );

			/// <summary>
			/// Gets the procstat column.
			/// </summary>
			/// <value>The procstat column.</value>
			public static readonly IntegerColumn PROCSTAT = DatabaseColumn.Create<IntegerColumn>( "procstat", _tableDef );

			/// <summary>
			/// Gets the searchstr column.
			/// </summary>
			/// <value>The searchstr column.</value>
			public static readonly CharColumn SEARCHSTR = DatabaseColumn.Create<CharColumn>( "searchstr", _tableDef );

			/// <summary>
			/// Gets the setparam column.
			/// </summary>
			/// <value>The setparam column.</value>
			public static readonly IntegerColumn SETPARAM = DatabaseColumn.Create<IntegerColumn>( "setparam", _tableDef );

			/// <summary>
			/// Gets the timerver column.
			/// </summary>
			/// <value>The timerver column.</value>
			public static readonly IntegerColumn TIMERVER = DatabaseColumn.Create<IntegerColumn>( "timerver", _tableDef );

			/// <summary>
			/// Gets the tocolumn column.
			/// </summary>
			/// <value>The tocolumn column.</value>
			public static readonly IntegerColumn TOCOLUMN = DatabaseColumn.Create<IntegerColumn>( "tocolumn", _tableDef );

			/// <summary>
			/// Gets the reqoffset column.
			/// </summary>
			/// <value>The reqoffset column.</value>
			public static readonly IntegerColumn REQOFFSET = DatabaseColumn.Create<IntegerColumn>( "reqoffset", _tableDef );

			/// <summary>
			/// Gets the reqline column.
			/// </summary>
			/// <value>The reqline column.</value>
			public static readonly IntegerColumn REQLINE = DatabaseColumn.Create<IntegerColumn>( "reqline", _tableDef );

			/// <summary>
			/// Gets the reqpage column.
			/// </summary>
			/// <value>The reqpage column.</value>
			public static readonly IntegerColumn REQPAGE = DatabaseColumn.Create<IntegerColumn>( "reqpage", _tableDef );

			/// <summary>
			/// Gets the setparam2 column.
			/// </summary>
			/// <value>The setparam2 column.</value>
			public static readonly IntegerColumn SETPARAM2 = DatabaseColumn.Create<IntegerColumn>( "setparam2", _tableDef );

			/// <summary>
			/// Gets the pagerange column.
			/// </summary>
			/// <value>The pagerange column.</value>
			public static readonly CharColumn PAGERANGE = DatabaseColumn.Create<CharColumn>( "pagerange", _tableDef );
			
			/// <summary>
			/// Convenience object to represent all such columns in this table.
			/// Can be used to save bandwidth by querying specific columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
			{
				SEQNUM, JOBNUM, FROMCOLUMN, JOBQUEUENUM, JOBTEMPFILEPATH, JOBTYPE,
				KEYCOUNT, CURDOCNUM, KEYNUM1, KEYNUM10, KEYNUM11, KEYNUM12,
				KEYNUM13, KEYNUM14, KEYNUM15, KEYNUM16, KEYNUM17, KEYNUM18,
				KEYNUM19, KEYNUM2, KEYNUM20, KEYNUM21, KEYNUM22, KEYNUM23,
				KEYNUM24, KEYNUM25, KEYNUM26, KEYNUM27, KEYNUM28, KEYNUM29,
				KEYNUM3, KEYNUM30, KEYNUM4, KEYNUM5, KEYNUM6, KEYNUM7,
				KEYNUM8, KEYNUM9, PROCSTAT, SEARCHSTR, SETPARAM, TIMERVER,
				TOCOLUMN, REQOFFSET, REQLINE, REQPAGE, SETPARAM2, PAGERANGE
			});
		}
		#endregion

		/// <summary>
		/// Defines the column names of the requesttable table
		/// </summary>
		#region ColumnNames class

		public static class ColumnNames
		{
			/// <summary>
			/// Contains the seqnum column name.
			/// </summary>
			public const string SEQNUM = "seqnum";

			/// <summary>
			/// Contains the jobnum column name.
			/// </summary>
			public const string JOBNUM = "jobnum";

			/// <summary>
			/// Contains the fromcolumn column name.
			/// </summary>
			public const string FROMCOLUMN = "fromcolumn";

			/// <summary>
			/// Contains the jobqueuenum column name.
			/// </summary>
			public const string JOBQUEUENUM = "jobqueuenum";

			/// <summary>
			/// Contains the jobtempfilepath column name.
			/// </summary>
			public const string JOBTEMPFILEPATH = "jobtempfilepath";

			/// <summary>
			/// Contains the jobtype column name.
			/// </summary>
			public const string JOBTYPE = "jobtype";

			/// <summary>
			/// Contains the keycount column name.
			/// </summary>
			public const string KEYCOUNT = "keycount";

			/// <summary>
			/// Contains the curdocnum column name.
			/// </summary>
			public const string CURDOCNUM = "curdocnum";

			/// <summary>
			/// Contains the keynum1 column name.
			/// </summary>
			public const string KEYNUM1 = "keynum1";

			/// <summary>
			/// Contains the keynum10 column name.
			/// </summary>
			public const string KEYNUM10 = "keynum10";

			/// <summary>
			/// Contains the keynum11 column name.
			/// </summary>
			public const string KEYNUM11 = "keynum11";

			/// <summary>
			/// Contains the keynum12 column name.
			/// </summary>
			public const string KEYNUM12 = "keynum12";

			/// <summary>
			/// Contains the keynum13 column name.
			/// </summary>
			public const string KEYNUM13 = "keynum13";

			/// <summary>
			/// Contains the keynum14 column name.
			/// </summary>
			public const string KEYNUM14 = "keynum14";

			/// <summary>
			/// Contains the keynum15 column name.
			/// </summary>
			public const string KEYNUM15 = "keynum15";

			/// <summary>
			/// Contains the keynum16 column name.
			/// </summary>
			public const string KEYNUM16 = "keynum16";

			/// <summary>
			/// Contains the keynum17 column name.
			/// </summary>
			public const string KEYNUM17 = "keynum17";

			/// <summary>
			/// Contains the keynum18 column name.
			/// </summary>
			public const string KEYNUM18 = "keynum18";

			/// <summary>
			/// Contains the keynum19 column name.
			/// </summary>
			public const string KEYNUM19 = "keynum19";

			/// <summary>
			/// Contains the keynum2 column name.
			/// </summary>
			public const string KEYNUM2 = "keynum2";

			/// <summary>
			/// Contains the keynum20 column name.
			/// </summary>
			public const string KEYNUM20 = "keynum20";

			/// <summary>
			/// Contains the keynum21 column name.
			/// </summary>
			public const string KEYNUM21 = "keynum21";

			/// <summary>
			/// Contains the keynum22 column name.
			/// </summary>
			public const string KEYNUM22 = "keynum22";

			/// <summary>
			/// Contains the keynum23 column name.
			/// </summary>
			public const string KEYNUM23 = "keynum23";

			/// <summary>
			/// Contains the keynum24 column name.
			/// </summary>
			public const string KEYNUM24 = "keynum24";

			/// <summary>
			/// Contains the keynum25 column name.
			/// </summary>
			public const string KEYNUM25 = "keynum25";

			/// <summary>
			/// Contains the keynum26 column name.
			/// </summary>
			public const string KEYNUM26 = "keynum26";

			/// <summary>
			/// Contains the keynum27 column name.
			/// </summary>
			public const string KEYNUM27 = "keynum27";

			/// <summary>
			/// Contains the keynum28 column name.
			/// </summary>
			public const string KEYNUM28 = "keynum28";

			/// <summary>
			/// Contains the keynum29 column name.
			/// </summary>
			public const string KEYNUM29 = "keynum29";

			/// <summary>
			/// Contains the keynum3 column name.
			/// </summary>
			public const string KEYNUM3 = "keynum3";

			/// <summary>
			/// Contains the keynum30 column name.
			/// </summary>
			public const string KEYNUM30 = "keynum30";

			/// <summary>
			/// Contains the keynum4 column name.
			/// </summary>
			public const string KEYNUM4 = "keynum4";

			/// <summary>
			/// Contains the keynum5 column name.
			/// </summary>
			public const string KEYNUM5 = "keynum5";

			/// <summary>
			/// Contains the keynum6 column name.
			/// </summary>
			public const string KEYNUM6 = "keynum6";

			/// <summary>
			/// Contains the keynum7 column name.
			/// </summary>
			public const string KEYNUM7 = "keynum7";

			/// <summary>
			/// Contains the keynum8 column name.
			/// </summary>
			public const string KEYNUM8 = "keynum8";

			/// <summary>
			/// Contains the keynum9 column name.
			/// </summary>
			public const string KEYNUM9 = "keynum9";

			/// <summary>
			/// Contains the procstat column name.
			/// </summary>
			public const string PROCSTAT = "procstat";

			/// <summary>
			/// Contains the searchstr column name.
			/// </summary>
			public const string SEARCHSTR = "searchstr";

			/// <summary>
			/// Contains the setparam column name.
			/// </summary>
			public const string SETPARAM = "setparam";

			/// <summary>
			/// Contains the timerver column name.
			/// </summary>
			public const string TIMERVER = "timerver";

			/// <summary>
			/// Contains the tocolumn column name.
			/// </summary>
			public const string TOCOLUMN = "tocolumn";

			/// <summary>
			/// Contains the reqoffset column name.
			/// </summary>
			public const string REQOFFSET = "reqoffset";

			/// <summary>
			/// Contains the reqline column name.
			/// </summary>
			public const string REQLINE = "reqline";

			/// <summary>
			/// Contains the reqpage column name.
			/// </summary>
			public const string REQPAGE = "reqpage";

			/// <summary>
			/// Contains the setparam2 column name.
			/// </summary>
			public const string SETPARAM2 = "setparam2";

			/// <summary>
			/// Contains the pagerange column name.
			/// </summary>
			public const string PAGERANGE = "pagerange";
		}
		#endregion

		#endregion
		
		#region Table Definition

		/// <summary>Contains the definition of the table represented by the class.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Contains the name of the table or view represented by the class.</summary>
		private static string _tableName;

		/// <summary>
		/// Returns the single definition shared by every instance, built once when the type is
		/// first initialised.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>Initializes table definition.</summary>
		internal static TableDefinition initTableDef()
		{
			// seqnum and jobnum are both flagged primary, so a row is identified by the pair, and
			// neither column is an identity. Both values have to be set before an insert.
			ColumnDefinition colseqnum = new ColumnDefinition("seqnum", DataType.Integer);
			colseqnum.Property = "_seqnum";
			colseqnum.IsPrimary = true;
			colseqnum.IsIdentity = false;
			// MaxNumKey is 0 on every column in this table, which is why SetMaxnumKey below has
			// nothing to do.
			colseqnum.MaxNumKey = 0;
			ColumnDefinition coljobnum = new ColumnDefinition("jobnum", DataType.Integer);
			coljobnum.Property = "_jobnum";
			coljobnum.IsPrimary = true;
			coljobnum.IsIdentity = false;
			coljobnum.MaxNumKey = 0;
			ColumnDefinition colfromcolumn = new ColumnDefinition("fromcolumn", DataType.Integer);
			colfromcolumn.Property = "_fromcolumn";
			colfromcolumn.IsPrimary = false;
			colfromcolumn.IsIdentity = false;
			colfromcolumn.MaxNumKey = 0;
			ColumnDefinition coljobqueuenum = new ColumnDefinition("jobqueuenum", DataType.Integer);
			coljobqueuenum.Property = "_jobqueuenum";
			coljobqueuenum.IsPrimary = false;
			coljobqueuenum.IsIdentity = false;
			coljobqueuenum.MaxNumKey = 0;
			// 255 is the stored width of the path. A longer string is not cut short here, so
			// whatever limit applies is left to the data layer.
			ColumnDefinition coljobtempfilepath = new ColumnDefinition("jobtempfilepath", DataType.Char, 255);
			coljobtempfilepath.Property = "_jobtempfilepath";
			coljobtempfilepath.IsPrimary = false;
			coljobtempfilepath.IsIdentity = false;
			coljobtempfilepath.MaxNumKey = 0;
			ColumnDefinition coljobtype = new ColumnDefinition("jobtype", DataType.Integer);
			coljobtype.Property = "_jobtype";
			coljobtype.IsPrimary = false;
			coljobtype.IsIdentity = false;
			coljobtype.MaxNumKey = 0;
			ColumnDefinition colkeycount = new ColumnDefinition("keycount", DataType.Integer);
			colkeycount.Property = "_keycount";
			colkeycount.IsPrimary = false;
			colkeycount.IsIdentity = false;
			colkeycount.MaxNumKey = 0;
			ColumnDefinition colcurdocnum = new ColumnDefinition("curdocnum", DataType.Integer);
			colcurdocnum.Property = "_curdocnum";
			colcurdocnum.IsPrimary = false;
			colcurdocnum.IsIdentity = false;
			colcurdocnum.MaxNumKey = 0;
			ColumnDefinition colkeynum1 = new ColumnDefinition("keynum1", DataType.Integer);
			colkeynum1.Property = "_keynum1";
			colkeynum1.IsPrimary = false;
			colkeynum1.IsIdentity = false;
			colkeynum1.MaxNumKey = 0;
			ColumnDefinition colkeynum10 = new ColumnDefinition("keynum10", DataType.Integer);
			colkeynum10.Property = "_keynum10";
			colkeynum10.IsPrimary = false;
			colkeynum10.IsIdentity = false;
			colkeynum10.MaxNumKey = 0;
			ColumnDefinition colkeynum11 = new ColumnDefinition("keynum11", DataType.Integer);
			colkeynum11.Property = "_keynum11";
			colkeynum11.IsPrimary = false;
			colkeynum11.IsIdentity = false;
			colkeynum11.MaxNumKey = 0;
			ColumnDefinition colkeynum12 = new ColumnDefinition("keynum12", DataType.Integer);
			colkeynum12.Property = "_keynum12";
			colkeynum12.IsPrimary = false;
			colkeynum12.IsIdentity = false;
			colkeynum12.MaxNumKey = 0;
			ColumnDefinition colkeynum13 = new ColumnDefinition("keynum13", DataType.Integer);
			colkeynum13.Property = "_keynum13";
			colkeynum13.IsPrimary = false;
			colkeynum13.IsIdentity = false;
			colkeynum13.MaxNumKey = 0;
			ColumnDefinition colkeynum14 = new ColumnDefinition("keynum14", DataType.Integer);
			colkeynum14.Property = "_keynum14";
			colkeynum14.IsPrimary = false;
			colkeynum14.IsIdentity = false;
			colkeynum14.MaxNumKey = 0;
			ColumnDefinition colkeynum15 = new ColumnDefinition("keynum15", DataType.Integer);
			colkeynum15.Property = "_keynum15";
			colkeynum15.IsPrimary = false;
			colkeynum15.IsIdentity = false;
			colkeynum15.MaxNumKey = 0;
			ColumnDefinition colkeynum16 = new ColumnDefinition("keynum16", DataType.Integer);
			colkeynum16.Property = "_keynum16";
			colkeynum16.IsPrimary = false;
			colkeynum16.IsIdentity = false;
			colkeynum16.MaxNumKey = 0;
			ColumnDefinition colkeynum17 = new ColumnDefinition("keynum17", DataType.Integer);
			colkeynum17.Property = "_keynum17";
			colkeynum17.IsPrimary = false;
			colkeynum17.IsIdentity = false;
			colkeynum17.MaxNumKey = 0;
			ColumnDefinition colkeynum18 = new ColumnDefinition("keynum18", DataType.Integer);
			colkeynum18.Property = "_keynum18";
			colkeynum18.IsPrimary = false;
			colkeynum18.IsIdentity = false;
			colkeynum18.MaxNumKey = 0;
			ColumnDefinition colkeynum19 = new ColumnDefinition("keynum19", DataType.Integer);
			colkeynum19.Property = "_keynum19";
			colkeynum19.IsPrimary = false;
			colkeynum19.IsIdentity = false;
			colkeynum19.MaxNumKey = 0;
			ColumnDefinition colkeynum2 = new ColumnDefinition("keynum2", DataType.Integer);
			colkeynum2.Property = "_keynum2";
			colkeynum2.IsPrimary = false;
			colkeynum2.IsIdentity = false;
			colkeynum2.MaxNumKey = 0;
			ColumnDefinition colkeynum20 = new ColumnDefinition("keynum20", DataType.Integer);
			colkeynum20.Property = "_keynum20";
			colkeynum20.IsPrimary = false;
			colkeynum20.IsIdentity = false;
			colkeynum20.MaxNumKey = 0;
			ColumnDefinition colkeynum21 = new ColumnDefinition("keynum21", DataType.Integer);
			colkeynum21.Property = "_keynum21";
			colkeynum21.IsPrimary = false;
			colkeynum21.IsIdentity = false;
			colkeynum21.MaxNumKey = 0;
			ColumnDefinition colkeynum22 = new ColumnDefinition("keynum22", DataType.Integer);
			colkeynum22.Property = "_keynum22";
			colkeynum22.IsPrimary = false;
			colkeynum22.IsIdentity = false;
			colkeynum22.MaxNumKey = 0;
			ColumnDefinition colkeynum23 = new ColumnDefinition("keynum23", DataType.Integer);
			colkeynum23.Property = "_keynum23";
			colkeynum23.IsPrimary = false;
			colkeynum23.IsIdentity = false;
			colkeynum23.MaxNumKey = 0;
			ColumnDefinition colkeynum24 = new ColumnDefinition("keynum24", DataType.Integer);
			colkeynum24.Property = "_keynum24";
			colkeynum24.IsPrimary = false;
			colkeynum24.IsIdentity = false;
			colkeynum24.MaxNumKey = 0;
			ColumnDefinition colkeynum25 = new ColumnDefinition("keynum25", DataType.Integer);
			colkeynum25.Property = "_keynum25";
			colkeynum25.IsPrimary = false;
			colkeynum25.IsIdentity = false;
			colkeynum25.MaxNumKey = 0;
			ColumnDefinition colkeynum26 = new ColumnDefinition("keynum26", DataType.Integer);
			colkeynum26.Property = "_keynum26";
			colkeynum26.IsPrimary = false;
			colkeynum26.IsIdentity = false;
			colkeynum26.MaxNumKey = 0;
			ColumnDefinition colkeynum27 = new ColumnDefinition("keynum27", DataType.Integer);
			colkeynum27.Property = "_keynum27";
			colkeynum27.IsPrimary = false;
			colkeynum27.IsIdentity = false;
			colkeynum27.MaxNumKey = 0;
			ColumnDefinition colkeynum28 = new ColumnDefinition("keynum28", DataType.Integer);
			colkeynum28.Property = "_keynum28";
			colkeynum28.IsPrimary = false;
			colkeynum28.IsIdentity = false;
			colkeynum28.MaxNumKey = 0;
			ColumnDefinition colkeynum29 = new ColumnDefinition("keynum29", DataType.Integer);
			colkeynum29.Property = "_keynum29";
			colkeynum29.IsPrimary = false;
			colkeynum29.IsIdentity = false;
			colkeynum29.MaxNumKey = 0;
			ColumnDefinition colkeynum3 = new ColumnDefinition("keynum3", DataType.Integer);
			colkeynum3.Property = "_keynum3";
			colkeynum3.IsPrimary = false;
			colkeynum3.IsIdentity = false;
			colkeynum3.MaxNumKey = 0;
			ColumnDefinition colkeynum30 = new ColumnDefinition("keynum30", DataType.Integer);
			colkeynum30.Property = "_keynum30";
			colkeynum30.IsPrimary = false;
			colkeynum30.IsIdentity = false;
			colkeynum30.MaxNumKey = 0;
			ColumnDefinition colkeynum4 = new ColumnDefinition("keynum4", DataType.Integer);
			colkeynum4.Property = "_keynum4";
			colkeynum4.IsPrimary = false;
			colkeynum4.IsIdentity = false;
			colkeynum4.MaxNumKey = 0;
			ColumnDefinition colkeynum5 = new ColumnDefinition("keynum5", DataType.Integer);
			colkeynum5.Property = "_keynum5";
			colkeynum5.IsPrimary = false;
			colkeynum5.IsIdentity = false;
			colkeynum5.MaxNumKey = 0;
			ColumnDefinition colkeynum6 = new ColumnDefinition("keynum6", DataType.Integer);
			colkeynum6.Property = "_keynum6";
			colkeynum6.IsPrimary = false;
			colkeynum6.IsIdentity = false;
			colkeynum6.MaxNumKey = 0;
			ColumnDefinition colkeynum7 = new ColumnDefinition("keynum7", DataType.Integer);
			colkeynum7.Property = "_keynum7";
			colkeynum7.IsPrimary = false;
			colkeynum7.IsIdentity = false;
			colkeynum7.MaxNumKey = 0;
			ColumnDefinition colkeynum8 = new ColumnDefinition("keynum8", DataType.Integer);
			colkeynum8.Property = "_keynum8";
			colkeynum8.IsPrimary = false;
			colkeynum8.IsIdentity = false;
			colkeynum8.MaxNumKey = 0;
			ColumnDefinition colkeynum9 = new ColumnDefinition("keynum9", DataType.Integer);
			colkeynum9.Property = "_keynum9";
			colkeynum9.IsPrimary = false;
			colkeynum9.IsIdentity = false;
			colkeynum9.MaxNumKey = 0;
			ColumnDefinition colprocstat = new ColumnDefinition("procstat", DataType.Integer);
			colprocstat.Property = "_procstat";
			colprocstat.IsPrimary = false;
			colprocstat.IsIdentity = false;
			colprocstat.MaxNumKey = 0;
			// searchstr is narrower than the other two text columns: 200 characters instead of
			// 255.
			ColumnDefinition colsearchstr = new ColumnDefinition("searchstr", DataType.Char, 200);
			colsearchstr.Property = "_searchstr";
			colsearchstr.IsPrimary = false;
			colsearchstr.IsIdentity = false;
			colsearchstr.MaxNumKey = 0;
			ColumnDefinition colsetparam = new ColumnDefinition("setparam", DataType.Integer);
			colsetparam.Property = "_setparam";
			colsetparam.IsPrimary = false;
			colsetparam.IsIdentity = false;
			colsetparam.MaxNumKey = 0;
			ColumnDefinition coltimerver = new ColumnDefinition("timerver", DataType.Integer);
			coltimerver.Property = "_timerver";
			coltimerver.IsPrimary = false;
			coltimerver.IsIdentity = false;
			coltimerver.MaxNumKey = 0;
			ColumnDefinition coltocolumn = new ColumnDefinition("tocolumn", DataType.Integer);
			coltocolumn.Property = "_tocolumn";
			coltocolumn.IsPrimary = false;
			coltocolumn.IsIdentity = false;
			coltocolumn.MaxNumKey = 0;
			ColumnDefinition colreqoffset = new ColumnDefinition("reqoffset", DataType.Integer);
			colreqoffset.Property = "_reqoffset";
			colreqoffset.IsPrimary = false;
			colreqoffset.IsIdentity = false;
			colreqoffset.MaxNumKey = 0;
			ColumnDefinition colreqline = new ColumnDefinition("reqline", DataType.Integer);
			colreqline.Property = "_reqline";
			colreqline.IsPrimary = false;
			colreqline.IsIdentity = false;
			colreqline.MaxNumKey = 0;
			ColumnDefinition colreqpage = new ColumnDefinition("reqpage", DataType.Integer);
			colreqpage.Property = "_reqpage";
			colreqpage.IsPrimary = false;
			colreqpage.IsIdentity = false;
			colreqpage.MaxNumKey = 0;
			ColumnDefinition colsetparam2 = new ColumnDefinition("setparam2", DataType.Integer);
			colsetparam2.Property = "_setparam2";
			colsetparam2.IsPrimary = false;
			colsetparam2.IsIdentity = false;
			colsetparam2.MaxNumKey = 0;
			// pagerange is stored as text rather than as a number, so a range is kept exactly as
			// it was written.
			ColumnDefinition colpagerange = new ColumnDefinition("pagerange", DataType.Char, 255);
			colpagerange.Property = "_pagerange";
			colpagerange.IsPrimary = false;
			colpagerange.IsIdentity = false;
			colpagerange.MaxNumKey = 0;
			
			// The order here puts the key numbers in string order (1, 10…19, 2, 20…29, 3, 30,
			// 4…9), not numeric order. Columns.All and the map action list them in the same
			// sequence, so a column added or moved here should be added or moved in all three
			// places.
			ColumnDefinition[] cols = new ColumnDefinition[]
				{
				colseqnum,
				coljobnum,
				colfromcolumn,
				coljobqueuenum,
				coljobtempfilepath,
				coljobtype,
				colkeycount,
				colcurdocnum,
				colkeynum1,
				colkeynum10,
				colkeynum11,
				colkeynum12,
				colkeynum13,
				colkeynum14,
				colkeynum15,
				colkeynum16,
				colkeynum17,
				colkeynum18,
				colkeynum19,
				colkeynum2,
				colkeynum20,
				colkeynum21,
				colkeynum22,
				colkeynum23,
				colkeynum24,
				colkeynum25,
				colkeynum26,
				colkeynum27,
				colkeynum28,
				colkeynum29,
				colkeynum3,
				colkeynum30,
				colkeynum4,
				colkeynum5,
				colkeynum6,
				colkeynum7,
				colkeynum8,
				colkeynum9,
				colprocstat,
				colsearchstr,
				colsetparam,
				coltimerver,
				coltocolumn,
				colreqoffset,
				colreqline,
				colreqpage,
				colsetparam2,
				colpagerange,
				};
			// This index holds the same two columns as the primary key, but with jobnum first.
			// That lets lookups by jobnum alone, or ranges of seqnum within one job, use it.
			IndexDefinition requesttable2 = new IndexDefinition("requesttable2", 
				new ColumnDefinition[] {coljobnum, colseqnum},
				DbSpace.DATA);
			// Serves lookups of queued requests by job type and then queue number. A query that
			// filters only on jobqueuenum cannot use this column order as a prefix.
			IndexDefinition requesttable3 = new IndexDefinition("requesttable3", 
				new ColumnDefinition[] {coljobtype, coljobqueuenum},
				DbSpace.DATA);
			IndexDefinition[] Indexes = new IndexDefinition[]
			{
				requesttable2, requesttable3
			};

			// Every column, both indexes and the table itself go in DbSpace.DATA. The mapped CLR
			// type is requesttable, so rows load into this class.
			return new TableDefinition("requesttable", cols, Indexes, DbSpace.DATA, typeof(requesttable), "dranerel");
		}

		/// <summary>Gets the name of the table.</summary>
		/// <value>The name of the table.</value>
		public static string TableName
		{
			get
			{
				// Set lazily on the first read. The value is the class name, so renaming the class
				// changes it, while the name passed to TableDefinition stays the same.
				if (_tableName == null)
					_tableName = typeof(requesttable).Name;
				return _tableName;
			}
		}

		#endregion

		/// <summary>Maps the columns of the table to the fields of the class.</summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by ref to its column. A field left out of this list is neither
			// read nor written, even though it is still in the table definition.
			builder.SetMapAction(objectMapper =>
			{
				// The mapping order follows the column array in initTableDef, including the string
				// order of the key numbers.
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _jobnum, Columns.JOBNUM);
				objectMapper.MapColumn(ref _fromcolumn, Columns.FROMCOLUMN);
				objectMapper.MapColumn(ref _jobqueuenum, Columns.JOBQUEUENUM);
				objectMapper.MapColumn(ref _jobtempfilepath, Columns.JOBTEMPFILEPATH);
				objectMapper.MapColumn(ref _jobtype, Columns.JOBTYPE);
				objectMapper.MapColumn(ref _keycount, Columns.KEYCOUNT);
				objectMapper.MapColumn(ref _curdocnum, Columns.CURDOCNUM);
				objectMapper.MapColumn(ref _keynum1, Columns.KEYNUM1);
				objectMapper.MapColumn(ref _keynum10, Columns.KEYNUM10);
				objectMapper.MapColumn(ref _keynum11, Columns.KEYNUM11);
				objectMapper.MapColumn(ref _keynum12, Columns.KEYNUM12);
				objectMapper.MapColumn(ref _keynum13, Columns.KEYNUM13);
				objectMapper.MapColumn(ref _keynum14, Columns.KEYNUM14);
				objectMapper.MapColumn(ref _keynum15, Columns.KEYNUM15);
				objectMapper.MapColumn(ref _keynum16, Columns.KEYNUM16);
				objectMapper.MapColumn(ref _keynum17, Columns.KEYNUM17);
				objectMapper.MapColumn(ref _keynum18, Columns.KEYNUM18);
				objectMapper.MapColumn(ref _keynum19, Columns.KEYNUM19);
				objectMapper.MapColumn(ref _keynum2, Columns.KEYNUM2);
				objectMapper.MapColumn(ref _keynum20, Columns.KEYNUM20);
				objectMapper.MapColumn(ref _keynum21, Columns.KEYNUM21);
				objectMapper.MapColumn(ref _keynum22, Columns.KEYNUM22);
				objectMapper.MapColumn(ref _keynum23, Columns.KEYNUM23);
				objectMapper.MapColumn(ref _keynum24, Columns.KEYNUM24);
				objectMapper.MapColumn(ref _keynum25, Columns.KEYNUM25);
				objectMapper.MapColumn(ref _keynum26, Columns.KEYNUM26);
				objectMapper.MapColumn(ref _keynum27, Columns.KEYNUM27);
				objectMapper.MapColumn(ref _keynum28, Columns.KEYNUM28);
				objectMapper.MapColumn(ref _keynum29, Columns.KEYNUM29);
				objectMapper.MapColumn(ref _keynum3, Columns.KEYNUM3);
				objectMapper.MapColumn(ref _keynum30, Columns.KEYNUM30);
				objectMapper.MapColumn(ref _keynum4, Columns.KEYNUM4);
				objectMapper.MapColumn(ref _keynum5, Columns.KEYNUM5);
				objectMapper.MapColumn(ref _keynum6, Columns.KEYNUM6);
				objectMapper.MapColumn(ref _keynum7, Columns.KEYNUM7);
				objectMapper.MapColumn(ref _keynum8, Columns.KEYNUM8);
				objectMapper.MapColumn(ref _keynum9, Columns.KEYNUM9);
				objectMapper.MapColumn(ref _procstat, Columns.PROCSTAT);
				objectMapper.MapColumn(ref _searchstr, Columns.SEARCHSTR);
				objectMapper.MapColumn(ref _setparam, Columns.SETPARAM);
				objectMapper.MapColumn(ref _timerver, Columns.TIMERVER);
				objectMapper.MapColumn(ref _tocolumn, Columns.TOCOLUMN);
				objectMapper.MapColumn(ref _reqoffset, Columns.REQOFFSET);
				objectMapper.MapColumn(ref _reqline, Columns.REQLINE);
				objectMapper.MapColumn(ref _reqpage, Columns.REQPAGE);
				objectMapper.MapColumn(ref _setparam2, Columns.SETPARAM2);
				objectMapper.MapColumn(ref _pagerange, Columns.PAGERANGE);
			});
		}

		/// <summary>
		/// Empty on purpose. No column has IsIdentity set or a MaxNumKey other than 0, so there is
		/// no generated key value to prepare for any data source.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the default behavior of this class is to provide
		/// a value for each of its primary key columns when an insert is made.
		/// </summary>
		/// <value>Always false.</value>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region Properties

		/// <summary>Contains a reference to the member used by the seqnum property.</summary>
		private Int64   _seqnum;

		/// <summary>Contains a reference to the member used by the jobnum property.</summary>
		private Int64   _jobnum;

		/// <summary>Contains a reference to the member used by the fromcolumn property.</summary>
		private Int64   _fromcolumn;

		/// <summary>Contains a reference to the member used by the jobqueuenum property.</summary>
		private Int64   _jobqueuenum;

		/// <summary>Contains a reference to the member used by the jobtempfilepath property.</summary>
		private String  _jobtempfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>Contains a reference to the member used by the jobtype property.</summary>
		private Int64   _jobtype;

		/// <summary>Contains a reference to the member used by the keycount property.</summary>
		private Int64   _keycount;

		/// <summary>Contains a reference to the member used by the curdocnum property.</summary>
		private Int64   _curdocnum;

		/// <summary>Contains a reference to the member used by the keynum1 property.</summary>
		private Int64   _keynum1;

		/// <summary>Contains a reference to the member used by the keynum10 property.</summary>
		private Int64   _keynum10;

		/// <summary>Contains a reference to the member used by the keynum11 property.</summary>
		private Int64   _keynum11;

		/// <summary>Contains a reference to the member used by the keynum12 property.</summary>
		private Int64   _keynum12;

		/// <summary>Contains a reference to the member used by the keynum13 property.</summary>
		private Int64   _keynum13;

		/// <summary>Contains a reference to the member used by the keynum14 property.</summary>
		private Int64   _keynum14;

		/// <summary>Contains a reference to the member used by the keynum15 property.</summary>
		private Int64   _keynum15;

		/// <summary>Contains a reference to the member used by the keynum16 property.</summary>
		private Int64   _keynum16;

		/// <summary>Contains a reference to the member used by the keynum17 property.</summary>
		private Int64   _keynum17;

		/// <summary>Contains a reference to the member used by the keynum18 property.</summary>
		private Int64   _keynum18;

		/// <summary>Contains a reference to the member used by the keynum19 property.</summary>
		private Int64   _keynum19;

		/// <summary>Contains a reference to the member used by the keynum2 property.</summary>
		private Int64   _keynum2;

		/// <summary>Contains a reference to the member used by the keynum20 property.</summary>
		private Int64   _keynum20;

		/// <summary>Contains a reference to the member used by the keynum21 property.</summary>
		private Int64   _keynum21;

		/// <summary>Contains a reference to the member used by the keynum22 property.</summary>
		private Int64   _keynum22;

		/// <summary>Contains a reference to the member used by the keynum23 property.</summary>
		private Int64   _keynum23;

		/// <summary>Contains a reference to the member used by the keynum24 property.</summary>
		private Int64   _keynum24;

		/// <summary>Contains a reference to the member used by the keynum25 property.</summary>
		private Int64   _keynum25;

		/// <summary>Contains a reference to the member used by the keynum26 property.</summary>
		private Int64   _keynum26;

		/// <summary>Contains a reference to the member used by the keynum27 property.</summary>
		private Int64   _keynum27;

		/// <summary>Contains a reference to the member used by the keynum28 property.</summary>
		private Int64   _keynum28;

		/// <summary>Contains a reference to the member used by the keynum29 property.</summary>
		private Int64   _keynum29;

		/// <summary>Contains a reference to the member used by the keynum3 property.</summary>
		private Int64   _keynum3;

		/// <summary>Contains a reference to the member used by the keynum30 property.</summary>
		private Int64   _keynum30;

		/// <summary>Contains a reference to the member used by the keynum4 property.</summary>
		private Int64   _keynum4;

		/// <summary>Contains a reference to the member used by the keynum5 property.</summary>
		private Int64   _keynum5;

		/// <summary>Contains a reference to the member used by the keynum6 property.</summary>
		private Int64   _keynum6;

		/// <summary>Contains a reference to the member used by the keynum7 property.</summary>
		private Int64   _keynum7;

		/// <summary>Contains a reference to the member used by the keynum8 property.</summary>
		private Int64   _keynum8;

		/// <summary>Contains a reference to the member used by the keynum9 property.</summary>
		private Int64   _keynum9;

		/// <summary>Contains a reference to the member used by the procstat property.</summary>
		private Int64   _procstat;

		/// <summary>Contains a reference to the member used by the searchstr property.</summary>
		private String  _searchstr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>Contains a reference to the member used by the setparam property.</summary>
		private Int64   _setparam;

		/// <summary>Contains a reference to the member used by the timerver property.</summary>
		private Int64   _timerver;

		/// <summary>Contains a reference to the member used by the tocolumn property.</summary>
		private Int64   _tocolumn;

		/// <summary>Contains a reference to the member used by the reqoffset property.</summary>
		private Int64   _reqoffset;

		/// <summary>Contains a reference to the member used by the reqline property.</summary>
		private Int64   _reqline;

		/// <summary>Contains a reference to the member used by the reqpage property.</summary>
		private Int64   _reqpage;

		/// <summary>Contains a reference to the member used by the setparam2 property.</summary>
		private Int64   _setparam2;

		/// <summary>Contains a reference to the member used by the pagerange property.</summary>
		private String  _pagerange = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Gets or sets value of seqnum.
		/// </summary>
		/// <value>The seqnum.</value>
		public long seqnum
		{
			get { return _seqnum; }
			// The string passed must match the column name in ColumnNames. The assignment only
			// happens when the new value differs from the current one.
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		/// <summary>
		/// Gets or sets value of jobnum.
		/// </summary>
		/// <value>The jobnum.</value>
		public long jobnum
		{
			get { return _jobnum; }
			// jobnum is the other half of the composite primary key. It must be set along with
			// seqnum for a row to be unique.
			set { setFieldIfDifferent(ref _jobnum, value, "jobnum"); }
		}

		/// <summary>
		/// Gets or sets value of fromcolumn.
		/// </summary>
		/// <value>The fromcolumn.</value>
		public long fromcolumn
		{
			get { return _fromcolumn; }
			set { setFieldIfDifferent(ref _fromcolumn, value, "fromcolumn"); }
		}

		/// <summary>
		/// Gets or sets value of jobqueuenum.
		/// </summary>
		/// <value>The jobqueuenum.</value>
		public long jobqueuenum
		{
			get { return _jobqueuenum; }
			// Together with jobtype, this is the column pair indexed by requesttable3.
			set { setFieldIfDifferent(ref _jobqueuenum, value, "jobqueuenum"); }
		}

		/// <summary>
		/// Gets or sets value of jobtempfilepath.
		/// </summary>
		/// <value>The jobtempfilepath.</value>
		public string jobtempfilepath
		{
			get { return _jobtempfilepath; }
			// Starts as the shared default string rather than null. The same applies to searchstr
			// and pagerange.
			set { setFieldIfDifferent(ref _jobtempfilepath, value, "jobtempfilepath"); }
		}

		/// <summary>
		/// Gets or sets value of jobtype.
		/// </summary>
		/// <value>The jobtype.</value>
		public long jobtype
		{
			get { return _jobtype; }
			set { setFieldIfDifferent(ref _jobtype, value, "jobtype"); }
		}

		/// <summary>
		/// Gets or sets value of keycount.
		/// </summary>
		/// <value>The keycount.</value>
		public long keycount
		{
			get { return _keycount; }
			// This is stored on its own and does not track how many keynumN values are non-zero.
			// Nothing here keeps the two in step.
			set { setFieldIfDifferent(ref _keycount, value, "keycount"); }
		}

		/// <summary>
		/// Gets or sets value of curdocnum.
		/// </summary>
		/// <value>The curdocnum.</value>
		public long curdocnum
		{
			get { return _curdocnum; }
			set { setFieldIfDifferent(ref _curdocnum, value, "curdocnum"); }
		}

		/// <summary>
		/// Gets or sets value of keynum1.
		/// </summary>
		/// <value>The keynum1.</value>
		public long keynum1
		{
			// Every keynum field defaults to 0 until it is set or loaded. Each one is a separate
			// column, not an element of a collection.
			get { return _keynum1; }
			set { setFieldIfDifferent(ref _keynum1, value, "keynum1"); }
		}

		/// <summary>
		/// Gets or sets value of keynum10.
		/// </summary>
		/// <value>The keynum10.</value>
		public long keynum10
		{
			get { return _keynum10; }
			set { setFieldIfDifferent(ref _keynum10, value, "keynum10"); }
		}

		/// <summary>
		/// Gets or sets value of keynum11.
		/// </summary>
		/// <value>The keynum11.</value>
		public long keynum11
		{
			get { return _keynum11; }
			set { setFieldIfDifferent(ref _keynum11, value, "keynum11"); }
		}

		/// <summary>
		/// Gets or sets value of keynum12.
		/// </summary>
		/// <value>The keynum12.</value>
		public long keynum12
		{
			get { return _keynum12; }
			set { setFieldIfDifferent(ref _keynum12, value, "keynum12"); }
		}

		/// <summary>
		/// Gets or sets value of keynum13.
		/// </summary>
		/// <value>The keynum13.</value>
		public long keynum13
		{
			get { return _keynum13; }
			set { setFieldIfDifferent(ref _keynum13, value, "keynum13"); }
		}

		/// <summary>
		/// Gets or sets value of keynum14.
		/// </summary>
		/// <value>The keynum14.</value>
		public long keynum14
		{
			get { return _keynum14; }
			set { setFieldIfDifferent(ref _keynum14, value, "keynum14"); }
		}

		/// <summary>
		/// Gets or sets value of keynum15.
		/// </summary>
		/// <value>The keynum15.</value>
		public long keynum15
		{
			get { return _keynum15; }
			set { setFieldIfDifferent(ref _keynum15, value, "keynum15"); }
		}

		/// <summary>
		/// Gets or sets value of keynum16.
		/// </summary>
		/// <value>The keynum16.</value>
		public long keynum16
		{
			get { return _keynum16; }
			set { setFieldIfDifferent(ref _keynum16, value, "keynum16"); }
		}

		/// <summary>
		/// Gets or sets value of keynum17.
		/// </summary>
		/// <value>The keynum17.</value>
		public long keynum17
		{
			get { return _keynum17; }
			set { setFieldIfDifferent(ref _keynum17, value, "keynum17"); }
		}

		/// <summary>
		/// Gets or sets value of keynum18.
		/// </summary>
		/// <value>The keynum18.</value>
		public long keynum18
		{
			get { return _keynum18; }
			set { setFieldIfDifferent(ref _keynum18, value, "keynum18"); }
		}

		/// <summary>
		/// Gets or sets value of keynum19.
		/// </summary>
		/// <value>The keynum19.</value>
		public long keynum19
		{
			get { return _keynum19; }
			set { setFieldIfDifferent(ref _keynum19, value, "keynum19"); }
		}

		/// <summary>
		/// Gets or sets value of keynum2.
		/// </summary>
		/// <value>The keynum2.</value>
		public long keynum2
		{
			get { return _keynum2; }
			set { setFieldIfDifferent(ref _keynum2, value, "keynum2"); }
		}

		/// <summary>
		/// Gets or sets value of keynum20.
		/// </summary>
		/// <value>The keynum20.</value>
		public long keynum20
		{
			get { return _keynum20; }
			set { setFieldIfDifferent(ref _keynum20, value, "keynum20"); }
		}

		/// <summary>
		/// Gets or sets value of keynum21.
		/// </summary>
		/// <value>The keynum21.</value>
		public long keynum21
		{
			get { return _keynum21; }
			set { setFieldIfDifferent(ref _keynum21, value, "keynum21"); }
		}

		/// <summary>
		/// Gets or sets value of keynum22.
		/// </summary>
		/// <value>The keynum22.</value>
		public long keynum22
		{
			get { return _keynum22; }
			set { setFieldIfDifferent(ref _keynum22, value, "keynum22"); }
		}

		/// <summary>
		/// Gets or sets value of keynum23.
		/// </summary>
		/// <value>The keynum23.</value>
		public long keynum23
		{
			get { return _keynum23; }
			set { setFieldIfDifferent(ref _keynum23, value, "keynum23"); }
		}

		/// <summary>
		/// Gets or sets value of keynum24.
		/// </summary>
		/// <value>The keynum24.</value>
		public long keynum24
		{
			get { return _keynum24; }
			set { setFieldIfDifferent(ref _keynum24, value, "keynum24"); }
		}

		/// <summary>
		/// Gets or sets value of keynum25.
		/// </summary>
		/// <value>The keynum25.</value>
		public long keynum25
		{
			get { return _keynum25; }
			set { setFieldIfDifferent(ref _keynum25, value, "keynum25"); }
		}

		/// <summary>
		/// Gets or sets value of keynum26.
		/// </summary>
		/// <value>The keynum26.</value>
		public long keynum26
		{
			get { return _keynum26; }
			set { setFieldIfDifferent(ref _keynum26, value, "keynum26"); }
		}

		/// <summary>
		/// Gets or sets value of keynum27.
		/// </summary>
		/// <value>The keynum27.</value>
		public long keynum27
		{
			get { return _keynum27; }
			set { setFieldIfDifferent(ref _keynum27, value, "keynum27"); }
		}

		/// <summary>
		/// Gets or sets value of keynum28.
		/// </summary>
		/// <value>The keynum28.</value>
		public long keynum28
		{
			get { return _keynum28; }
			set { setFieldIfDifferent(ref _keynum28, value, "keynum28"); }
		}

		/// <summary>
		/// Gets or sets value of keynum29.
		/// </summary>
		/// <value>The keynum29.</value>
		public long keynum29
		{
			get { return _keynum29; }
			set { setFieldIfDifferent(ref _keynum29, value, "keynum29"); }
		}

		/// <summary>
		/// Gets or sets value of keynum3.
		/// </summary>
		/// <value>The keynum3.</value>
		public long keynum3
		{
			get { return _keynum3; }
			set { setFieldIfDifferent(ref _keynum3, value, "keynum3"); }
		}

		/// <summary>
		/// Gets or sets value of keynum30.
		/// </summary>
		/// <value>The keynum30.</value>
		public long keynum30
		{
			get { return _keynum30; }
			set { setFieldIfDifferent(ref _keynum30, value, "keynum30"); }
		}

		/// <summary>
		/// Gets or sets value of keynum4.
		/// </summary>
		/// <value>The keynum4.</value>
		public long keynum4
		{
			get { return _keynum4; }
			set { setFieldIfDifferent(ref _keynum4, value, "keynum4"); }
		}

		/// <summary>
		/// Gets or sets value of keynum5.
		/// </summary>
		/// <value>The keynum5.</value>
		public long keynum5
		{
			get { return _keynum5; }
			set { setFieldIfDifferent(ref _keynum5, value, "keynum5"); }
		}

		/// <summary>
		/// Gets or sets value of keynum6.
		/// </summary>
		/// <value>The keynum6.</value>
		public long keynum6
		{
			get { return _keynum6; }
			set { setFieldIfDifferent(ref _keynum6, value, "keynum6"); }
		}

		/// <summary>
		/// Gets or sets value of keynum7.
		/// </summary>
		/// <value>The keynum7.</value>
		public long keynum7
		{
			get { return _keynum7; }
			set { setFieldIfDifferent(ref _keynum7, value, "keynum7"); }
		}

		/// <summary>
		/// Gets or sets value of keynum8.
		/// </summary>
		/// <value>The keynum8.</value>
		public long keynum8
		{
			get { return _keynum8; }
			set { setFieldIfDifferent(ref _keynum8, value, "keynum8"); }
		}

		/// <summary>
		/// Gets or sets value of keynum9.
		/// </summary>
		/// <value>The keynum9.</value>
		public long keynum9
		{
			get { return _keynum9; }
			set { setFieldIfDifferent(ref _keynum9, value, "keynum9"); }
		}

		/// <summary>
		/// Gets or sets value of procstat.
		/// </summary>
		/// <value>The procstat.</value>
		public long procstat
		{
			get { return _procstat; }
			// Like the other numeric fields, procstat holds a 64-bit value. The column type,
			// DataType.Integer, is what decides the range the database actually stores.
			set { setFieldIfDifferent(ref _procstat, value, "procstat"); }
		}

		/// <summary>
		/// Gets or sets value of searchstr.
		/// </summary>
		/// <value>The searchstr.</value>
		public string searchstr
		{
			get { return _searchstr; }
			// Up to 200 characters fit the column definition. Setting the same string again does
			// not count as a change.
			set { setFieldIfDifferent(ref _searchstr, value, "searchstr"); }
		}

		/// <summary>
		/// Gets or sets value of setparam.
		/// </summary>
		/// <value>The setparam.</value>
		public long setparam
		{
			get { return _setparam; }
			set { setFieldIfDifferent(ref _setparam, value, "setparam"); }
		}

		/// <summary>
		/// Gets or sets value of timerver.
		/// </summary>
		/// <value>The timerver.</value>
		public long timerver
		{
			get { return _timerver; }
			set { setFieldIfDifferent(ref _timerver, value, "timerver"); }
		}

		/// <summary>
		/// Gets or sets value of tocolumn.
		/// </summary>
		/// <value>The tocolumn.</value>
		public long tocolumn
		{
			get { return _tocolumn; }
			set { setFieldIfDifferent(ref _tocolumn, value, "tocolumn"); }
		}

		/// <summary>
		/// Gets or sets value of reqoffset.
		/// </summary>
		/// <value>The reqoffset.</value>
		public long reqoffset
		{
			get { return _reqoffset; }
			set { setFieldIfDifferent(ref _reqoffset, value, "reqoffset"); }
		}

		/// <summary>
		/// Gets or sets value of reqline.
		/// </summary>
		/// <value>The reqline.</value>
		public long reqline
		{
			get { return _reqline; }
			set { setFieldIfDifferent(ref _reqline, value, "reqline"); }
		}

		/// <summary>
		/// Gets or sets value of reqpage.
		/// </summary>
		/// <value>The reqpage.</value>
		public long reqpage
		{
			get { return _reqpage; }
			set { setFieldIfDifferent(ref _reqpage, value, "reqpage"); }
		}

		/// <summary>
		/// Gets or sets value of setparam2.
		/// </summary>
		/// <value>The setparam2.</value>
		public long setparam2
		{
			get { return _setparam2; }
			set { setFieldIfDifferent(ref _setparam2, value, "setparam2"); }
		}

		/// <summary>
		/// Gets or sets value of pagerange.
		/// </summary>
		/// <value>The pagerange.</value>
		public string pagerange
		{
			get { return _pagerange; }
			// Up to 255 characters fit the column definition. The range syntax inside the string
			// is not checked here.
			set { setFieldIfDifferent(ref _pagerange, value, "pagerange"); }
		}

		#endregion
	}
}
