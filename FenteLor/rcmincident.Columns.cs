/*
 * Builds one typed column object for each rcmincident column, plus an All set that holds them,
 * each from its ColumnNames constant and the shared table definition. The column class follows the
 * DataType given in initTableDef: Integer gives IntegerColumn, Char gives CharColumn, DateTime
 * gives DateTimeColumn and Currency gives CurrencyColumn. InitializeColumns binds these objects to
 * the backing fields of rcmincident. A new column therefore needs a ColumnNames constant, a
 * ColumnDefinition, an entry here and in All, a field with a property, and a MapColumn line.
 */
namespace FenteLor
{
    using Meldanix.Data;

    public sealed partial class rcmincident : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// _tableDef is a static field of rcmincident, so reading it here makes that type's
            /// static initializers run first; initTableDef never touches Columns, so the two do not
            /// wait on each other.
            /// </summary>
            public static readonly IntegerColumn RCMINCIDENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMINCIDENTNUM, _tableDef);
            /// <summary>
            /// Char in initTableDef becomes CharColumn here; the declared width, 30 for this
            /// column, lives only in the ColumnDefinition.
            /// </summary>
            public static readonly CharColumn RCMENCOUNTERNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMENCOUNTERNUMBER, _tableDef);
            public static readonly IntegerColumn RCMPATIENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMPATIENTNUM, _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFACILITYNUM, _tableDef);
            public static readonly DateTimeColumn REGISTRATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REGISTRATIONDATE, _tableDef);
            public static readonly DateTimeColumn ADMITDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ADMITDATE, _tableDef);
            public static readonly DateTimeColumn DISCHARGEDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DISCHARGEDATE, _tableDef);
            public static readonly DateTimeColumn DATEOFSERVICEFROM = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEOFSERVICEFROM, _tableDef);
            public static readonly DateTimeColumn DATEOFSERVICETO = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEOFSERVICETO, _tableDef);
            public static readonly CharColumn RCMMRN = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMMRN, _tableDef);
            public static readonly IntegerColumn RCMPATIENTTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMPATIENTTYPENUM, _tableDef);
            public static readonly IntegerColumn RCMPATIENTSTATUSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMPATIENTSTATUSNUM, _tableDef);
            public static readonly IntegerColumn RCMMEDSVCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMMEDSVCNUM, _tableDef);
            public static readonly CharColumn ABNINDICATOR = DatabaseColumn.Create<CharColumn>(ColumnNames.ABNINDICATOR, _tableDef);
            public static readonly CharColumn RCMORDERDX = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMORDERDX, _tableDef);
            public static readonly CharColumn ADMITDX = DatabaseColumn.Create<CharColumn>(ColumnNames.ADMITDX, _tableDef);
            public static readonly CharColumn INCIDENTSTATUS = DatabaseColumn.Create<CharColumn>(ColumnNames.INCIDENTSTATUS, _tableDef);
            public static readonly CharColumn CHARTLOCATION = DatabaseColumn.Create<CharColumn>(ColumnNames.CHARTLOCATION, _tableDef);
            /// <summary>
            /// The only Currency column; its backing field in rcmincident is a Decimal.
            /// </summary>
            public static readonly CurrencyColumn ACCOUNTBALANCE = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.ACCOUNTBALANCE, _tableDef);
            public static readonly IntegerColumn ORIGIN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORIGIN, _tableDef);
            public static readonly CharColumn RCMUNITNUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMUNITNUMBER, _tableDef);
            public static readonly CharColumn RCMPATIENTTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMPATIENTTYPE, _tableDef);
            public static readonly IntegerColumn ORIGINALBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORIGINALBATCHNUM, _tableDef);
            public static readonly IntegerColumn LASTBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTBATCHNUM, _tableDef);
            /// <summary>
            /// Static fields initialize in textual order, so all 24 columns above are set by the
            /// time this array is built. All must stay below them, and any new column has to be
            /// added to this list as well.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMINCIDENTNUM, RCMENCOUNTERNUMBER, RCMPATIENTNUM, RCMFACILITYNUM, REGISTRATIONDATE, ADMITDATE, DISCHARGEDATE, DATEOFSERVICEFROM, DATEOFSERVICETO, RCMMRN, RCMPATIENTTYPENUM, RCMPATIENTSTATUSNUM, RCMMEDSVCNUM, ABNINDICATOR, RCMORDERDX, ADMITDX, INCIDENTSTATUS, CHARTLOCATION, ACCOUNTBALANCE, ORIGIN, RCMUNITNUMBER, RCMPATIENTTYPE, ORIGINALBATCHNUM, LASTBATCHNUM });
        }
    }
}
