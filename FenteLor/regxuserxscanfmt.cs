/*
 * Maps a row of regxuserxscanfmt, three integer columns registernum, usernum and scanformatnum
 * that together form the primary key, onto a serializable DataObject. A static TableDefinition
 * built once by initTableDef is shared by all instances and declares no indexes. The nested
 * Columns class wraps the definition in typed columns and ColumnNames gives the raw names; setters
 * route changes through setFieldIfDifferent, while InitializeColumns binds fields directly for
 * loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed class regxuserxscanfmt : DataObject
	{
		private long _registernum;
		private long _usernum;
		private long _scanformatnum;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition.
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
				// Passes the field by reference with the column name from initTableDef; the other
				// setters follow the same pattern.
				this.setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _usernum, value, "usernum");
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
			public static readonly IntegerColumn USERNUM =
				DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn SCANFORMATNUM =
				DatabaseColumn.Create<IntegerColumn>("scanformatnum", _tableDef);
			/// <summary>
			/// Must stay after the three column fields, since static fields initialize in
			/// declaration order and an earlier All would capture nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REGISTERNUM, USERNUM, SCANFORMATNUM });
		}
		public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string USERNUM = "usernum";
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
					_tableName = typeof(regxuserxscanfmt).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields go to the mapper by reference, so loading skips the property setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _scanformatnum, Columns.SCANFORMATNUM);
			});
		}

		/// <summary>
		/// All key values come from the caller; nothing is generated here and unset keys stay 0.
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
			// All three columns are primary, so a row is unique only as a whole (registernum,
			// usernum, scanformatnum) triple.
			var columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("registernum", DataType.Integer)
			{
				Property = "_registernum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[1] = new ColumnDefinition("usernum", DataType.Integer)
			{
				Property = "_usernum",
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
			// An empty array rather than null, so the definition lists zero indexes and lookups
			// rest on the primary key alone.
			var indexes = new IndexDefinition[0];
			return new TableDefinition("regxuserxscanfmt", columns, indexes, DbSpace.Data, typeof(regxuserxscanfmt), "dranerel");
		}
	} // regxuserxscanfmt
}
