/*
 * Maps the mpencoderxdistserver table, a link row with two long columns that pairs an mpencodernum
 * with a mpdistservernum. Setters pass the field and column name to setFieldIfDifferent. The
 * static definition built by initTableDef backs GetTableDefinition and the Columns descriptors,
 * and InitializeColumns binds both fields to those descriptors. Neither column is primary and
 * SetMaxnumKey is empty, so both values stay 0 until the caller sets them.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class mpencoderxdistserver : DataObject
	{
		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long mpencodernum
		{
			get { return _mpencodernum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpencodernum, value, "mpencodernum");
#pragma warning restore CS0618 
			}
		}
		private long _mpencodernum;

		public long mpdistservernum
		{
			get { return _mpdistservernum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mpdistservernum, value, "mpdistservernum");
#pragma warning restore CS0618 
			}
		}
		private long _mpdistservernum;

		#endregion // Properties


		#region Member Variables
		/// <summary>
		/// Caches the type name, "mpencoderxdistserver", which matches the table name in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpencoderxdistserver).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;
		#endregion // Member Variables


		#region Constructors
		public mpencoderxdistserver()
		{
		}

		#endregion // Constructors


		#region Methods
		/// <summary>
		/// Binds both fields by reference, encoder first and then the distribution server, matching
		/// the order in initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
#pragma warning disable CS0618 // Type member is obsolete
				objectMapper.MapColumn(ref _mpencodernum, Columns.MPENCODERNUM);
				objectMapper.MapColumn(ref _mpdistservernum, Columns.MPDISTSERVERNUM);
#pragma warning restore CS0618 // Type member is obsolete
			});
		}

		/// <summary>
		/// Reading these fields triggers the outer type's static initializer, so _tableDef is set
		/// before the descriptors use it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPENCODERNUM = DatabaseColumn.Create<IntegerColumn>("mpencodernum", mpencoderxdistserver._tableDef);
			public static readonly IntegerColumn MPDISTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("mpdistservernum", mpencoderxdistserver._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(MPENCODERNUM, MPDISTSERVERNUM);
		}

		public static class ColumnNames
		{
			public const string MPENCODERNUM = "mpencodernum";
			public const string MPDISTSERVERNUM = "mpdistservernum";
		}


		/// <summary>
		/// Left empty because neither column is primary or has a nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			//No max num key.
		}

		public override bool UseNonStandardKeyGeneration => false;

		#endregion // Methods


		#region Initialize Table Definition
		// Reduces need to boilerplate this code
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[2];
			columnDefinitions[0] = new ColumnDefinition("mpencodernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[0].Property="_mpencodernum";
			columnDefinitions[0].IsPrimary=false;
			columnDefinitions[0].IsIdentity=false;
			columnDefinitions[0].MaxNumKey=0;
			columnDefinitions[1] = new ColumnDefinition("mpdistservernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[1].Property="_mpdistservernum";
			columnDefinitions[1].IsPrimary=false;
			columnDefinitions[1].IsIdentity=false;
			columnDefinitions[1].MaxNumKey=0;
			DbSpace DefaultDbSpace = DbSpace.Default;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// A composite index over both columns with IsUnique not set, so this definition does
			// not itself block a repeated pair.
			indexDefinitions[0] = new IndexDefinition("mpencoderxdistserver1",new ColumnDefinition[]{columnDefinitions[0],columnDefinitions[1]},DefaultDbSpace);
			return new TableDefinition("mpencoderxdistserver",columnDefinitions,indexDefinitions,DefaultDbSpace,typeof(mpencoderxdistserver),"dranerel");
		}
		#endregion // Initialize Table Definition
	}
}
