/*
 * Maps the meddptxuser table, which pairs a usernum with a dptnum and carries a flags value, to a
 * Meldanix.Data object. As in the other table classes, initTableDef builds one shared static
 * TableDefinition, the Columns objects are created from it, and a map action binds the fields by
 * reference. Unlike meddepartment and medfacility, nothing here generates a key. Both key values
 * stay at their default of 0 unless the caller assigns them.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>"meddptxuser" DataObject definition</summary>
	[Serializable]
	public sealed class meddptxuser : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>Column definitions that map to the local properties</summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn DPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DPTNUM, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{USERNUM, DPTNUM, FLAGS});
		}

		/// <summary>String column name constants used by quoted queries</summary>
		public static class ColumnNames
		{
			public const string USERNUM = @"usernum";
			public const string DPTNUM = @"dptnum";
			public const string FLAGS = @"flags";
		}

		/// <summary>"usernum" true value for for member _usernum</summary>
		private long _usernum;

		/// <summary>"meddptxuser" true value for table name.</summary>
		private static string _tableName;

		/// <summary>"usernum" property</summary>
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		/// <summary>"dptnum" true value for for member _dptnum</summary>
		private long _dptnum;

		/// <summary>"dptnum" property</summary>
		public long dptnum
		{
			get { return _dptnum; }
			set { setFieldIfDifferent(ref _dptnum, value, "dptnum"); }
		}

		/// <summary>"flags" true value for for member _flags</summary>
		private long _flags;

		/// <summary>"flags" property</summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>"meddptxuser" true value for table name.</summary>
		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
				    _tableName = typeof(meddptxuser).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					// Fields are bound by ref in the same order as Columns.All and the
					// ColumnDefinition array, so loads and saves skip the property setters.
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);

					objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);

					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}

		/// <summary>
		/// Left empty, so a new row keeps usernum and dptnum at 0 unless the caller sets them.
		/// Neither key column has a MaxNumKey, and UseNonStandardKeyGeneration is false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition usernum = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Int64);
			usernum.Property = "_usernum";
			// usernum and dptnum are both marked primary, so the key is the pair. A given user can
			// appear once for each distinct dptnum, but not twice with the same one.
			usernum.IsPrimary = true;
			usernum.IsIdentity = false;
			usernum.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition dptnum = new Meldanix.Data.ColumnDefinition("dptnum", Meldanix.Data.DataType.Int64);
			dptnum.Property = "_dptnum";
			dptnum.IsPrimary = true;
			dptnum.IsIdentity = false;
			dptnum.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int64);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = 0;
			// The only index covers usernum alone, and IsUnique is not set here, so lookups by
			// user use it while several rows per user stay allowed. dptnum has no index of its own
			// in this definition.
			Meldanix.Data.IndexDefinition meddptxuser1 = new Meldanix.Data.IndexDefinition("meddptxuser1", new Meldanix.Data.ColumnDefinition[] { usernum }, Meldanix.Data.DbSpace.Data);
			return new Meldanix.Data.TableDefinition("meddptxuser", new Meldanix.Data.ColumnDefinition[] { usernum, dptnum, flags}, new Meldanix.Data.IndexDefinition[] { meddptxuser1 }, Meldanix.Data.DbSpace.Data, typeof(meddptxuser), "dranerel");
		}


		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = meddptxuser.initTableDef();

	}	
}
