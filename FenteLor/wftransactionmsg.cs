using System;
using System.IO;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	[global::System.SerializableAttribute()]
	public sealed class wftransactionmsg: DataObject
	{
		#region addl columns
		#endregion

		#region addl data members
		#endregion

		#region addl properties

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// Transaction â€“ ID which is associated to the WFPE VALUES in the WFTransaction table This column will not be used for the work flow process.
		/// 
		/// Contained in these indexes:
		/// WFTRANSACTIONMSG1
		/// </summary>
		public long wftransactionnum
		{
			get { return _wftransactionnum; }
			set { setFieldIfDifferent( ref _wftransactionnum, value, ColumnNames.WFTRANSACTIONNUM ); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, ColumnNames.FLAGS ); }
		}

		public string wfmessage
		{
			get { return _wfmessage; }
			set { setFieldIfDifferent( ref _wfmessage, value, ColumnNames.WFMESSAGE ); }
		}

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( wftransactionmsg ).Name;
				}
				return _tableName;
			}
		}


		#endregion

		#region constructor(s)

		#endregion

		#region Columns

		/// <summary>
		/// Access DatabaseColumn objects that can be passed into Meldanix.Data DatabaseQuery methods to select specific columns.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn WFTRANSACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.WFTRANSACTIONNUM, _tableDef );
			public readonly static IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
			public readonly static CharColumn WFMESSAGE = Meldanix.Data.DatabaseColumn.Create<CharColumn>( ColumnNames.WFMESSAGE, _tableDef );
			
			public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create( WFTRANSACTIONNUM, FLAGS, WFMESSAGE );
		}

		/// <summary>
		/// Name constants for all the columns in this table.
		/// </summary>
		public static class ColumnNames
		{
			public const string WFTRANSACTIONNUM = "wftransactionnum";
			public const string FLAGS = "flags";
			public const string WFMESSAGE = "wfmessage";
		}
		#endregion

		#region other table / misc info

		[global::System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private long _wftransactionnum;
		private long _flags;
		private string _wfmessage = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _wftransactionnum, Columns.WFTRANSACTIONNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _wfmessage, Columns.WFMESSAGE);
			} );
		}

		#endregion

		#region addl methods
		#endregion

		#region iKeyable
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Indicates whether the generation of the primary key of this table is usually accomplished using <see cref="KeyGenerator"/>. If 
		/// the primary key of this table is generated from a non-standar source (e.g. a sequence), then this will return true.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region addl structure
		#endregion

		#region initTableDef (formerly known as "TableInitializer")

		/// <summary>
		/// Caution!!! This object model definition represents the repository baseline.  Modifications may cause 
		/// workflow validation to fail and/or the Configuration Checker to report that database changes
		/// are needed.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition( "wftransactionnum", DataType.Integer );
			columns[0].Property = "_wftransactionnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition( "flags", DataType.Integer );
			columns[1].Property = "_flags";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition( "wfmessage", DataType.Char, 250 );
			columns[2].Property = "_wfmessage";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			var colIndexes = new Meldanix.Data.IndexDefinition[1];
			colIndexes[0] = new Meldanix.Data.IndexDefinition( "wftransactionmsg1", new Meldanix.Data.ColumnDefinition[] { columns[0], columns[1] }, DbSpace.WorkFlowIndex );

			return new TableDefinition( "wftransactionmsg", columns, colIndexes, DbSpace.WorkFlowIndex, typeof(wftransactionmsg), "dranerel" );
		}
		#endregion

	}
}
