/*
 * Maps a row of reguserxscanfmt, three integer columns that together form the primary key, onto a
 * serializable DataObject. A static TableDefinition built once by initTableDef is shared by all
 * instances; the nested Columns class wraps it in typed columns and ColumnNames gives the raw
 * names. Setters route changes through setFieldIfDifferent, while InitializeColumns binds the
 * fields directly for loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed class reguserxscanfmt : DataObject
	{
		private long _registernum;
		private long _scanqueuenum;
		private long _scanformatnum;
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		// Properties
		public long registernum
		{
			get
			{
				return _registernum;
			}
			set
			{
				// Passes the field by reference with the column name used in initTableDef; the
				// other two setters do the same.
				this.setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}
		public long scanqueuenum
		{
			get
			{
				return _scanqueuenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _scanqueuenum, value, "scanqueuenum");
			}
		}
		public long scanformatnum
		{
			get
			{
				return _scanformatnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _scanformatnum, value, "scanformatnum");
			}
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn REGISTERNUM =
				DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn SCANQUEUENUM =
				DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
			public static readonly IntegerColumn SCANFORMATNUM =
				DatabaseColumn.Create<IntegerColumn>("scanformatnum", _tableDef);
			/// <summary>
			/// Must stay after the three column fields, since static fields initialize in
			/// declaration order and an earlier All would hold nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REGISTERNUM, SCANQUEUENUM, SCANFORMATNUM });
		}
		public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string SCANQUEUENUM = "scanqueuenum";
			public const string SCANFORMATNUM = "scanformatnum";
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
					_tableName = typeof(reguserxscanfmt).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields reach the mapper by reference, so loaded values skip the property setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
				objectMapper.MapColumn(ref _scanformatnum, Columns.SCANFORMATNUM);
			});
		}

		/// <summary>
		/// All three key columns come from the caller; nothing is generated and an unset key stays
		/// 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Do nothing by default.
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// All three columns are primary, so a row is identified only by the full (registernum,
			// scanqueuenum, scanformatnum) triple, and one register and queue may appear with
			// several scan formats.
			var columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("registernum", DataType.Integer)
			{
				Property = "_registernum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[1] = new ColumnDefinition("scanqueuenum", DataType.Integer)
			{
				Property = "_scanqueuenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[2] = new ColumnDefinition("scanformatnum", DataType.Integer)
			{
				Property = "_scanformatnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var indexes = new IndexDefinition[1];
			// The single index covers registernum alone, picked by array slot 0, so reordering the
			// columns array would change it.
			indexes[0] = new IndexDefinition("reguserxscanfmt1", new[] { columns[0] }, DbSpace.Data);
			return new TableDefinition("reguserxscanfmt", columns, indexes, DbSpace.Data, typeof(reguserxscanfmt), "dranerel");
		}
	} // reguserxscanfmt
}
