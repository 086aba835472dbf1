/*
 * Represents one stored row with a numeric id and two text columns. A static table definition is
 * built once. GetTableDefinition hands it to the base class, and Columns creates its column
 * objects against it. Property setters go through setFieldIfDifferent. The data mapper, set up in
 * InitializeColumns, instead reads and writes the private fields directly by ref.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of the iacentralserver table, which is kept in the Iadb storage area.
    /// </summary>
    [System.Serializable()]
	public sealed class iacentralserver : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Returns the one shared static definition, so every instance reports the same table.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Columns reads this field in its own initializers, which first runs this type's static
		/// initializer, so the columns always see a built definition.
		/// </summary>
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _centralsvrhsinum;

		public long centralsvrhsinum
		{
			get { return _centralsvrhsinum;}
			set { base.setFieldIfDifferent(ref _centralsvrhsinum, value, "centralsvrhsinum"); }
		}

		/// <summary>
		/// Text fields start at the shared default string instead of null, so a new row has a
		/// defined value in each text column.
		/// </summary>
		private string _centralsvrurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string centralsvrurl
		{
			get { return _centralsvrurl;}
			set { base.setFieldIfDifferent(ref _centralsvrurl, value, "centralsvrurl"); }
		}

		private string _centralsvrname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string centralsvrname
		{
			get { return _centralsvrname;}
			set { base.setFieldIfDifferent(ref _centralsvrname, value, "centralsvrname"); }
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Taken from the class name and cached after the first read, while
					// initTableDef uses its own literal, so renaming the class would make the two
					// differ.
					_tableName = typeof(iacentralserver).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(new Action<Meldanix.Data.IDataObjectMapper>( objectMapper =>
            {
	            // Fields are bound by ref, so loading a row skips the property setters and
	            // setFieldIfDifferent.
	            objectMapper.MapColumn(ref _centralsvrhsinum, iacentralserver.Columns.CENTRALSVRHSINUM);
	            objectMapper.MapColumn(ref _centralsvrurl, iacentralserver.Columns.CENTRALSVRURL);
	            objectMapper.MapColumn(ref _centralsvrname, iacentralserver.Columns.CENTRALSVRNAME);
            }));
		}


		/// <summary>
		/// Empty, so centralsvrhsinum is never generated here and must be supplied by the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		    
		}
		public override bool UseNonStandardKeyGeneration => false;
		
		#region Column Definitions
		
		public static class Columns
		{
			public static readonly IntegerColumn CENTRALSVRHSINUM = DatabaseColumn.Create<IntegerColumn>("centralsvrhsinum", _tableDef);
			public static readonly CharColumn CENTRALSVRURL = DatabaseColumn.Create<CharColumn>("centralsvrurl", _tableDef);
			public static readonly CharColumn CENTRALSVRNAME = DatabaseColumn.Create<CharColumn>("centralsvrname", _tableDef);
            /// <summary>
            /// Lists the columns in the same order as colDefs and the map action; a new column must
            /// be added in all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CENTRALSVRHSINUM, CENTRALSVRURL, CENTRALSVRNAME);
		}

		public static class ColumnNames
		{
			public const string CENTRALSVRHSINUM = "centralsvrhsinum";
			public const string CENTRALSVRURL = "centralsvrurl";
			public const string CENTRALSVRNAME = "centralsvrname";
		}
		
		
		#endregion
		/// <summary>
		/// Both the URL and the name columns are 255 characters wide.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each Property string names the private field a column binds to, so renaming a field
			// means changing its string here too.
			var colDefs = new [] {
				new Meldanix.Data.ColumnDefinition("centralsvrhsinum", Meldanix.Data.DataType.Integer){Property = "_centralsvrhsinum"},
				new Meldanix.Data.ColumnDefinition("centralsvrurl", Meldanix.Data.DataType.Char, 255L){Property = "_centralsvrurl"},
				new Meldanix.Data.ColumnDefinition("centralsvrname", Meldanix.Data.DataType.Char, 255L){Property = "_centralsvrname"}
			};

			// No indexes are declared, so nothing here enforces unique centralsvrhsinum values.
			var indDefs = new Meldanix.Data.IndexDefinition[] {};

			return new Meldanix.Data.TableDefinition("iacentralserver", colDefs, indDefs, Meldanix.Data.DbSpace.Iadb, typeof(iacentralserver), "dranerel");
		}
		

	}
}
