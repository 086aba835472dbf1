/*
 * Maps a row of relationreport, a named record of nine columns keyed by reportnum, onto a
 * serializable DataObject. A static TableDefinition built once by initTableDef is shared by all
 * instances, the nested Columns class wraps it in typed columns and ColumnNames gives the raw
 * names. InitializeColumns binds the fields directly for loading, while setters route changes
 * through setFieldIfDifferent. SetMaxnumKey fills reportnum from KeyGenerator when it is still 0,
 * so a caller wanting a generated key calls it with a data source name before the row needs its
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed class relationreport : DataObject
	{
		private long _reportnum;
		/// <summary>
		/// Starts at the shared string default from Common.Default; the long fields all start at 0,
		/// which matters for reportnum in SetMaxnumKey.
		/// </summary>
		private string _reportname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _baseitemtypenum;
		private long _relitemtypenum;
		private long _reportflags;
		private long _codekeytypenum;
		private long _statuskeytypenum;
		private long _envelopenum;
		private long _lcnum;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition.
			return _tableDef;
		}
		// Properties
		public long reportnum
		{
			get
			{
				return _reportnum;
			}
			set
			{
				// Passes the field by reference with the column name from initTableDef;
				// SetMaxnumKey also assigns through this setter.
				this.setFieldIfDifferent(ref _reportnum, value, "reportnum");
			}
		}
		public string reportname
		{
			get
			{
				return _reportname;
			}
			set
			{
				this.setFieldIfDifferent(ref _reportname, value, "reportname");
			}
		}
		public long baseitemtypenum
		{
			get
			{
				return _baseitemtypenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _baseitemtypenum, value, "baseitemtypenum");
			}
		}
		public long relitemtypenum
		{
			get
			{
				return _relitemtypenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _relitemtypenum, value, "relitemtypenum");
			}
		}
		public long reportflags
		{
			get
			{
				return _reportflags;
			}
			set
			{
				// Stored as one integer; this class defines no individual flag values.
				this.setFieldIfDifferent(ref _reportflags, value, "reportflags");
			}
		}
		public long codekeytypenum
		{
			get
			{
				return _codekeytypenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _codekeytypenum, value, "codekeytypenum");
			}
		}
		public long statuskeytypenum
		{
			get
			{
				return _statuskeytypenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _statuskeytypenum, value, "statuskeytypenum");
			}
		}
		public long envelopenum
		{
			get
			{
				return _envelopenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _envelopenum, value, "envelopenum");
			}
		}
		public long lcnum
		{
			get
			{
				return _lcnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _lcnum, value, "lcnum");
			}
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn REPORTNUM =
				DatabaseColumn.Create<IntegerColumn>("reportnum", _tableDef);
			public static readonly CharColumn REPORTNAME =
				DatabaseColumn.Create<CharColumn>("reportname", _tableDef);
			public static readonly IntegerColumn BASEITEMTYPENUM =
				DatabaseColumn.Create<IntegerColumn>("baseitemtypenum", _tableDef);
			public static readonly IntegerColumn RELITEMTYPENUM =
				DatabaseColumn.Create<IntegerColumn>("relitemtypenum", _tableDef);
			public static readonly IntegerColumn REPORTFLAGS =
				DatabaseColumn.Create<IntegerColumn>("reportflags", _tableDef);
			public static readonly IntegerColumn CODEKEYTYPENUM =
				DatabaseColumn.Create<IntegerColumn>("codekeytypenum", _tableDef);
			public static readonly IntegerColumn STATUSKEYTYPENUM =
				DatabaseColumn.Create<IntegerColumn>("statuskeytypenum", _tableDef);
			public static readonly IntegerColumn ENVELOPENUM =
				DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
			public static readonly IntegerColumn LCNUM =
				DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			/// <summary>
			/// Must stay after the nine column fields, because static fields initialize in
			/// declaration order and an earlier All would capture nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REPORTNUM, REPORTNAME, BASEITEMTYPENUM,
				RELITEMTYPENUM, REPORTFLAGS, CODEKEYTYPENUM, STATUSKEYTYPENUM, ENVELOPENUM, LCNUM });
		}
		public static class ColumnNames
		{
			public const string REPORTNUM = "reportnum";
			public const string REPORTNAME = "reportname";
			public const string BASEITEMTYPENUM = "baseitemtypenum";
			public const string RELITEMTYPENUM = "relitemtypenum";
			public const string REPORTFLAGS = "reportflags";
			public const string CODEKEYTYPENUM = "codekeytypenum";
			public const string STATUSKEYTYPENUM = "statuskeytypenum";
			public const string ENVELOPENUM = "envelopenum";
			public const string LCNUM = "lcnum";
		}
		/// <summary>
		/// Retrieves the table name from the name of the class that implements the DataObject.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(relationreport).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields reach the mapper by reference, so loaded values, including reportnum, skip
			// the setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
				objectMapper.MapColumn(ref _reportname, Columns.REPORTNAME);
				objectMapper.MapColumn(ref _baseitemtypenum, Columns.BASEITEMTYPENUM);
				objectMapper.MapColumn(ref _relitemtypenum, Columns.RELITEMTYPENUM);
				objectMapper.MapColumn(ref _reportflags, Columns.REPORTFLAGS);
				objectMapper.MapColumn(ref _codekeytypenum, Columns.CODEKEYTYPENUM);
				objectMapper.MapColumn(ref _statuskeytypenum, Columns.STATUSKEYTYPENUM);
				objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only 0 counts as unset: a new object starts at 0 and gets a generated number here,
			// while one whose reportnum is 15 keeps 15, and calling again after generation changes
			// nothing.
			if( reportnum == 0 )
			{
				// Assigns through the reportnum property so the new key passes through
				// setFieldIfDifferent like any caller assignment; the data source name and
				// LegacyKeys.RelReport are forwarded to the generator.
				reportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RelReport);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returns false even though SetMaxnumKey can generate a key.
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// Array slots matter: the index below picks reportnum as slot 0, so reordering this
			// array changes what it covers.
			var columns = new ColumnDefinition[9];
			// reportnum is the single primary column, not an identity column, and the only column
			// here with a nonzero MaxNumKey.
			columns[0] = new ColumnDefinition("reportnum", DataType.Integer)
			{
				Property = "_reportnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 54
			};
			// reportname is the only text column, limited to 80 characters.
			columns[1] = new ColumnDefinition("reportname", DataType.VarChar, 80)
			{
				Property = "_reportname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[2] = new ColumnDefinition("baseitemtypenum", DataType.Integer)
			{
				Property = "_baseitemtypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[3] = new ColumnDefinition("relitemtypenum", DataType.Integer)
			{
				Property = "_relitemtypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[4] = new ColumnDefinition("reportflags", DataType.Integer)
			{
				Property = "_reportflags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[5] = new ColumnDefinition("codekeytypenum", DataType.Integer)
			{
				Property = "_codekeytypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[6] = new ColumnDefinition("statuskeytypenum", DataType.Integer)
			{
				Property = "_statuskeytypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[7] = new ColumnDefinition("envelopenum", DataType.Integer)
			{
				Property = "_envelopenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[8] = new ColumnDefinition("lcnum", DataType.Integer)
			{
				Property = "_lcnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var indexes = new IndexDefinition[1];
			// The single index covers reportnum alone, the key column, in DbSpace.Data like the
			// table.
			indexes[0] = new IndexDefinition("relationreport1", new[] { columns[0] }, DbSpace.Data);
			return new TableDefinition("relationreport", columns, indexes, DbSpace.Data, typeof(relationreport), "dranerel");
		}
	} // relationreport
}
