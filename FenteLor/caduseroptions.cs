/*
 * Maps a row of the caduseroptions table, which holds only a user number and a flags integer. As
 * in the other table classes, initTableDef builds the definition once, Columns derives typed
 * handles from it, and InitializeColumns binds both fields by reference. No column is marked
 * primary and no key is generated, so the caller supplies usernum.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class corresponds to the <see cref="FenteLor.caduseroptions" /> table, which stores
	/// records in the database.
	/// <para>
	/// Warning: This class is custom built, any changes made in this file will be lost if the source code is regenerated.
	/// </para>
	/// </summary>
	[Serializable]
	public sealed class caduseroptions : DataObject
	{


		private long _usernum;
		private long _flags;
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






		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof( flags ) );
		}



		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( caduseroptions ).Name;
				}
				return _tableName;
			}
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( delegate(IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn(ref _usernum, caduseroptions.Columns.USERNUM );
// The mapping order matches the column order passed to TableDefinition in initTableDef.
objectMapper.MapColumn(ref _flags, caduseroptions.Columns.FLAGS );
				} );
		}




		/// <summary>
		/// Generates nothing: usernum is not a generated key here, so a new object keeps whatever
		/// usernum the caller set, including zero.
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
			// usernum is not marked primary, and the index below is not marked unique, so nothing
			// in this definition prevents two rows from sharing a user number.
			columnusernum.IsPrimary = false;
			columnusernum.IsIdentity = false;
			columnusernum.MaxNumKey = 0;


			ColumnDefinition columnflags = new ColumnDefinition( "flags", DataType.Integer );
			columnflags.Property = "_flags";
			columnflags.IsPrimary = false;
			columnflags.IsIdentity = false;
			columnflags.MaxNumKey = 0;



			// The index is placed in the Applications space, as is the table itself, whereas
			// cadscope puts both in Indexes.
			var indexcaduseroptions1 = new IndexDefinition( "caduseroptions1", new ColumnDefinition[] { columnusernum }, DbSpace.Applications );
			var indexes = new IndexDefinition[] { indexcaduseroptions1 };

			return new TableDefinition( "caduseroptions", new ColumnDefinition[] { columnusernum, columnflags }, indexes, DbSpace.Applications, typeof( caduseroptions ), "dranerel" );
		}
		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create< IntegerColumn >("usernum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create< IntegerColumn >("flags", _tableDef );

			/// <summary>
			/// Gets all columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				USERNUM, FLAGS
			} );
		}

		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
