/*
 * Maps the mpchannelstatus table onto a serializable data object whose rows pair a channel number
 * with an origin number, a user number, a computer name and a status value. It follows the same
 * layout as the other table classes: backing fields, setters routed through setFieldIfDifferent,
 * Columns entries built against the static _tableDef, name constants and a map action. No column
 * is primary and SetMaxnumKey does nothing, so no key is generated for these rows. Its single
 * index is on mpchannelnum.
 */
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[global::System.Serializable] public sealed class
		mpchannelstatus : global::Meldanix.Data.DataObject
	{
		/* Constructors */
		public mpchannelstatus () {}
		/* End of Constructors */

		/* Properties */
		private long _mpchannelnum;
		/// <summary>
		/// Every numeric field starts at 0; none of them is treated as a key by this class.
		/// </summary>
		private long _mporiginnum;
		private long _usernum;
		/// <summary>
		/// status is a raw long, and this class gives its values no meaning or range.
		/// </summary>
		private long _status;
		/// <summary>
		/// Starts from the shared default string; initTableDef declares it as char of 50, and the
		/// setter applies no length check.
		/// </summary>
		private string _computername = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/* Column: mpchannelnum */
		public long mpchannelnum
		{
			get
			{
				return _mpchannelnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mpchannelnum, value, "mpchannelnum");
			}
		}

		/* Column: mporiginnum */
		public long mporiginnum
		{
			get
			{
				return _mporiginnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mporiginnum, value, "mporiginnum");
			}
		}

		/* Column: usernum */
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");
			}
		}

		/* Column: computername */
		public string computername
		{
			get
			{
				return _computername;
			}
			set
			{
				setFieldIfDifferent<string>(ref _computername, value, "computername");
			}
		}

		/* Column: status */
		public long status
		{
			get
			{
				return _status;
			}
			set
			{
				setFieldIfDifferent<long>(ref _status, value, "status");
			}
		}
		/* End of Properties */

		/* Columns Class */
		public static class Columns
		{
			/// <summary>
			/// Reading any entry here first runs mpchannelstatus's static initializer, so _tableDef
			/// is built before these entries are created.
			/// </summary>
			public static readonly IntegerColumn MPCHANNELNUM = DatabaseColumn.Create<IntegerColumn>("mpchannelnum", _tableDef);
			public static readonly IntegerColumn MPORIGINNUM = DatabaseColumn.Create<IntegerColumn>("mporiginnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn COMPUTERNAME = DatabaseColumn.Create<CharColumn>("computername", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

			/// <summary>
			/// Same order as the columns array and map action: channel, origin, user, computer
			/// name, status.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				MPCHANNELNUM,
				MPORIGINNUM,
				USERNUM,
				COMPUTERNAME,
				STATUS});
		}
		/* End of Columns Class */

		/* ColumnNames Class */
		public static class ColumnNames
		{
			public const string MPCHANNELNUM = "mpchannelnum";
			public const string MPORIGINNUM = "mporiginnum";
			public const string USERNUM = "usernum";
			public const string COMPUTERNAME = "computername";
			public const string STATUS = "status";
		}
		/* End of ColumnNames Class */

		/* DataObject Overrides/Implemented Interfaces/Other functions */
		[global::System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition() {return _tableDef;}
		private static string _tableName;
		public static string TableName
		{
		  	get
		  	{
				if(_tableName == null){
					// Cached on first read; yields "mpchannelstatus", matching the literal table
					// name in initTableDef.
					_tableName = typeof(mpchannelstatus).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds each field of this instance by reference to its Columns entry, in column-array
			// order.
			builder.SetMapAction(new global::System.Action<IDataObjectMapper>(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _mpchannelnum, Columns.MPCHANNELNUM);
					objectMapper.MapColumn(ref _mporiginnum, Columns.MPORIGINNUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _computername, Columns.COMPUTERNAME);
					objectMapper.MapColumn(ref _status, Columns.STATUS);
				}));
		}
		
		/// <summary>
		/// Left empty: with no primary column there is no key to fill, so a row keeps whatever
		/// mpchannelnum the caller set, including 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef ()
		{
			// Five slots for five columns; the count must change together with the assignments
			// below.
			ColumnDefinition[] columns = new ColumnDefinition[5];
			 ColumnDefinition col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpchannelnum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mpchannelnum";
			  // IsPrimary is false here and on every other column, so this definition declares no
			  // primary key; mpchannelnum is only indexed.
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[0] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mporiginnum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mporiginnum";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[1] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_usernum";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[2] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("computername", global::Meldanix.Data.DataType.TypeChar, 50);
			  col.Property = "_computername";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[3] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("status", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_status";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[4] = col;
			IndexDefinition[] indexes = new IndexDefinition[1];
			  // The sole index, on mpchannelnum, does not set IsUnique, so several status rows may
			  // share a channel number as far as this definition states. The index and table sit
			  // in DbSpace.hsiloose, while the final string argument is "dranerel", like the other
			  // tables.
			  indexes[0] = new global::Meldanix.Data.IndexDefinition("mpchannelstatus1", new global::Meldanix.Data.ColumnDefinition[]{columns[0]}, DbSpace.hsiloose);
			return new TableDefinition("mpchannelstatus", columns, indexes, DbSpace.hsiloose, typeof(mpchannelstatus), "dranerel");
		}
		/* End of DataObject Overrides/Implemented Interfaces/Other functions */
	}
}
