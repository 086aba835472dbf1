/*
 * Maps a single fixed-length character column, dbspacefilename, of up to 256 characters onto a
 * string field. The column is not a key, the table has no indexes, and SetMaxnumKey assigns
 * nothing. Values move between the object and the database through the mapper bound in
 * InitializeColumns, and the property setter is used only by outside code.
 */
#pragma warning disable 108, 109

namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using System.Diagnostics.CodeAnalysis;
	using FenteLor.Common;

	[DoNotCreateTable("This table is a record")]
	[Serializable]
	public sealed class dbspace : DataObject
	{
		public static class Columns
		{
			public static readonly CharColumn DBSPACEFILENAME = DatabaseColumn.Create<CharColumn>( "dbspacefilename", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( DBSPACEFILENAME );
		}

		public static class ColumnNames
		{
			public const string DBSPACEFILENAME = "dbspacefilename";
		}

		/// <summary>
		/// Starts from Default's shared string constant rather than the language default.
		/// fhirtemplate initializes its name field the same way.
		/// </summary>
		string _dbspacefilename = Default.ONBASE_DEFAULT_STRING;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public string dbspacefilename
		{
			get { return _dbspacefilename; }
			// The setter's name argument matches the column name, so the change is reported under
			// "dbspacefilename".
			set { setFieldIfDifferent(ref _dbspacefilename, value, "dbspacefilename"); }
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		static string _tableName = null;

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( dbspace ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				// Binding by ref lets the mapper assign the string field without calling the
				// setter above.
				objectMapper.MapColumn( ref _dbspacefilename, Columns.DBSPACEFILENAME );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		[SuppressMessage( "Usage", "CA2214", Justification = "There are other constructors in this class" )]
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The extra argument, 256, sets the Char column's length; the integer columns in the
			// other record types pass no length.
			var dbspacefilename = new Meldanix.Data.ColumnDefinition( "dbspacefilename", Meldanix.Data.DataType.Char, 256 ); dbspacefilename.Property = "_dbspacefilename"; dbspacefilename.IsPrimary = false; dbspacefilename.IsIdentity = false; dbspacefilename.MaxNumKey = 0;
			return new Meldanix.Data.TableDefinition( "dbspace", new Meldanix.Data.ColumnDefinition[] { dbspacefilename }, new Meldanix.Data.IndexDefinition[] {  }, DbSpace.NoneDbSpace, typeof( dbspace ), "dranerel" );
		}
	}
} // end of root namespace
