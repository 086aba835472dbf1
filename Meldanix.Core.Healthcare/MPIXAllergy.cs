/*
 * Wraps one patient allergy record from a named data source and exposes its columns as read-only
 * properties, turning coded columns into descriptions through CodedEntry lookups against that data
 * source. GetAllergies loads the allergies the data access returns for a patient index ID and can
 * sort them with a MultiComparison. For chart display and sorting, getChartMetadataValue maps a
 * ChartMetaDataType to one property value. Both the display formatter and the comparisons built by
 * GetChartMetaDataComparison read that value. GetAllergyInfoMultiComparisonForSortColumns turns a
 * list of sort columns into those per-column comparisons.
 */
using System;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Contains mpixallergy data and action methods.
    /// </summary>
    public class MPIXAllergy : CoreDataObjectContainerDataSourceBased<FenteLor.mpixallergy>
    {
        #region Constructor
        /// <summary>
        /// Marked obsolete with the error flag, so any code that calls it fails to compile; unlike
        /// the other constructor, it does not set DataSourceName, which every coded property passes
        /// to the lookup.
        /// </summary>
        [Obsolete("Do not use", true)]
        public MPIXAllergy()
        { }

        public MPIXAllergy(string dataSourceName)
        {
            // All coded properties resolve their descriptions against this data source name.
            DataSourceName = dataSourceName;
        }
        #endregion
        #region PublicProperties

        public long MPIID
        {
            get { return dataObject.mpinum; }
        }

        public string PrimaryAllergyDescription
        {
            // The lookup runs on every read of this property, because the class stores no copy of
            // the description; the same holds for each coded property below.
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.allergynum1); }
        }

        public string SecondaryAllergyDescription
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.allergynum2); }
        }

        public DateTime DateRecognized
        {
            get { return dataObject.daterecognized; }
        }

        public string Severity
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.severity); }
        }

        public string Probability
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.probability); }
        }

        public string ReactionCode
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.reactioncode); }
        }

        public string ReactionText
        {
            get { return dataObject.reactiontext; }
        }

        public string AllergyType
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.allergytype); }
        }

        public string ReporterName
        {
            get { return dataObject.reportername; }
        }

        public string DrugDetail
        {
            get { return dataObject.drugdetail; }
        }

        public string RouteCode
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.routecode); }
        }

        public DateTime StartDate
        {
            get { return dataObject.startdate; }
        }

        public DateTime EndDate
        {
            get { return dataObject.enddate; }
        }

        public string DrugType
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.drugtype); }
        }

        public string InformationSourceCode
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.infosourcecode); }
        }

        public DateTime OnsetDate
        {
            get { return dataObject.onsetdate; }
        }

        public string AllergyIndicator
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.allergyindicator); }
        }

        public string UpdateReason
        {
            get { return dataObject.updatereason; }
        }
        #endregion
        #region InternalProperties
        private long Flags
        {
            get { return dataObject.flags; }
        }
        #endregion
        #region PublicMethods

        public static MPIXAllergyList GetAllergies(string dataSourceName, long mpiID, MultiComparison<MPIXAllergy> sortComparer = null)
        {
            // A new data access object is created for the given data source on each call.
            MPIXAllergyDataAccess mpiXAllergyDataAccess
                = new MPIXAllergyDataAccess(dataSourceName);

            MPIXAllergyList allergies = mpiXAllergyDataAccess.GetAllergies(mpiID);

            // With no comparer, the list comes back in the order the data access produced it.
            if (sortComparer != null)
            {
                allergies.Sort(sortComparer);
            }

            return allergies;
        }

        /// <summary>
        /// Dates that IsBelviZaNull reports as null display as an empty string; other dates use the
        /// short date pattern. Non-date values go through Convert.ToString, which turns null into
        /// an empty string.
        /// </summary>
        public string GetChartMetadataValueForDisplay(ChartMetaDataType chartMetadataType)
        {
            // The type that GetDataType declares picks the formatting branch, not the runtime type
            // of the value; for a date type the value must be a DateTime, or the unboxing cast
            // below throws InvalidCastException.
            Type dataType = chartMetadataType.GetDataType();
            object value = getChartMetadataValue(chartMetadataType);
            if (typeof(DateTime) == dataType)
            {
                DateTime dateValue = (DateTime)value;
                // The date has already lost its time of day in getChartMetadataValue, so a value
                // recorded at 14:30 prints only its date in the current culture's short pattern.
                return dateValue.IsBelviZaNull() ? string.Empty : dateValue.ToString("d");
            }
            else
            {
                return Convert.ToString(value);
            }
        }
        private object getChartMetadataValue(ChartMetaDataType chartMetadataType)
        {
            // Coded fields come back as descriptions rather than raw codes, and dates come back as
            // .Date. Any type without a case, including every medical alert type, throws, so a
            // comparison built for such a field fails only when it runs.
            switch (chartMetadataType)
            {
                case ChartMetaDataType.AllergenDescription:
                    return PrimaryAllergyDescription;
                case ChartMetaDataType.AllergenDescription2:
                    return SecondaryAllergyDescription;
                case ChartMetaDataType.DateRecognized:
                    // Dropping the time means two allergies recognized on the same day compare
                    // equal and display the same text.
                    return DateRecognized.Date;
                case ChartMetaDataType.Indicator:
                    return AllergyIndicator;
                case ChartMetaDataType.Type:
                    return AllergyType;
                case ChartMetaDataType.DrugDetail:
                    return DrugDetail;
                case ChartMetaDataType.DrugType:
                    return DrugType;
                case ChartMetaDataType.EndDate:
                    return EndDate.Date;
                case ChartMetaDataType.InformationSourceCode:
                    return InformationSourceCode;
                case ChartMetaDataType.OnsetDate:
                    return OnsetDate.Date;
                case ChartMetaDataType.Probability:
                    return Probability;
                case ChartMetaDataType.ReactionCode:
                    return ReactionCode;
                case ChartMetaDataType.ReactionText:
                    return ReactionText;
                case ChartMetaDataType.ReporterName:
                    return ReporterName;
                case ChartMetaDataType.RouteCode:
                    return RouteCode;
                case ChartMetaDataType.Severity:
                    return Severity;
                case ChartMetaDataType.StartDate:
                    return StartDate.Date;
                case ChartMetaDataType.UpdateReason:
                    return UpdateReason;
                default:
                    throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}"
                                                                     , chartMetadataType));
            }
        }
        public static Comparison<MPIXAllergy> GetChartMetaDataComparison(ChartMetaDataType chartMetaDataType, bool sortAscending)
        {
            // The data type is checked once, when the comparison is built, so an unsupported type
            // throws here rather than during sorting.
            Type dataType = chartMetaDataType.GetDataType();
            if (typeof(string) == dataType)
            {
                return (left, right) =>
                {
                    // Both casts assume getChartMetadataValue returns a string for any field that
                    // GetDataType reports as string; a null value passes the cast.
                    string leftValue = (string)left.getChartMetadataValue(chartMetaDataType);
                    string rightValue = (string)right.getChartMetadataValue(chartMetaDataType);
                    // A null string sorts before any non-null string.
                    int result = string.Compare(leftValue, rightValue);
                    // Negating reverses the order: comparing "Hives" with "Rash" gives a negative
                    // result ascending and a positive one descending, so "Rash" comes first.
                    if (false == sortAscending)
                    {
                        result *= -1;
                    }
                    return result;
                };
            }
            else if (typeof(DateTime) == dataType)
            {
                return (left, right) =>
                {
                    DateTime leftValue = (DateTime)left.getChartMetadataValue(chartMetaDataType);
                    DateTime rightValue = (DateTime)right.getChartMetadataValue(chartMetaDataType);
                    // Because both values were cut to .Date, entries from the same day return 0
                    // here.
                    int result = leftValue.CompareTo(rightValue);
                    if (false == sortAscending)
                    {
                        result *= -1;
                    }
                    return result;
                };
            }
            else
            {
                throw new InvalidOperationException(
                    "Unsupported Type for CrossFacilityDocument sorting by ChartMetaDataType");
            }
        }

        public static MultiComparison<MPIXAllergy> GetAllergyInfoMultiComparisonForSortColumns(SortColumnList sortColumns)
        {
            // The lambda turns each sort column's Field and IsAscending into one comparison, so a
            // column whose data type is neither string nor DateTime throws
            // InvalidOperationException when it is converted.
            return MultiComparison<MPIXAllergy>.GetComparisonForSortColumns(
                sortColumns,
                column => GetChartMetaDataComparison(column.Field, column.IsAscending));
        }
        #endregion
    }
}
