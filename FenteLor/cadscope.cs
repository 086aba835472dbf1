/*
 * Maps one row of the cadscope table to an object with four fields: a numeric key, a 32-character
 * name, a 255-character path and a flags integer. initTableDef builds the table definition once,
 * during the type's static setup. The nested Columns class builds typed column handles from that
 * definition, and InitializeColumns binds each private field by reference to its handle. Property
 * setters pass every change through setFieldIfDifferent with the property name, and SetMaxnumKey
 * fills in a generated key only when none has been set.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class corresponds to the <see cref="FenteLor.cadscope" /> table, which stores
	/// records in the database.
	/// <para>
	/// Warning: This class is custom built, any changes made in this file will be lost if the source code is regenerated.
	/// </para>
	/// </summary>
	[Serializable]
	public sealed class cadscope : DataObject
	{


		private long _cadscopenum;
		private string _cadscopename = Default.ONBASE_DEFAULT_STRING;
		private string _cadscopepath = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		[NonSerialized]
		private static string _tableName;



		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		#region Public Accessors

		public long cadscopenum
		{
			get => _cadscopenum;
			set => setFieldIfDifferent(ref _cadscopenum, value, nameof( cadscopenum ) );
		}






		public string cadscopename
		{
			get => _cadscopename;
			set => setFieldIfDifferent(ref _cadscopename, value, nameof( cadscopename ) );
		}






		public string cadscopepath
		{
			get => _cadscopepath;
			set => setFieldIfDifferent(ref _cadscopepath, value, nameof( cadscopepath ) );
		}






		public long flags
		{
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, nameof( flags ) );
		}



		/// <summary>
		/// The value is computed once from the class name and cached, so it yields "cadscope", the
		/// same text initTableDef passes as the table name; renaming the class would break that
		/// match.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( cadscope ).Name;
				}
				return _tableName;
			}
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each call passes a field by ref together with its Columns handle, so adding a column
			// takes a field, a ColumnDefinition, a Columns entry and a line here.
			builder.SetMapAction( delegate(IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn(ref _cadscopenum, cadscope.Columns.CADSCOPENUM );
objectMapper.MapColumn(ref _cadscopename, cadscope.Columns.CADSCOPENAME );
objectMapper.MapColumn(ref _cadscopepath, cadscope.Columns.CADSCOPEPATH );
objectMapper.MapColumn(ref _flags, cadscope.Columns.FLAGS );
				} );
		}




		public override void SetMaxnumKey(String dataSourceName)
		{
			// Zero means there is no key yet: a new object with cadscopenum 0 gets a key generated
			// from the CADScopeNum legacy sequence for the given data source, while one already
			// set to, say, 42 keeps it. The key is assigned through the property rather than the
			// field, so it also goes through setFieldIfDifferent.
			if (cadscopenum == 0)
			{
				cadscopenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.CADScopeNum );
			}
		}

        ///<inheritdoc />
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


		internal static TableDefinition initTableDef()
		{

			ColumnDefinition columncadscopenum = new ColumnDefinition( "cadscopenum", DataType.Integer );
			// This holds the backing field's name as text, which the compiler does not check, so
			// it must be kept in step if the field is renamed.
			columncadscopenum.Property = "_cadscopenum";
			columncadscopenum.IsPrimary = true;
			columncadscopenum.IsIdentity = false;
			columncadscopenum.MaxNumKey = 767;


			ColumnDefinition columncadscopename = new ColumnDefinition( "cadscopename", DataType.StringFixedLength, ( long ) 32 );
			columncadscopename.Property = "_cadscopename";
			columncadscopename.IsPrimary = false;
			columncadscopename.IsIdentity = false;
			columncadscopename.MaxNumKey = 0;


			ColumnDefinition columncadscopepath = new ColumnDefinition( "cadscopepath", DataType.StringFixedLength, ( long ) 255 );
			columncadscopepath.Property = "_cadscopepath";
			columncadscopepath.IsPrimary = false;
			columncadscopepath.IsIdentity = false;
			columncadscopepath.MaxNumKey = 0;


			ColumnDefinition columnflags = new ColumnDefinition( "flags", DataType.Integer );
			columnflags.Property = "_flags";
			columnflags.IsPrimary = false;
			columnflags.IsIdentity = false;
			columnflags.MaxNumKey = 0;



			// The only index covers just the key column and is marked unique below, which matches
			// the primary-key flag set above.
			var indexcadscope1 = new IndexDefinition( "cadscope1", new ColumnDefinition[] { columncadscopenum }, DbSpace.Indexes );
			var indexes = new IndexDefinition[] { indexcadscope1 };
			indexcadscope1.IsUnique = true;

			return new TableDefinition( "cadscope", new ColumnDefinition[] { columncadscopenum, columncadscopename, columncadscopepath, columnflags }, indexes, DbSpace.Indexes, typeof( cadscope ), "dranerel" );
		}
		public static class Columns
		{
			public static readonly IntegerColumn CADSCOPENUM = DatabaseColumn.Create< IntegerColumn >("cadscopenum", _tableDef );
			public static readonly CharColumn CADSCOPENAME = DatabaseColumn.Create< CharColumn >("cadscopename", _tableDef );
			public static readonly CharColumn CADSCOPEPATH = DatabaseColumn.Create< CharColumn >("cadscopepath", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create< IntegerColumn >("flags", _tableDef );

			/// <summary>
			/// Gets all columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				CADSCOPENUM, CADSCOPENAME, CADSCOPEPATH, FLAGS
			} );
		}

		public static class ColumnNames
		{
			public const string CADSCOPENUM = "cadscopenum";
			public const string CADSCOPENAME = "cadscopename";
			public const string CADSCOPEPATH = "cadscopepath";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// The field is declared last but still initialized during the type's static setup.
		/// initTableDef must not touch Columns, because Columns' initializers read _tableDef and
		/// would find it null if reached while this initializer is still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
