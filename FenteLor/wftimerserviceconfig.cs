using System;
using System.IO;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	[global::System.SerializableAttribute()]
	public sealed class wftimerserviceconfig: DataObject
	{
		#region addl columns
		#endregion

		#region addl data members
		#endregion

		#region addl properties

		public string domain
		{
			get { return _domain; }
			set { setFieldIfDifferent( ref _domain, value, ColumnNames.DOMAIN ); }
		}

		/// <summary>
		/// NOTE: (C# NAMES CONVERTED TO AVOID NAMING CONFLICTS WITH PERSISTENT OBJECT - DO NOT DELETE THIS NOTE)<br />
		/// 
		/// Contained in these indexes:
		/// none
		/// </summary>
		public string wfmachinename
		{
			get { return _wfmachinename; }
			set { setFieldIfDifferent( ref _wfmachinename, value, ColumnNames.WFMACHINENAME ); }
		}

		public long statenum
		{
			get { return _statenum; }
			set { setFieldIfDifferent( ref _statenum, value, ColumnNames.STATENUM ); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, ColumnNames.FLAGS ); }
		}

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( wftimerserviceconfig ).Name;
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
			public readonly static CharColumn DOMAIN = Meldanix.Data.DatabaseColumn.Create<CharColumn>( ColumnNames.DOMAIN, _tableDef );
			public readonly static CharColumn WFMACHINENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>( ColumnNames.WFMACHINENAME, _tableDef );
			public readonly static IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.STATENUM, _tableDef );
			public readonly static IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
			
			public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create( DOMAIN, WFMACHINENAME, STATENUM, FLAGS );
		}

		/// <summary>
		/// Name constants for all the columns in this table.
		/// </summary>
		public static class ColumnNames
		{
			public const string DOMAIN = "domain";
			public const string WFMACHINENAME = "wfmachinename";
			public const string STATENUM = "statenum";
			public const string FLAGS = "flags";
		}
		#endregion

		#region other table / misc info

		[global::System.NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();
		private string _domain = Common.Default.ONBASE_DEFAULT_STRING;
		private string _wfmachinename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _statenum;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
				objectMapper.MapColumn(ref _wfmachinename, Columns.WFMACHINENAME);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
			var columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition( "domain", DataType.Char, 255 );
			columns[0].Property = "_domain";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition( "wfmachinename", DataType.Char, 50 );
			columns[1].Property = "_wfmachinename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition( "statenum", DataType.Integer );
			columns[2].Property = "_statenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition( "flags", DataType.Integer );
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			//Note that there are no custom index definitions for this table

			return new TableDefinition( "wftimerserviceconfig", columns, new IndexDefinition[  ] { }, DbSpace.WorkFlow, typeof(wftimerserviceconfig), "dranerel" );
		}
		#endregion

	}
}
