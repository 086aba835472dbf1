/*
 * Wraps one patient medical alert record from a named data source. Coded columns become
 * descriptions through CodedEntry lookups, and the death indicator is read from the flags column.
 * GetMedicalAlerts loads a patient's alerts and can sort them. getChartMetadataValue maps
 * medical-alert ChartMetaDataType values to properties, and both display formatting and the
 * comparisons from GetChartMetaDataComparison use that mapping.
 * GetMedicalAlertInfoMultiComparisonForSortColumns builds the comparisons from sort columns.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using System;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Contains the mpixmedalert data and action methods.
    /// </summary>
    public class MPIXMedicalAlert : CoreDataObjectContainerDataSourceBased<FenteLor.mpixmedalert>
    {
        #region Constructor
        /// <summary>
        /// Any call fails to compile because of the error flag, and this constructor does not set
        /// the DataSourceName that the coded properties use.
        /// </summary>
        [Obsolete("Do not use", true)]
        public MPIXMedicalAlert()
        { }

        public MPIXMedicalAlert(string dataSourceName)
        {
            DataSourceName = dataSourceName;
        }
        #endregion
        #region PublicProperties

        public long MPIID
        {
            get { return dataObject.mpinum; }
        }

        public string MedicalAlert
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.medalertnum); }
        }

        public DateTime DateRecognized
        {
            get { return dataObject.daterecognized; }
        }

        public string AbnormalFlag
        {
            get { return CodedEntry.GetCodedEntryDescription(DataSourceName, dataObject.abnormalflag); }
        }

        public bool IsDeathIndicator
        {
            // True only when FlagUtility.IsFlagSet reports MedicalAlertFlag.DeathIndicator in the
            // record's flags; this is the only property here derived from Flags.
            get { return FlagUtility.IsFlagSet(Flags, MedicalAlertFlag.DeathIndicator); }
        }

        public string ResponsibleObserver
        {
            get { return dataObject.responsibleobserver; }
        }

        public DateTime StartDate
        {
            get { return dataObject.startdate; }
        }

        public DateTime EndDate
        {
            get { return dataObject.enddate; }
        }

        public string Remarks
        {
            get { return dataObject.remarks; }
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

        public static MPIXMedicalAlertList GetMedicalAlerts(string dataSourceName, long mpiID, MultiComparison<MPIXMedicalAlert> sortComparer = null)
        {
            MPIXMedicalAlertDataAccess mpiXMedicalAlertDataAccess
                = new MPIXMedicalAlertDataAccess(dataSourceName);

            MPIXMedicalAlertList medicalAlerts = mpiXMedicalAlertDataAccess.GetMedicalAlerts(mpiID);

            // Without a comparer, the alerts keep the order the data access returned.
            if (sortComparer != null)
            {
                medicalAlerts.Sort(sortComparer);
            }

            return medicalAlerts;
        }

        /// <summary>
        /// Dates that IsBelviZaNull reports as null display as an empty string; other dates use the
        /// short date pattern.
        /// </summary>
        public string GetChartMetadataValueForDisplay(ChartMetaDataType chartMetadataType)
        {
            Type dataType = chartMetadataType.GetDataType();
            // The branch follows the declared type from GetDataType, so a date field must yield a
            // DateTime, or the cast throws.
            object value = getChartMetadataValue(chartMetadataType);
            if (typeof(DateTime) == dataType)
            {
                DateTime dateValue = (DateTime)value;
                return dateValue.IsBelviZaNull() ? string.Empty : dateValue.ToString("d");
            }
            else
            {
                return Convert.ToString(value);
            }
        }

        private object getChartMetadataValue(ChartMetaDataType chartMetadataType)
        {
            // Only the medical-alert field types, several with a MedicalAlert prefix, have cases.
            // Allergy types such as Severity reach the default and throw.
            switch (chartMetadataType)
            {
                case ChartMetaDataType.AbnormalFlag:
                    return AbnormalFlag;
                case ChartMetaDataType.MedicalAlert:
                    return MedicalAlert;
                case ChartMetaDataType.MedicalAlertDateRecognized:
                    // Cutting to .Date makes alerts recognized on the same day compare equal and
                    // display identically.
                    return DateRecognized.Date;
                case ChartMetaDataType.MedicalAlertEndDate:
                    return EndDate.Date;
                case ChartMetaDataType.Remarks:
                    return Remarks;
                case ChartMetaDataType.ResponsibleObserver:
                    return ResponsibleObserver;
                case ChartMetaDataType.MedicalAlertStartDate:
                    return StartDate.Date;
                case ChartMetaDataType.MedicalAlertUpdateReason:
                    return UpdateReason;
                default:
                    throw new InvalidOperationException(string.Format("Unrecognized ChartMetaDataType {0}"
                                                                     , chartMetadataType));
            }
        }

        public static Comparison<MPIXMedicalAlert> GetChartMetaDataComparison(ChartMetaDataType chartMetaDataType, bool sortAscending)
        {
            // Field types other than string and DateTime are rejected once, at build time, instead
            // of on every comparison.
            Type dataType = chartMetaDataType.GetDataType();
            if (typeof(string) == dataType)
            {
                return (left, right) =>
                {
                    string leftValue = (string)left.getChartMetadataValue(chartMetaDataType);
                    string rightValue = (string)right.getChartMetadataValue(chartMetaDataType);
                    // A null string sorts before any other value, so a missing remark or observer
                    // does not break the sort.
                    int result = string.Compare(leftValue, rightValue);
                    // Descending order negates the result, so a negative string.Compare value
                    // becomes positive and the pair swaps.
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

        public static MultiComparison<MPIXMedicalAlert> GetMedicalAlertInfoMultiComparisonForSortColumns(SortColumnList sortColumns)
        {
            // Each sort column's Field and IsAscending are handed to GetChartMetaDataComparison,
            // so an unsupported column type throws when that column is converted.
            return MultiComparison<MPIXMedicalAlert>.GetComparisonForSortColumns(
                sortColumns,
                column => GetChartMetaDataComparison(column.Field, column.IsAscending));
        }
        #endregion
    }
}
