/*
 * Maps one integer column, foldernum, for a record type whose table data and index are stored in
 * folder-permission database spaces. The column is not primary, but a unique index still allows
 * each foldernum at most once. No keys are generated, because SetMaxnumKey does nothing. As in the
 * other types, the static table definition feeds the column descriptors, and InitializeColumns
 * binds _foldernum to its column by reference.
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
	public sealed class foldergroup : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>( "foldernum", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( FOLDERNUM );
		}

		public static class ColumnNames
		{
			public const string FOLDERNUM = "foldernum";
		}

		private long _foldernum;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long foldernum
		{
			get { return _foldernum; }
			// The setter's name argument matches the column name, so the change is reported under
			// "foldernum".
			set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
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
					_tableName = typeof( foldergroup ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				// The mapper writes _foldernum directly, so values loaded from a row do not go
				// through the setter.
				objectMapper.MapColumn( ref _foldernum, Columns.FOLDERNUM );
			} );
		}

		/// <summary>
		/// Empty because foldernum is neither primary nor given a MaxNumKey; callers supply the
		/// number.
		/// </summary>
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
			// IsPrimary is false, so uniqueness comes only from the index on the next line, not
			// from a key.
			var foldernum = new Meldanix.Data.ColumnDefinition( "foldernum", Meldanix.Data.DataType.Int ); foldernum.Property = "_foldernum"; foldernum.IsPrimary = false; foldernum.IsIdentity = false; foldernum.MaxNumKey = 0;
			// The unique index foldergroup_2 on foldernum is stored in
			// DbSpace.PreferredFolderPermissionsIndexDbSpace, apart from the table's own
			// FolderPermDataPrimaryDbSpace. A second row with the same foldernum, for example 40
			// twice, would break this unique index.
			var foldergroup_2 = new Meldanix.Data.IndexDefinition( "foldergroup_2", new Meldanix.Data.ColumnDefinition[] { foldernum }, DbSpace.PreferredFolderPermissionsIndexDbSpace ); foldergroup_2.IsUnique = true;
			// The table lists one column and one index; GetTableDefinition returns this same
			// instance for every foldergroup object.
			return new Meldanix.Data.TableDefinition( "foldergroup", new Meldanix.Data.ColumnDefinition[] { foldernum }, new Meldanix.Data.IndexDefinition[] { foldergroup_2 }, DbSpace.FolderPermDataPrimaryDbSpace, typeof( foldergroup ), "dranerel" );
		}
	}
} // end of root namespace
