/*
 * Binds rows of the extdfcydoctype table to objects with three fields, using the same pattern as
 * extdfcydata: a static table definition, typed column handles built from it, and a map action
 * that ties each field to its column by reference. Unlike that table, extdoctypenum is the primary
 * key and is backed by a unique index. SetMaxnumKey fills this key from KeyGenerator when it still
 * holds the default number.
 */
using System;

namespace FenteLor
{
	/// Auto generated class for table extdfcydoctype

	[Serializable]
	public sealed class extdfcydoctype : Meldanix.Data.DataObject
	{
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Primary key; it stays at the default number until a caller sets it or SetMaxnumKey
		/// generates one.
		/// </summary>
		private long _extdoctypenum = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long extdoctypenum
		{
			get
			{
				 return _extdoctypenum; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdoctypenum, value, "extdoctypenum"); 
			}
		}

		private string _extdoctypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extdoctypename
		{
			get
			{
				 return _extdoctypename; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdoctypename, value, "extdoctypename"); 
			}
		}

		private string _extdfcydoctypeid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extdfcydoctypeid
		{
			get
			{
				 return _extdfcydoctypeid; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdfcydoctypeid, value, "extdfcydoctypeid"); 
			}
		}


		public extdfcydoctype()
		{
		}

		private static string _tableName = null;

		/// <summary>  Gets the name of the table. </summary>
		public static string TableName
		{
			get
			{
				// Yields "extdfcydoctype" from the type name and caches it after the first read.
				if (_tableName == null)
				{
					_tableName = typeof(extdfcydoctype).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._extdoctypenum, Columns.EXTDOCTYPENUM);
				objectMapper.MapColumn(ref this._extdoctypename, Columns.EXTDOCTYPENAME);
				objectMapper.MapColumn(ref this._extdfcydoctypeid, Columns.EXTDFCYDOCTYPEID);
			} );
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a key still equal to the default is replaced, so a key that was set explicitly
			// or generated by an earlier call survives repeated calls. The new value is assigned
			// through the property, so it goes through setFieldIfDifferent like any other change.
			if (this.extdoctypenum == FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER)
			{
				this.extdoctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtDocTypeNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("extdoctypenum", Meldanix.Data.DataType.Number)
				{
					// Marked primary with a nonzero MaxNumKey, unlike every column of extdfcydata;
					// the remaining two columns are plain Char fields of 50 and 20 characters.
					Property = "_extdoctypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 439,
				},
				new Meldanix.Data.ColumnDefinition("extdoctypename", Meldanix.Data.DataType.Char, 50)
				{
					Property = "_extdoctypename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extdfcydoctypeid", Meldanix.Data.DataType.Char, 20)
				{
					Property = "_extdfcydoctypeid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Unique index on columns[0], extdoctypenum; both the index and the table are placed
			// in the INDEX space, whereas extdfcydata uses DATA.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("extdfcydoctype1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.INDEX) { IsUnique = true },
			};
			return new Meldanix.Data.TableDefinition("extdfcydoctype", columns, indexes, Meldanix.Data.DbSpace.INDEX, typeof(extdfcydoctype), "dranerel");
		}

		/// Contains definitions for columns on the table 'extdfcydoctype'</summary>
		public static class Columns
		{
			/// <summary>
			/// The handles resolve against _tableDef by name, and All below must stay after them
			/// because static fields initialize in text order.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn EXTDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extdoctypenum", extdfcydoctype._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTDOCTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extdoctypename", extdfcydoctype._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTDFCYDOCTYPEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extdfcydoctypeid", extdfcydoctype._tableDef);

			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				extdfcydoctype.Columns.EXTDOCTYPENUM,
				extdfcydoctype.Columns.EXTDOCTYPENAME,
				extdfcydoctype.Columns.EXTDFCYDOCTYPEID});
		}

		/// Contains string constants for the columns. </summary>
		public static class ColumnNames
		{
			public const string EXTDOCTYPENUM = "extdoctypenum";

			public const string EXTDOCTYPENAME = "extdoctypename";

			public const string EXTDFCYDOCTYPEID = "extdfcydoctypeid";
		}
	}
}
