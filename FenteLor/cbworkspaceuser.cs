/*
 * Maps one integer column, workspacenum, onto a long field for a record type whose table has no
 * primary key, no indexes and no generated numbers. initTableDef builds the table definition once,
 * and both the Columns descriptors and GetTableDefinition use it. InitializeColumns binds the
 * field to its column by reference, so the mapper reads and writes _workspacenum directly, while
 * outside code goes through the property.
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
	public sealed class cbworkspaceuser : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading any member of Columns first runs the outer class's static initializer, so
			/// _tableDef already holds initTableDef's result when this descriptor is created.
			/// </summary>
			public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>( "workspacenum", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( WORKSPACENUM );
		}

		public static class ColumnNames
		{
			public const string WORKSPACENUM = "workspacenum";
		}

		private long _workspacenum;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long workspacenum
		{
			get { return _workspacenum; }
			// The name passed here is the same string as the column name in initTableDef and
			// ColumnNames, so keep all three in step when renaming.
			set { setFieldIfDifferent(ref _workspacenum, value, "workspacenum"); }
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		static string _tableName = null;

		public static string TableName
		{
			get
			{
				// Caches the type's own name, "cbworkspaceuser", on first read; it equals the
				// table name that initTableDef passes to TableDefinition.
				if ( _tableName == null )
				{
					_tableName = typeof( cbworkspaceuser ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _workspacenum, Columns.WORKSPACENUM );
			} );
		}

		/// <summary>
		/// Does nothing for this type: its only column is not primary and has MaxNumKey 0, so no
		/// key number is filled in.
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
			var workspacenum = new Meldanix.Data.ColumnDefinition( "workspacenum", Meldanix.Data.DataType.Int ); workspacenum.Property = "_workspacenum"; workspacenum.IsPrimary = false; workspacenum.IsIdentity = false; workspacenum.MaxNumKey = 0;
			return new Meldanix.Data.TableDefinition( "cbworkspaceuser", new Meldanix.Data.ColumnDefinition[] { workspacenum }, new Meldanix.Data.IndexDefinition[] {  }, DbSpace.NoneDbSpace, typeof( cbworkspaceuser ), "dranerel" );
		}
	}
} // end of root namespace
