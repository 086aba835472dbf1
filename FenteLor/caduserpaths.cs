/*
 * Maps a row of the caduserpaths table: a user number, a register number, a 255-character path
 * location, flags and a 60-character path name. The static definition built by initTableDef feeds
 * the nested Columns handles, and InitializeColumns binds the five fields to those handles by
 * reference. Setters pass changes through setFieldIfDifferent. The table has no primary column and
 * no generated key; its only index is a composite one on user number and register number.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class corresponds to the <see cref="FenteLor.caduserpaths" /> table, which stores
	/// records in the database.
	/// <para>
	/// Warning: This class is custom built, any changes made in this file will be lost if the source code is regenerated.
	/// </para>
	/// </summary>
	[Serializable]
	public sealed class caduserpaths : DataObject
	{


		private long _usernum;
		private long _registernum;
		/// <summary>
		/// Both text fields start from the shared default string constant rather than being left
		/// unassigned, so an object that is never set still carries that value.
		/// </summary>
		private string _pathlocation = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _pathname = Default.ONBASE_DEFAULT_STRING;
		[NonSerialized]
		private static string _tableName;



		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		#region Public Accessors

		public long usernum
		{
			get => _usernum;
			set => setFieldIfDifferent(ref _usernum, value, nameof( usernum ) );
		}






		public long registernum
		{
			get => _registernum;
			set => setFieldIfDifferent(ref _registernum, value, nameof( registernum ) );
		}






		public string pathlocation
		{
			get => _pathlocation;
			set => setFieldIfDifferent(ref _pathlocation, value, nameof( pathlocation ) );
		}






		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof( flags ) );
		}






		public string pathname
		{
			get => _pathname;
			set => setFieldIfDifferent(ref _pathname, value, nameof( pathname ) );
		}



		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( caduserpaths ).Name;
				}
				return _tableName;
			}
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( delegate(IDataObjectMapper objectMapper )
				{
					// The map calls follow the same order as the ColumnDefinition array in
					// initTableDef and Columns.All, so a new column belongs in the same position
					// in all three.
					objectMapper.MapColumn(ref _usernum, caduserpaths.Columns.USERNUM );
objectMapper.MapColumn(ref _registernum, caduserpaths.Columns.REGISTERNUM );
objectMapper.MapColumn(ref _pathlocation, caduserpaths.Columns.PATHLOCATION );
objectMapper.MapColumn(ref _flags, caduserpaths.Columns.FLAGS );
objectMapper.MapColumn(ref _pathname, caduserpaths.Columns.PATHNAME );
				} );
		}




		/// <summary>
		/// No key is generated: usernum and registernum are left exactly as the caller set them.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

        ///<inheritdoc />
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


		internal static TableDefinition initTableDef()
		{

			ColumnDefinition columnusernum = new ColumnDefinition( "usernum", DataType.Integer );
			columnusernum.Property = "_usernum";
			columnusernum.IsPrimary = false;
			columnusernum.IsIdentity = false;
			columnusernum.MaxNumKey = 0;


			ColumnDefinition columnregisternum = new ColumnDefinition( "registernum", DataType.Integer );
			columnregisternum.Property = "_registernum";
			columnregisternum.IsPrimary = false;
			columnregisternum.IsIdentity = false;
			columnregisternum.MaxNumKey = 0;


			// This is fixed-length text holding at most 255 characters, while pathname below is
			// limited to 60; the class itself does not trim or check lengths.
			ColumnDefinition columnpathlocation = new ColumnDefinition( "pathlocation", DataType.StringFixedLength, ( long ) 255 );
			columnpathlocation.Property = "_pathlocation";
			columnpathlocation.IsPrimary = false;
			columnpathlocation.IsIdentity = false;
			columnpathlocation.MaxNumKey = 0;


			ColumnDefinition columnflags = new ColumnDefinition( "flags", DataType.Integer );
			columnflags.Property = "_flags";
			columnflags.IsPrimary = false;
			columnflags.IsIdentity = false;
			columnflags.MaxNumKey = 0;


			ColumnDefinition columnpathname = new ColumnDefinition( "pathname", DataType.StringFixedLength, ( long ) 60 );
			columnpathname.Property = "_pathname";
			columnpathname.IsPrimary = false;
			columnpathname.IsIdentity = false;
			columnpathname.MaxNumKey = 0;



			// The index orders usernum first, then registernum. Unlike the ones in cadscope and
			// cadviewoptions, it is not marked unique, so the definition allows repeated pairs.
			var indexcaduserpaths1 = new IndexDefinition( "caduserpaths1", new ColumnDefinition[] { columnusernum, columnregisternum }, DbSpace.Applications );
			var indexes = new IndexDefinition[] { indexcaduserpaths1 };

			// This table name equals what TableName returns, since that value comes from the class
			// name.
			return new TableDefinition( "caduserpaths", new ColumnDefinition[] { columnusernum, columnregisternum, columnpathlocation, columnflags, columnpathname }, indexes, DbSpace.Applications, typeof( caduserpaths ), "dranerel" );
		}
		public static class Columns
		{
			/// <summary>
			/// Each handle is built from _tableDef by column name, so reading any of them first
			/// forces the outer class's static setup, and with it initTableDef, to run.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create< IntegerColumn >("usernum", _tableDef );
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create< IntegerColumn >("registernum", _tableDef );
			public static readonly CharColumn PATHLOCATION = DatabaseColumn.Create< CharColumn >("pathlocation", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create< IntegerColumn >("flags", _tableDef );
			public static readonly CharColumn PATHNAME = DatabaseColumn.Create< CharColumn >("pathname", _tableDef );

			/// <summary>
			/// Gets all columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				USERNUM, REGISTERNUM, PATHLOCATION, FLAGS, PATHNAME
			} );
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string PATHLOCATION = "pathlocation";
			public const string FLAGS = "flags";
			public const string PATHNAME = "pathname";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
