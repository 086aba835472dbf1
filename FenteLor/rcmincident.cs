/*
 * Holds one rcmincident row as typed fields behind properties, along with a static table
 * definition that every instance shares. String and DateTime fields start at the values in
 * Common.Default rather than null or DateTime.MinValue, while numeric fields start at zero. Every
 * setter hands the field, the new value and the column name to setFieldIfDifferent. The zero
 * starting value of rcmincidentnum is what makes SetMaxnumKey generate a key for a new row.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed partial class rcmincident : DataObject
    {
        /// <summary>
        /// Starts at 0, which SetMaxnumKey reads as no key assigned yet.
        /// </summary>
        private Int64 _rcmincidentnum;
        private String _rcmencounternumber = Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _rcmpatientnum;
        private Int64 _rcmfacilitynum;
        /// <summary>
        /// All five date fields share this starting value, so a date that was never set equals
        /// Common.Default.ONBASE_DEFAULT_DATETIME.
        /// </summary>
        private DateTime _registrationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _admitdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dischargedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofservicefrom = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _dateofserviceto = Common.Default.ONBASE_DEFAULT_DATETIME;
        private String _rcmmrn = Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _rcmpatienttypenum;
        private Int64 _rcmpatientstatusnum;
        private Int64 _rcmmedsvcnum;
        private String _abnindicator = Common.Default.ONBASE_DEFAULT_STRING;
        private String _rcmorderdx = Common.Default.ONBASE_DEFAULT_STRING;
        private String _admitdx = Common.Default.ONBASE_DEFAULT_STRING;
        private String _incidentstatus = Common.Default.ONBASE_DEFAULT_STRING;
        private String _chartlocation = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at 0 and backs the Currency column accountbalance.
        /// </summary>
        private Decimal _accountbalance;
        private Int64 _origin;
        private String _rcmunitnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private String _rcmpatienttype = Common.Default.ONBASE_DEFAULT_STRING;
        private Int64 _originalbatchnum;
        private Int64 _lastbatchnum;
        /// <summary>
        /// Stays null until the TableName getter first fills it with the class name.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Built once when the type initializes; initTableDef reads no instance state, so every
        /// instance returns this same object from GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public Int64 rcmincidentnum
        {
            get { return _rcmincidentnum; }
            // Setting a nonzero number here before SetMaxnumKey runs keeps that number, because
            // generation only happens when the value is 0.
            set { setFieldIfDifferent(ref _rcmincidentnum, value, "rcmincidentnum"); }
        }

        public String rcmencounternumber
        {
            get { return _rcmencounternumber; }
            // The name string passed with each setter is the same text as the matching ColumnNames
            // constant, and the two should stay equal if a column is renamed.
            set { setFieldIfDifferent(ref _rcmencounternumber, value, "rcmencounternumber"); }
        }

        public Int64 rcmpatientnum
        {
            get { return _rcmpatientnum; }
            set { setFieldIfDifferent(ref _rcmpatientnum, value, "rcmpatientnum"); }
        }

        public Int64 rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent(ref _rcmfacilitynum, value, "rcmfacilitynum"); }
        }

        public DateTime registrationdate
        {
            get { return _registrationdate; }
            set { setFieldIfDifferent(ref _registrationdate, value, "registrationdate"); }
        }

        public DateTime admitdate
        {
            get { return _admitdate; }
            set { setFieldIfDifferent(ref _admitdate, value, "admitdate"); }
        }

        public DateTime dischargedate
        {
            get { return _dischargedate; }
            set { setFieldIfDifferent(ref _dischargedate, value, "dischargedate"); }
        }

        public DateTime dateofservicefrom
        {
            get { return _dateofservicefrom; }
            set { setFieldIfDifferent(ref _dateofservicefrom, value, "dateofservicefrom"); }
        }

        public DateTime dateofserviceto
        {
            get { return _dateofserviceto; }
            set { setFieldIfDifferent(ref _dateofserviceto, value, "dateofserviceto"); }
        }

        public String rcmmrn
        {
            get { return _rcmmrn; }
            set { setFieldIfDifferent(ref _rcmmrn, value, "rcmmrn"); }
        }

        public Int64 rcmpatienttypenum
        {
            get { return _rcmpatienttypenum; }
            set { setFieldIfDifferent(ref _rcmpatienttypenum, value, "rcmpatienttypenum"); }
        }

        public Int64 rcmpatientstatusnum
        {
            get { return _rcmpatientstatusnum; }
            set { setFieldIfDifferent(ref _rcmpatientstatusnum, value, "rcmpatientstatusnum"); }
        }

        public Int64 rcmmedsvcnum
        {
            get { return _rcmmedsvcnum; }
            set { setFieldIfDifferent(ref _rcmmedsvcnum, value, "rcmmedsvcnum"); }
        }

        public String abnindicator
        {
            get { return _abnindicator; }
            set { setFieldIfDifferent(ref _abnindicator, value, "abnindicator"); }
        }

        public String rcmorderdx
        {
            get { return _rcmorderdx; }
            set { setFieldIfDifferent(ref _rcmorderdx, value, "rcmorderdx"); }
        }

        public String admitdx
        {
            get { return _admitdx; }
            set { setFieldIfDifferent(ref _admitdx, value, "admitdx"); }
        }

        public String incidentstatus
        {
            get { return _incidentstatus; }
            set { setFieldIfDifferent(ref _incidentstatus, value, "incidentstatus"); }
        }

        public String chartlocation
        {
            get { return _chartlocation; }
            set { setFieldIfDifferent(ref _chartlocation, value, "chartlocation"); }
        }

        public Decimal accountbalance
        {
            get { return _accountbalance; }
            set { setFieldIfDifferent(ref _accountbalance, value, "accountbalance"); }
        }

        public Int64 origin
        {
            get { return _origin; }
            // origin is an Int64 backed by an Integer column, unlike the string-valued
            // rcmpatienttype and rcmunitnumber below.
            set { setFieldIfDifferent(ref _origin, value, "origin"); }
        }

        public String rcmunitnumber
        {
            get { return _rcmunitnumber; }
            set { setFieldIfDifferent(ref _rcmunitnumber, value, "rcmunitnumber"); }
        }

        public String rcmpatienttype
        {
            get { return _rcmpatienttype; }
            set { setFieldIfDifferent(ref _rcmpatienttype, value, "rcmpatienttype"); }
        }

        public Int64 originalbatchnum
        {
            get { return _originalbatchnum; }
            // originalbatchnum and lastbatchnum are independent fields, and nothing in this class
            // copies one into the other.
            set { setFieldIfDifferent(ref _originalbatchnum, value, "originalbatchnum"); }
        }

        public Int64 lastbatchnum
        {
            get { return _lastbatchnum; }
            set { setFieldIfDifferent(ref _lastbatchnum, value, "lastbatchnum"); }
        }
    }
}
