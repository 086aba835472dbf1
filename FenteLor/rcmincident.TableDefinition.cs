/*
 * Defines the rcmincident table: 24 columns, five indexes and a single primary key. It also maps
 * column objects to backing fields and generates keys for new rows. initTableDef runs once through
 * the static _tableDef field, and Columns reads that definition to build its column objects, which
 * InitializeColumns then ties to this instance's fields. SetMaxnumKey fills the primary key only
 * while it is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    public sealed partial class rcmincident : DataObject
    {
        public static string TableName
        {
            get
            {
                // Computed on first read and cached; the class name equals the table name given to
                // TableDefinition in initTableDef.
                if (_tableName == null) _tableName = typeof(rcmincident).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by ref together with the column object of the same
            // name, in the column order of initTableDef; the lambda captures this, so the refs
            // point at this instance's fields.
            builder.SetMapAction((obj) =>
            {
                obj.MapColumn(ref _rcmincidentnum, Columns.RCMINCIDENTNUM);
                obj.MapColumn(ref _rcmencounternumber, Columns.RCMENCOUNTERNUMBER);
                obj.MapColumn(ref _rcmpatientnum, Columns.RCMPATIENTNUM);
                obj.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                obj.MapColumn(ref _registrationdate, Columns.REGISTRATIONDATE);
                obj.MapColumn(ref _admitdate, Columns.ADMITDATE);
                obj.MapColumn(ref _dischargedate, Columns.DISCHARGEDATE);
                obj.MapColumn(ref _dateofservicefrom, Columns.DATEOFSERVICEFROM);
                obj.MapColumn(ref _dateofserviceto, Columns.DATEOFSERVICETO);
                obj.MapColumn(ref _rcmmrn, Columns.RCMMRN);
                obj.MapColumn(ref _rcmpatienttypenum, Columns.RCMPATIENTTYPENUM);
                obj.MapColumn(ref _rcmpatientstatusnum, Columns.RCMPATIENTSTATUSNUM);
                obj.MapColumn(ref _rcmmedsvcnum, Columns.RCMMEDSVCNUM);
                obj.MapColumn(ref _abnindicator, Columns.ABNINDICATOR);
                obj.MapColumn(ref _rcmorderdx, Columns.RCMORDERDX);
                obj.MapColumn(ref _admitdx, Columns.ADMITDX);
                obj.MapColumn(ref _incidentstatus, Columns.INCIDENTSTATUS);
                obj.MapColumn(ref _chartlocation, Columns.CHARTLOCATION);
                // A Decimal field paired with the Currency column.
                obj.MapColumn(ref _accountbalance, Columns.ACCOUNTBALANCE);
                obj.MapColumn(ref _origin, Columns.ORIGIN);
                obj.MapColumn(ref _rcmunitnumber, Columns.RCMUNITNUMBER);
                obj.MapColumn(ref _rcmpatienttype, Columns.RCMPATIENTTYPE);
                obj.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
                obj.MapColumn(ref _lastbatchnum, Columns.LASTBATCHNUM);
            });
        }

        /// <summary>
        /// Fills the primary key only when it is unset. A new incident whose rcmincidentnum is
        /// still 0 gets a number from KeyGenerator for the named data source, while one already
        /// holding 57 keeps 57. The value is assigned through the property, so it passes through
        /// setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (this.rcmincidentnum == 0)
            {
                this.rcmincidentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementIncidentNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // rcmincidentnum is the only column marked IsPrimary and the only one with a
            // MaxNumKey. The numbers on Char entries are their declared widths, for example 30 for
            // rcmencounternumber, 40 for rcmmrn, and 8 each for rcmorderdx and admitdx.
            ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition("rcmincidentnum", DataType.Integer) { Property="_rcmincidentnum", IsPrimary=true, MaxNumKey=1044},
				new ColumnDefinition("rcmencounternumber", DataType.Char, 30) { Property="_rcmencounternumber"},
				new ColumnDefinition("rcmpatientnum", DataType.Integer) { Property="_rcmpatientnum"},
				new ColumnDefinition("rcmfacilitynum", DataType.Integer) { Property="_rcmfacilitynum"},
				new ColumnDefinition("registrationdate", DataType.DateTime) { Property="_registrationdate"},
				new ColumnDefinition("admitdate", DataType.DateTime) { Property="_admitdate"},
				new ColumnDefinition("dischargedate", DataType.DateTime) { Property="_dischargedate"},
				new ColumnDefinition("dateofservicefrom", DataType.DateTime) { Property="_dateofservicefrom"},
				new ColumnDefinition("dateofserviceto", DataType.DateTime) { Property="_dateofserviceto"},
				new ColumnDefinition("rcmmrn", DataType.Char, 40) { Property="_rcmmrn"},
				new ColumnDefinition("rcmpatienttypenum", DataType.Integer) { Property="_rcmpatienttypenum"},
				new ColumnDefinition("rcmpatientstatusnum", DataType.Integer) { Property="_rcmpatientstatusnum"},
				new ColumnDefinition("rcmmedsvcnum", DataType.Integer) { Property="_rcmmedsvcnum"},
				new ColumnDefinition("abnindicator", DataType.Char, 50) { Property="_abnindicator"},
				new ColumnDefinition("rcmorderdx", DataType.Char, 8) { Property="_rcmorderdx"},
				new ColumnDefinition("admitdx", DataType.Char, 8) { Property="_admitdx"},
				new ColumnDefinition("incidentstatus", DataType.Char, 10) { Property="_incidentstatus"},
				new ColumnDefinition("chartlocation", DataType.Char, 50) { Property="_chartlocation"},
				new ColumnDefinition("accountbalance", DataType.Currency) { Property="_accountbalance"},
				new ColumnDefinition("origin", DataType.Integer) { Property="_origin"},
				new ColumnDefinition("rcmunitnumber", DataType.Char, 10) { Property="_rcmunitnumber"},
				new ColumnDefinition("rcmpatienttype", DataType.Char, 5) { Property="_rcmpatienttype"},
				new ColumnDefinition("originalbatchnum", DataType.Integer) { Property="_originalbatchnum"},
				new ColumnDefinition("lastbatchnum", DataType.Integer) { Property="_lastbatchnum"}
			};
            // Indexes point at columns by their position in columnDefs: 0 is rcmincidentnum, 1 is
            // rcmencounternumber, 2 and 3 are rcmpatientnum and rcmfacilitynum in one two-column
            // index, 7 is dateofservicefrom and 8 is dateofserviceto. Inserting or reordering
            // column definitions above would move these indexes onto other columns without any
            // error.
            IndexDefinition[] indDefs = new IndexDefinition[] {
				new IndexDefinition("rcmincident1", new[] { columnDefs[0] }, DbSpace.Hsision ),
				new IndexDefinition("rcmincident2", new[] { columnDefs[2], columnDefs[3] }, DbSpace.Hsision ),
				new IndexDefinition("rcmincident3", new[] { columnDefs[7] }, DbSpace.Hsision ),
				new IndexDefinition("rcmincident4", new[] { columnDefs[8] }, DbSpace.Hsision ),
				new IndexDefinition("rcmincident5", new[] { columnDefs[1] }, DbSpace.Hsision )
			};
            // The table and its indexes are placed in the same space under the dranerel schema.
            return new TableDefinition("rcmincident", columnDefs, indDefs, DbSpace.Hsision, typeof(rcmincident), schemaName: "dranerel");
        }
    }
}
