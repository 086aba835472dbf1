/*
 * Builds chart search results that show and sort by looked-up names in place of stored IDs. Each
 * name property asks the data source named at construction for the matching physician, admit type,
 * department, facility, payor, service or unit. getPropertyValue maps a ChartMetaDataType column
 * to the value to show. GetComparison and GetPropertyDisplayValue both take that value, so a
 * column sorts by exactly the text shown. A static table gives each column's type, which picks the
 * comparer and the display format, and its keys must match the switch cases.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using FenteLor;
using System;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A chart search result that turns stored IDs into display names for the results list.
    /// </summary>
    public class ChartSearchChart : ChartBase
    {
        /// <summary>
        /// Data source name passed to every lookup; only the five-argument constructor sets it.
        /// </summary>
        private string DataSourceName;

        #region "Methods"

        /// <summary>
        /// Leaves DataSourceName unset, so the name properties have no data source to pass to their
        /// lookups.
        /// </summary>
        public ChartSearchChart()
        {

        }

        /// <summary>
        /// The chart, extension, medrec and mstrptindex records go to ChartBase, which supplies the
        /// IDs and fields read here.
        /// </summary>
        public ChartSearchChart(string dataSourceName, chart chart, chtextension extension, medrec medrec, mstrptindex mstrptindex) : base(chart, extension, medrec, mstrptindex)
        {
            this.DataSourceName = dataSourceName;
        }

        #endregion

        #region "Properties"

        public string AdmittingPhysicianName
        {
            get
            {
                // Each name property fetches from the data source on every read. Sorting calls
                // these once per comparison, so large sorts repeat the lookups many times.
                if (this.AdmittingPhysicianID > 0)
                {
                    // An ID of 0 or less means no physician and gives an empty string with no
                    // lookup; for example, ID 57 returns that physician's FullName.
                    return Physician.GetPhysicianByUserID(DataSourceName, this.AdmittingPhysicianID).FullName;
                }
                return string.Empty;
            }
        }

        public string AdmitTypeName
        {
            get
            {
                if (this.AdmitTypeID > 0)
                {
                    // Loads the admit type list and finds the entry by ID; the other list-based
                    // names follow the same pattern.
                    return AdmitType.GetAdmitTypes(DataSourceName).Find(this.AdmitTypeID).Name;
                }
                return string.Empty;
            }
        }

        public string AttendingPhysicianName
        {
            get
            {
                if (this.AttendingPhysicianID > 0)
                {
                    // Same lookup as AdmittingPhysicianName, keyed by the attending physician's
                    // ID.
                    return Physician.GetPhysicianByUserID(DataSourceName, this.AttendingPhysicianID).FullName;
                }
                return string.Empty;
            }
        }

        public string DepartmentName
        {
            get
            {
                // Unlike the other IDs, department 1 also counts as no department and shows as
                // empty.
                if (this.DepartmentID > 1)
                {
                    // IDs of 2 and up are found in the department list by ID.
                    return Department.GetDepartments(DataSourceName).Find(this.DepartmentID).Name;
                }
                return string.Empty;
            }
        }

        public string FacilityName
        {
            get
            {
                if (this.FacilityID > 0)
                {
                    // Facility name comes from the facility list, found by FacilityID.
                    return Facility.GetFacilities(DataSourceName).Find(this.FacilityID).Name;
                }
                return string.Empty;
            }
        }


        public string PayorName
        {
            get
            {
                if (this.PayorID > 0)
                {
                    // Payors show their Description, not a Name.
                    return Payor.GetPayors(DataSourceName).Find(this.PayorID).Description;
                }
                return string.Empty;
            }
        }

        public string PrimaryCarePhysicianName
        {
            get
            {
                if (this.PrimaryCarePhysicianID > 0)
                {
                    // Same physician lookup, keyed by the primary care physician's ID.
                    return Physician.GetPhysicianByUserID(DataSourceName, this.PrimaryCarePhysicianID).FullName;
                }
                return string.Empty;
            }
        }

        public string ReferringPhysicianName
        {
            get
            {
                if (this.ReferringPhysicianID > 0)
                {
                    // Same physician lookup, keyed by the referring physician's ID.
                    return Physician.GetPhysicianByUserID(DataSourceName, this.ReferringPhysicianID).FullName;
                }
                return string.Empty;
            }
        }

        public string ServiceName
        {
            get
            {
                if (this.MedicalServiceID > 0)
                {
                    // Services, like payors, show their Description.
                    return Service.GetServices(DataSourceName).Find(MedicalServiceID).Description;
                }
                return string.Empty;
            }
        }

        public string UnitName
        {
            get
            {
                if (this.DefaultUnitID > 0)
                {
                    // The unit comes from DefaultUnitID, so the shown name is the chart's default
                    // unit.
                    return Unit.GetUnits(DataSourceName).Find(DefaultUnitID).Name;
                }
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Each sortable column must appear here, or GetComparison and GetPropertyDisplayValue
        /// throw KeyNotFoundException. ID columns are typed String because they sort by the
        /// looked-up name, not the number.
        /// </summary>
        private static Dictionary<ChartMetaDataType, Type> _resultsListColumnDataType = new Dictionary<ChartMetaDataType, Type>
        {
            { ChartMetaDataType.AdmittingPhysicianID, typeof(String)},
            { ChartMetaDataType.AdmitSource,          typeof(String)},
            { ChartMetaDataType.AccountNumber,        typeof(String)},
            { ChartMetaDataType.AdmitTypeID,          typeof(String)},
            { ChartMetaDataType.AttendingPhysicianID, typeof(String)},
            { ChartMetaDataType.FacilityID,           typeof(String)},
            { ChartMetaDataType.PatientFirstName,     typeof(String)},
            { ChartMetaDataType.PatientLastName,      typeof(String)},
            { ChartMetaDataType.PatientMiddleName,    typeof(String)},
            { ChartMetaDataType.PatientSSN,           typeof(String)},
            { ChartMetaDataType.MasterPatientIndexID, typeof(String)},
            { ChartMetaDataType.ChartTitle,           typeof(String)},
            { ChartMetaDataType.DepartmentID,         typeof(String)},
            { ChartMetaDataType.AdmitDate,            typeof(DateTime)},
            { ChartMetaDataType.MedicalServiceID,     typeof(String)},
            { ChartMetaDataType.PrimaryCarePhysicianID,typeof(String)},
            { ChartMetaDataType.ReferringPhysicianID, typeof(String)},
            { ChartMetaDataType.TotalCharges,         typeof(Decimal)},
            { ChartMetaDataType.DefaultUnitID,        typeof(String)},
            { ChartMetaDataType.DischargeDate,        typeof(DateTime)},
            { ChartMetaDataType.FinancialClass,       typeof(String)},
            { ChartMetaDataType.PayorID,              typeof(String)},
            { ChartMetaDataType.MedicalRecordNumber,  typeof(String)},
            { ChartMetaDataType.PatientDisposition,   typeof(String)},
        };

        /// <summary>
        /// Gets a Comparison for Sorting Charts by their ChartMetaDataType
        /// </summary>
        public static Comparison<ChartSearchChart> GetComparison(ChartMetaDataType chartMetaDataType, bool sortAscending)
        {
            // The column type is chosen once, when the comparer is built; each returned lambda
            // captures chartMetaDataType and sortAscending and reads both values again on every
            // comparison.
            var type = _resultsListColumnDataType[chartMetaDataType];
            if (typeof(String) == type)
            {
                return (left, right) =>
                {
                    // The cast requires getPropertyValue to return a string for every column typed
                    // String, or the comparison throws InvalidCastException.
                    var leftString = (string)left.getPropertyValue(chartMetaDataType);
                    var rightString = (string)right.getPropertyValue(chartMetaDataType);
                    // The left value must not be null, because CompareTo is called on it.
                    int result = leftString.CompareTo(rightString);
                    if (!sortAscending)
                    {
                        // Descending flips the sign, so a result of -1 for "Adams" against "Baker"
                        // becomes 1 and puts "Baker" first.
                        return -1*result;
                    }
                    return result;
                };
            }
            else if (typeof(Decimal) == type)
            {
                return (left, right) =>
                {
                    // Unboxing needs an exact decimal, so TotalCharges must stay decimal for this
                    // cast to work.
                    var leftDecimal = (decimal)left.getPropertyValue(chartMetaDataType);
                    var rightDecimal = (decimal)right.getPropertyValue(chartMetaDataType);
                    int result = leftDecimal.CompareTo(rightDecimal);
                    if (!sortAscending)
                    {
                        return -1 * result;
                    }
                    return result;
                };
            }
            else if (typeof(DateTime) == type)
            {
                return (left, right) =>
                {
                    // getPropertyValue already strips the time, and the comparison below uses
                    // .Date again, so 9:00 and 17:00 on one day compare equal.
                    var leftDateTime = (DateTime)left.getPropertyValue(chartMetaDataType);
                    var rightDateTime = (DateTime)right.getPropertyValue(chartMetaDataType);
                    int result;
                    // The empty date always sorts before any real date in ascending order, and
                    // after it in descending order.
                    if (BelviZaEmptyTime.IsBelviZaNull(leftDateTime) && BelviZaEmptyTime.IsBelviZaNull(rightDateTime))
                    {
                        // They are equal
                        result = 0;
                    }
                    else if (BelviZaEmptyTime.IsBelviZaNull(leftDateTime))
                    {
                        // left is lower than the right
                        result = -1;
                    }
                    else if (BelviZaEmptyTime.IsBelviZaNull(rightDateTime))
                    {
                        // left is higher than the right
                        result = 1;
                    }
                    else
                    {
                        // Normal Comparison
                        result = leftDateTime.Date.CompareTo(rightDateTime.Date);
                    }
                    
                    // The sign flips after the empty-date cases, so in descending order empty
                    // dates go after all real dates.
                    if (!sortAscending)
                    {
                        return -1 * result;
                    }
                    return result;
                };
            }
            else
            {
                // Every type in the table is String, Decimal or DateTime, so a new column type
                // reaches this throw until it gets its own branch.
                throw new InvalidOperationException("Unsupported Type for Chart sorting by ChartMetaDataType");
            }
        }

        /// <summary>
        /// Gets property display value
        /// </summary>
        public string GetPropertyDisplayValue(ChartMetaDataType chartMetaDataType)
        {
            // The table is checked before getPropertyValue runs, so an unlisted column throws
            // KeyNotFoundException before any lookup.
            var type = _resultsListColumnDataType[chartMetaDataType];
            // For ID columns this runs the data-source lookup behind the matching name property.
            var value = getPropertyValue(chartMetaDataType);
            if (typeof(DateTime) == type)
            {
                // Only DateTime columns reach this cast, and getPropertyValue returns a DateTime
                // for both of them.
                var date = (DateTime) value;
                if (BelviZaEmptyTime.IsBelviZaNull(date))
                {
                    return string.Empty;
                }
                // The "d" format is the short date pattern of the current culture.
                return date.ToString("d");
            }
            // Strings come back as they are, TotalCharges is formatted with the current culture,
            // and a null value gives an empty string.
            return Convert.ToString(value);
        }

        /// <summary>
        /// Returns the value that is both sorted and shown, so sort order matches what the user
        /// sees, such as names instead of IDs.
        /// </summary>
        private object getPropertyValue(ChartMetaDataType chartMetadataType)
        {
            // Each key in _resultsListColumnDataType has a case here. A new column needs both a
            // case and a table entry whose type matches the value returned.
            switch (chartMetadataType)
            {
                case ChartMetaDataType.AdmittingPhysicianID:
                    return AdmittingPhysicianName;
                case ChartMetaDataType.AdmitSource:
                    return AdmitSource;
                case ChartMetaDataType.AdmitTypeID:
                    return AdmitTypeName;
                case ChartMetaDataType.AttendingPhysicianID:
                    return AttendingPhysicianName;
                case ChartMetaDataType.AccountNumber:
                    return AccountNumber;
                case ChartMetaDataType.ChartTitle:
                    return ChartTitle;
                case ChartMetaDataType.DepartmentID:
                    return DepartmentName;
                case ChartMetaDataType.DischargeDate:
                    // Returns only the date part, so the time of day never affects sorting or
                    // display.
                    return DischargeDate.Date;
                case ChartMetaDataType.FacilityID:
                    return FacilityName;
                case ChartMetaDataType.PatientLastName:
                    return PatientLastName;
                case ChartMetaDataType.PatientFirstName:
                    return PatientFirstName;
                case ChartMetaDataType.MedicalRecordNumber:
                    return MedicalRecordNumber;
                case ChartMetaDataType.MasterPatientIndexID:
                    // This column is typed String, so MasterPatientIndexNumber must be a string
                    // for the string comparer's cast.
                    return MasterPatientIndexNumber;
                case ChartMetaDataType.PatientMiddleName:
                    return PatientMiddleName;
                case ChartMetaDataType.PrimaryCarePhysicianID:
                    return PrimaryCarePhysicianName;
                case ChartMetaDataType.PatientSSN:
                    return PatientSSN;
                case ChartMetaDataType.DefaultUnitID:
                    return UnitName;
                case ChartMetaDataType.FinancialClass:
                    return FinancialClass;
                case ChartMetaDataType.PayorID:
                    return PayorName;
                case ChartMetaDataType.PatientDisposition:
                    return PatientDisposition;
                case ChartMetaDataType.MedicalServiceID:
                    return ServiceName;
                case ChartMetaDataType.AdmitDate:
                    return AdmitDate.Date;
                case ChartMetaDataType.ReferringPhysicianID:
                    return ReferringPhysicianName;
                case ChartMetaDataType.TotalCharges:
                    // Returned boxed; the Decimal comparer unboxes it directly.
                    return TotalCharges;
                default:
                    // Both callers look up the table first, so this runs only for a table key that
                    // has no case here.
                    throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}", chartMetadataType));
            }
        }
    }
}
