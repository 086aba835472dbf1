using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class physabsence : DataObject
    {
		/// <summary>
		/// Provides a set of column references for the physabsence table.
		/// </summary>
		public static class Columns
		{
            /// <summary>
            /// Gets a reference to the physiciannum column.
            /// </summary>
            /// <value>An IntegerColumn instance that represents the the physiciannum column.</value>
            public static readonly IntegerColumn PHYSICIANNUM = DatabaseColumn.Create<IntegerColumn>("physiciannum", _tableDef);

            /// <summary>
            /// Gets a reference to the firstdayout column.
            /// </summary>
            /// <value>An DateTimeColumn instance that represents the the firstdayout column.</value>
            public static readonly DateTimeColumn FIRSTDAYOUT = DatabaseColumn.Create<DateTimeColumn>("firstdayout", _tableDef);

            /// <summary>
            /// Gets a reference to the lastdayout column.
            /// </summary>
            /// <value>An DateTimeColumn instance that represents the the lastdayout column.</value>
            public static readonly DateTimeColumn LASTDAYOUT = DatabaseColumn.Create<DateTimeColumn>("lastdayout", _tableDef);

            /// <summary>
            /// Gets a valid AllColumns reference for the physabsence table, which can be used when the SQL syntax for "*" is required.
            /// </summary>
            /// <remarks>
            /// Referring to the dbo.physabsence table as [physabsence].* would include the columns that were added
            /// after the file was last code generated; this would cause a dependency on the database version.
            /// Instead, plugin authors are advised to use the [physabsence].[All] column reference, which does not change with
            /// database version.
            /// </remarks>
            /// <value>An AllColumns instance that can be used when the SQL syntax for "*" is required.</value>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PHYSICIANNUM,
                FIRSTDAYOUT,
                LASTDAYOUT });
        }

        /// <summary>
        /// Provides a set of column names for the physabsence table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Gets the name of the physiciannum column.
            /// </summary>
            /// <value>A string that contains the name of the physiciannum column.</value>
            public const string PHYSICIANNUM = "physiciannum";

            /// <summary>
            /// Gets the name of the firstdayout column.
            /// </summary>
            /// <value>A string that contains the name of the firstdayout column.</value>
            public const string FIRSTDAYOUT = "firstdayout";

            /// <summary>
            /// Gets the name of the lastdayout column.
            /// </summary>
            /// <value>A string that contains the name of the lastdayout column.</value>
            public const string LASTDAYOUT = "lastdayout";
        }

        [NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the TableDefinition for this type.
        /// </summary>
        /// <returns>A valid TableDefinition instance.</returns>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];

            columns[0] = new ColumnDefinition("physiciannum", DataType.Integer);
            // Property must name the backing field exactly as spelled in this class, since the
            // mapping ties the column to that field and not to the public property.
            columns[0].Property = "_physiciannum";
            // No column is primary or identity, so the table has no row key of its own and several
            // rows may hold the same physician and dates.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            // MaxNumKey stays 0 on every column because no value is taken from a key counter;
            // SetMaxnumKey is left empty to match.
            columns[0].MaxNumKey = 0;

            columns[1] = new ColumnDefinition("firstdayout", DataType.DateTime);
            columns[1].Property = "_firstdayout";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            columns[2] = new ColumnDefinition("lastdayout", DataType.DateTime);
            columns[2].Property = "_lastdayout";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers physiciannum alone, so lookups for one physician's absences
            // use it, while searches by date range do not.
            indexes[0] = new IndexDefinition("physabsence1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);

            return new global::Meldanix.Data.TableDefinition("physabsence", columns, indexes, DbSpace.Default, typeof(physabsence), "dranerel");
        }

        /// <summary>
        /// Returns the TableDefinition for this type.
        /// </summary>
        /// <returns>A valid TableDefinition instance.</returns>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _physiciannum;

        /// <summary>
        /// Both dates start at the shared default instead of DateTime.MinValue, so an unset day can
        /// be told apart from one that was loaded or assigned.
        /// </summary>
        private System.DateTime _firstdayout = Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _lastdayout = Common.Default.ONBASE_DEFAULT_DATETIME;

        //keep this private, there is a public TableName property to get this lazily

		private static string _tableName;

        /// <summary>
        /// Gets or sets the physiciannum value, which is this object's column named physiciannum.
        /// </summary>
        public long physiciannum
        {
            get
            {
                return _physiciannum;
            }
            set
            {
                // Goes through setFieldIfDifferent rather than a plain assignment so that a change
                // is recorded under this column name for saving; assigning the value the field
                // already holds is passed to the same check with the same name.
                setFieldIfDifferent(ref _physiciannum, value, ColumnNames.PHYSICIANNUM);
            }
        }

        /// <summary>
        /// Gets or sets the firstdayout value, which is this object's column named firstdayout.
        /// </summary>
        public System.DateTime firstdayout
        {
            get
            {
                return _firstdayout;
            }
            set
            {
                setFieldIfDifferent(ref _firstdayout, value, ColumnNames.FIRSTDAYOUT);
            }
        }

        /// <summary>
        /// Gets or sets the lastdayout value, which is this object's column named lastdayout.
        /// </summary>
        public System.DateTime lastdayout
        {
            get
            {
                return _lastdayout;
            }
            set
            {
                setFieldIfDifferent(ref _lastdayout, value, ColumnNames.LASTDAYOUT);
            }
        }

        /// <summary>
        /// Gets the name of the physabsence table.
        /// </summary>
		/// <value>A string that contains the name of the table that corresponds to this type.</value>
        public static string TableName
		{
			get
			{
				// Racing first reads can both assign, but they store the same string, so the
				// result does not depend on which one wins.
				if( _tableName == null )
				{
					// Takes the CLR type name, which is "physabsence" and matches the table name
					// given in initTableDef; renaming the class would change this value without
					// changing the table definition.
					_tableName = typeof(physabsence).Name;
				}
				return _tableName;
			}
		}

        /// <summary>
        /// Defines the column mapping for this instance.
        /// Use objectMapper.MapColumn(ref _member, Columns.COLUMN) to map a column to a member.
        /// </summary>
        /// <param name="builder">The builder that indicates the column names of a particular data source query.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action writes straight into the backing fields by reference, so loaded
            // values bypass setFieldIfDifferent and are not counted as changes.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._physiciannum, Columns.PHYSICIANNUM);
                objectMapper.MapColumn(ref this._firstdayout, Columns.FIRSTDAYOUT);
                objectMapper.MapColumn(ref this._lastdayout, Columns.LASTDAYOUT);
            });
        }

        /// <summary>
        /// No-op; this table does not contain the "Auto keyword" property.
        /// </summary>
        /// <param name="dataSourceName">The data source where this table resides.</param>
        public override void SetMaxnumKey(string dataSourceName) { }

        /// <summary>
        /// Indicates whether the key for this class is set manually. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;
    }
}
