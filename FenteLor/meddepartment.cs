/*
 * Maps one row of the meddepartment table, a long key and two character columns, to an object the
 * Meldanix.Data layer can load and save. initTableDef builds one static TableDefinition that every
 * instance shares. GetTableDefinition hands that definition to the base class, and the nested
 * Columns objects are created from it. InitializeColumns binds each private field to its column by
 * reference. SetMaxnumKey assigns a generated dptnum only while the key is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>"meddepartment" DataObject definition</summary>
	[Serializable]
	public sealed class meddepartment : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>Column definitions that map to the local properties</summary>
		public static class Columns
		{
			/// <summary>
			/// Columns is a nested static class, so reading _tableDef here first runs
			/// meddepartment's type initializer, and the definition already exists. If these fields
			/// were moved into the outer class above _tableDef, they would run first in textual
			/// order and see null.
			/// </summary>
			public static readonly IntegerColumn DPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DPTNUM, _tableDef);
			public static readonly CharColumn DPTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.DPTNAME, _tableDef);
			public static readonly CharColumn DPTNAMEHL7 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.DPTNAMEHL7, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{DPTNUM, DPTNAME, DPTNAMEHL7});
		}

		/// <summary>String column name constants used by quoted queries</summary>
		public static class ColumnNames
		{
			public const string DPTNUM = @"dptnum";
			public const string DPTNAME = @"dptname";
			public const string DPTNAMEHL7 = @"dptnamehl7";
		}

		/// <summary>"dptnum" true value for for member _dptnum</summary>
		private long _dptnum;

		/// <summary>"meddepartment" true value for table name.</summary>
		private static string _tableName;

		/// <summary>"dptnum" property</summary>
		public long dptnum
		{
			get { return _dptnum; }
			set { setFieldIfDifferent(ref _dptnum, value, "dptnum"); }
		}

		/// <summary>"dptname" true value for for member _dptname</summary>
		private string _dptname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"dptname" property</summary>
		public string dptname
		{
			get { return _dptname; }
			set { setFieldIfDifferent(ref _dptname, value, "dptname"); }
		}

		/// <summary>"dptnamehl7" true value for for member _dptnamehl7</summary>
		private string _dptnamehl7 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>"dptnamehl7" property</summary>
		public string dptnamehl7
		{
			get { return _dptnamehl7; }
			set { setFieldIfDifferent(ref _dptnamehl7, value, "dptnamehl7"); }
		}

		/// <summary>"meddepartment" true value for table name.</summary>
		public static string TableName
		{
			get
			{
				if (null == _tableName)
				{
				    _tableName = typeof(meddepartment).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda passes the private fields by ref, so the mapper reads into and writes
			// from this instance's storage directly, bypassing the property setters. The order
			// matches Columns.All and the ColumnDefinition array.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);

					objectMapper.MapColumn(ref _dptname, Columns.DPTNAME);

					objectMapper.MapColumn(ref _dptnamehl7, Columns.DPTNAMEHL7);
				});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			
			// Zero is the default for a new object, so only a row whose key was never chosen gets
			// a generated one. For example, dptnum 0 receives the generator's value, while dptnum
			// 12 is left as it is. The assignment goes through the property setter like any other
			// change.
			if (dptnum == 0)
			{
				dptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DptNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition dptnum = new Meldanix.Data.ColumnDefinition("dptnum", Meldanix.Data.DataType.Int64);
			dptnum.Property = "_dptnum";
			// dptnum is the primary key but not an identity column, so its values come from
			// SetMaxnumKey or the caller. It is also the only column with a nonzero MaxNumKey.
			dptnum.IsPrimary = true;
			dptnum.IsIdentity = false;
			dptnum.MaxNumKey = 190;
			Meldanix.Data.ColumnDefinition dptname = new Meldanix.Data.ColumnDefinition("dptname", Meldanix.Data.DataType.Char, 60);
			dptname.Property = "_dptname";
			dptname.IsPrimary = false;
			dptname.IsIdentity = false;
			dptname.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition dptnamehl7 = new Meldanix.Data.ColumnDefinition("dptnamehl7", Meldanix.Data.DataType.Char, 30);
			dptnamehl7.Property = "_dptnamehl7";
			dptnamehl7.IsPrimary = false;
			dptnamehl7.IsIdentity = false;
			dptnamehl7.MaxNumKey = 0;
			// Each column gets its own unique index, so two departments cannot share a dptname or
			// a dptnamehl7. New objects all start with the same default string in both, so more
			// than one row left unset in either would conflict.
			Meldanix.Data.IndexDefinition meddepartment2 = new Meldanix.Data.IndexDefinition("meddepartment2", new Meldanix.Data.ColumnDefinition[] { dptnum }, Meldanix.Data.DbSpace.Data);
			meddepartment2.IsUnique = true;
			Meldanix.Data.IndexDefinition meddepartment3 = new Meldanix.Data.IndexDefinition("meddepartment3", new Meldanix.Data.ColumnDefinition[] { dptname }, Meldanix.Data.DbSpace.Data);
			meddepartment3.IsUnique = true;
			Meldanix.Data.IndexDefinition meddepartment4 = new Meldanix.Data.IndexDefinition("meddepartment4", new Meldanix.Data.ColumnDefinition[] { dptnamehl7 }, Meldanix.Data.DbSpace.Data);
			meddepartment4.IsUnique = true;
			return new Meldanix.Data.TableDefinition("meddepartment", new Meldanix.Data.ColumnDefinition[] { dptnum, dptname, dptnamehl7}, new Meldanix.Data.IndexDefinition[] { meddepartment2, meddepartment3, meddepartment4 }, Meldanix.Data.DbSpace.Data, typeof(meddepartment), "dranerel");
		}


		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = meddepartment.initTableDef();

	}	
}
