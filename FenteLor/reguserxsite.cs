/*
 * Maps a row of reguserxsite, pairing a registernum with a site code of up to 10 characters, onto
 * a serializable DataObject. Neither column is marked primary, and the shared static
 * TableDefinition from initTableDef places the table and its single index in DbSpace.DataInd.
 * Setters route changes through setFieldIfDifferent, while InitializeColumns binds the fields
 * directly for loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed class reguserxsite : DataObject
	{
		private long _registernum;
		/// <summary>
		/// Starts at the shared string default from Common.Default rather than the CLR default.
		/// </summary>
		private string _sitecode = Common.Default.ONBASE_DEFAULT_STRING;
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
				this.setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}
		public string sitecode
		{
			get
			{
				return _sitecode;
			}
			set
			{
				this.setFieldIfDifferent(ref _sitecode, value, "sitecode");
			}
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn REGISTERNUM =
				DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly CharColumn SITECODE =
				DatabaseColumn.Create<CharColumn>("sitecode", _tableDef);
			/// <summary>
			/// Must stay after the two column fields, because static fields initialize in
			/// declaration order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REGISTERNUM, SITECODE });
		}
		public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string SITECODE = "sitecode";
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
					_tableName = typeof(reguserxsite).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				// The mapper writes both fields by reference, bypassing the setters.
				objectMapper.MapColumn(ref _sitecode, Columns.SITECODE);
			});
		}

		/// <summary>
		/// No key is generated; registernum keeps whatever the caller set.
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
			// Neither column is marked primary, so this definition declares no key and the same
			// registernum may appear with several site codes.
			var columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("registernum", DataType.Integer)
			{
				Property = "_registernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[1] = new ColumnDefinition("sitecode", DataType.VarChar, 10)
			{
				Property = "_sitecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var indexes = new IndexDefinition[1];
			// Both this index and the table use DbSpace.DataInd rather than DbSpace.Data.
			indexes[0] = new IndexDefinition("reguserxsite1", new[] { columns[0] }, DbSpace.DataInd);
			return new TableDefinition("reguserxsite", columns, indexes, DbSpace.DataInd, typeof(reguserxsite), "dranerel");
		}
	} // reguserxsite
}
