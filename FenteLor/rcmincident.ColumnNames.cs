/*
 * Lists the 24 rcmincident column names as string constants, in the same order that initTableDef,
 * Columns and the map action in InitializeColumns use.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    public sealed partial class rcmincident : DataObject
    {
        /// <summary>
        /// These are const, so their values are copied into each caller at compile time, and a
        /// changed name needs those callers rebuilt. Each value must also keep the same text as its
        /// ColumnDefinition in initTableDef, because Columns pairs every name with _tableDef to
        /// build its column object.
        /// </summary>
        public static class ColumnNames
        {
            public const String RCMINCIDENTNUM = "rcmincidentnum";
            public const String RCMENCOUNTERNUMBER = "rcmencounternumber";
            public const String RCMPATIENTNUM = "rcmpatientnum";
            public const String RCMFACILITYNUM = "rcmfacilitynum";
            public const String REGISTRATIONDATE = "registrationdate";
            public const String ADMITDATE = "admitdate";
            public const String DISCHARGEDATE = "dischargedate";
            public const String DATEOFSERVICEFROM = "dateofservicefrom";
            public const String DATEOFSERVICETO = "dateofserviceto";
            public const String RCMMRN = "rcmmrn";
            public const String RCMPATIENTTYPENUM = "rcmpatienttypenum";
            public const String RCMPATIENTSTATUSNUM = "rcmpatientstatusnum";
            public const String RCMMEDSVCNUM = "rcmmedsvcnum";
            public const String ABNINDICATOR = "abnindicator";
            public const String RCMORDERDX = "rcmorderdx";
            public const String ADMITDX = "admitdx";
            public const String INCIDENTSTATUS = "incidentstatus";
            public const String CHARTLOCATION = "chartlocation";
            public const String ACCOUNTBALANCE = "accountbalance";
            public const String ORIGIN = "origin";
            public const String RCMUNITNUMBER = "rcmunitnumber";
            public const String RCMPATIENTTYPE = "rcmpatienttype";
            public const String ORIGINALBATCHNUM = "originalbatchnum";
            public const String LASTBATCHNUM = "lastbatchnum";
        }
    }
}
