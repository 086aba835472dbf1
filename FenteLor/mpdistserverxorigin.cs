/*
 * Maps the mpdistserverxorigin table, which pairs a mpdistservernum with a mporiginnum in a row of
 * two long columns. Each setter passes its field and column name to setFieldIfDifferent. The
 * static definition from initTableDef backs both GetTableDefinition and the Columns descriptors,
 * and InitializeColumns binds the two fields to those descriptors. Neither column is primary and
 * SetMaxnumKey does nothing, so both values stay 0 unless the caller sets them.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class mpdistserverxorigin : DataObject
	{
		#region Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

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

		public long mporiginnum
		{
			get { return _mporiginnum; }
			set
			{
#pragma warning disable CS0618
				setFieldIfDifferent<long>(ref _mporiginnum, value, "mporiginnum");
#pragma warning restore CS0618 
			}
		}
		private long _mporiginnum;

		#endregion // Properties


		#region Member Variables
		/// <summary>
		/// Caches the type name, "mpdistserverxorigin", which matches the table name given in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mpdistserverxorigin).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;
		#endregion // Member Variables


		#region Constructors
		public mpdistserverxorigin()
		{
		}

		#endregion // Constructors


		#region Methods
		/// <summary>
		/// Binds the two fields to their descriptors through ref access, in the same order
		/// initTableDef defines them.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
#pragma warning disable CS0618 // Type member is obsolete
				objectMapper.MapColumn(ref _mpdistservernum, Columns.MPDISTSERVERNUM);
				objectMapper.MapColumn(ref _mporiginnum, Columns.MPORIGINNUM);
#pragma warning restore CS0618 // Type member is obsolete
			});
		}

		/// <summary>
		/// Accessing these fields first runs the outer type's static initializer, so _tableDef
		/// exists before the descriptors are created from it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MPDISTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("mpdistservernum", mpdistserverxorigin._tableDef);
			public static readonly IntegerColumn MPORIGINNUM = DatabaseColumn.Create<IntegerColumn>("mporiginnum", mpdistserverxorigin._tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(MPDISTSERVERNUM, MPORIGINNUM);
		}

		public static class ColumnNames
		{
			public const string MPDISTSERVERNUM = "mpdistservernum";
			public const string MPORIGINNUM = "mporiginnum";
		}


		/// <summary>
		/// Left empty because no column here is primary or carries a nonzero MaxNumKey.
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
			// Both columns are non-primary with MaxNumKey 0, so a row of this table gets no
			// generated key.
			columnDefinitions[0] = new ColumnDefinition("mpdistservernum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[0].Property="_mpdistservernum";
			columnDefinitions[0].IsPrimary=false;
			columnDefinitions[0].IsIdentity=false;
			columnDefinitions[0].MaxNumKey=0;
			columnDefinitions[1] = new ColumnDefinition("mporiginnum",Meldanix.Data.DataType.INTEGER);
			columnDefinitions[1].Property="_mporiginnum";
			columnDefinitions[1].IsPrimary=false;
			columnDefinitions[1].IsIdentity=false;
			columnDefinitions[1].MaxNumKey=0;
			DbSpace DefaultDbSpace = DbSpace.Default;
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// One composite index over both columns. IsUnique is not set here, unlike the key
			// index on mpdistserver.
			indexDefinitions[0] = new IndexDefinition("mpdistserverxorigin1",new ColumnDefinition[]{columnDefinitions[0],columnDefinitions[1]},DefaultDbSpace);
			return new TableDefinition("mpdistserverxorigin",columnDefinitions,indexDefinitions,DefaultDbSpace,typeof(mpdistserverxorigin),"dranerel");
		}
		#endregion // Initialize Table Definition
	}
}
