/*
 * Maps one record of the m2wdictionary table, with a key, a type number, a name, a description and
 * a last-update timestamp. initTableDef builds a static TableDefinition once, and the Columns
 * class and InitializeColumns both work from it. Setters send each change through
 * setFieldIfDifferent. SetMaxnumKey generates the key only while mwdictnum is 0.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Represents the dictionary entity
	/// </summary>
	[Serializable()]
	public sealed class m2wdictionary : DataObject
	{
		#region "Constructors"
		
		/// <summary>
		/// Shared by all instances and read by Columns, so the column objects and
		/// GetTableDefinition both refer to this one definition.
		/// </summary>
		[NonSerialized()]     
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
				return _tableDef;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="m2wdictionary" /> class.
		/// </summary>
		public m2wdictionary()
			: base()
		{
		}
		#endregion
		
		#region "Properties"
		
		private long _mwdictnum;
		private long _typenum;
		private string _mwdictname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mwdictdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The timestamp starts at Common.Default.ONBASE_DEFAULT_DATETIME, not at DateTime's
		/// default, and nothing in this class updates it when other fields change.
		/// </summary>
		private DateTime _lastupdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;
		
		/// <summary>
		/// Key associated with the record / object.
		/// </summary>
		public long mwdictnum
		{
			get { return _mwdictnum; }
			// The column name is passed as text and must be changed together with ColumnNames,
			// Columns and initTableDef, since none of them share the literal.
			set { setFieldIfDifferent(ref _mwdictnum, value, "mwdictnum"); }
		}
		public long typenum
		{
			get { return _typenum; }
			set { setFieldIfDifferent(ref _typenum, value, "typenum"); }
		}
		public string mwdictname
		{
			get { return _mwdictname; }
			set { setFieldIfDifferent(ref _mwdictname, value, "mwdictname"); }
		}
		public string mwdictdescription
		{
			get { return _mwdictdescription; }
			set { setFieldIfDifferent(ref _mwdictdescription, value, "mwdictdescription"); }
		}
		/// <summary>
		/// Date record was last modified
		/// </summary>
		public DateTime lastupdate
		{
			get { return _lastupdate; }
			set { setFieldIfDifferent(ref _lastupdate, value, "lastupdate"); }
		}
		#endregion "Properties"
                
		/// <summary>
		/// Computed from typeof on first read and cached, so it matches the table name literal in
		/// initTableDef only while the class name stays the same.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(m2wdictionary).Name;
				}
				return _tableName;
			}
		}
        
		public static class ColumnNames
		{
			public const string MWDICTNUM = "mwdictnum";
			public const string TYPENUM = "typenum";
			public const string MWDICTNAME = "mwdictname";
			public const string MWDICTDESCRIPTION = "mwdictdescription";
			public const string LASTUPDATE = "lastupdate";
		}

		public static class Columns
		{
			public static readonly IntegerColumn MWDICTNUM = DatabaseColumn.Create<IntegerColumn>("mwdictnum", m2wdictionary._tableDef);
			public static readonly IntegerColumn TYPENUM = DatabaseColumn.Create<IntegerColumn>("typenum", m2wdictionary._tableDef);
			public static readonly CharColumn MWDICTNAME = DatabaseColumn.Create<CharColumn>("mwdictname", m2wdictionary._tableDef);
			public static readonly CharColumn MWDICTDESCRIPTION = DatabaseColumn.Create<CharColumn>("mwdictdescription", m2wdictionary._tableDef);
			/// <summary>
			/// The only DateTimeColumn here, tied to the TIMESTAMP column defined in initTableDef.
			/// </summary>
			public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", m2wdictionary._tableDef);

			/// Represents all columns
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MWDICTNUM, TYPENUM, MWDICTNAME, MWDICTDESCRIPTION, LASTUPDATE });
		}

		/// <summary>
		/// Binds the fields by ref in the same order as Columns.All, and assignments made through
		/// these refs bypass the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._mwdictnum, m2wdictionary.Columns.MWDICTNUM);
				objectMapper.MapColumn(ref this._typenum, m2wdictionary.Columns.TYPENUM);
				objectMapper.MapColumn(ref this._mwdictname, m2wdictionary.Columns.MWDICTNAME);
				objectMapper.MapColumn(ref this._mwdictdescription, m2wdictionary.Columns.MWDICTDESCRIPTION);
				objectMapper.MapColumn(ref this._lastupdate, m2wdictionary.Columns.LASTUPDATE);
			});
		}

		/// <summary>
		/// Only a 0 key is replaced. A fresh object gets a value generated under
		/// LegacyKeys.MWdictNum, while a loaded object with key 12 keeps 12.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mwdictnum == 0)
			{
				mwdictnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWdictNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// mwdictnum is the only primary column, and the two text columns are limited to 100
			// and 255 characters.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("mwdictnum", Meldanix.Data.DataType.INTEGER) { Property = "_mwdictnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 521 },
				new ColumnDefinition("typenum", Meldanix.Data.DataType.INTEGER) { Property = "_typenum", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwdictname", Meldanix.Data.DataType.CHAR, 100) { Property = "_mwdictname", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwdictdescription", Meldanix.Data.DataType.CHAR, 255) { Property = "_mwdictdescription", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("lastupdate", Meldanix.Data.DataType.TIMESTAMP) { Property = "_lastupdate", IsPrimary = false, IsIdentity = false }
			};
			// The one index is unique and covers columns[0], the key, picked by its array
			// position.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("m2wdictionary1", new ColumnDefinition[] { columns[0] }, DbSpace.MELDANIX_INDEXES) { IsUnique = true }
			};
			return new TableDefinition("m2wdictionary", columns, indexes, DbSpace.MELDANIX_INDEXES, typeof(m2wdictionary), "dranerel");
		}
	}
}
