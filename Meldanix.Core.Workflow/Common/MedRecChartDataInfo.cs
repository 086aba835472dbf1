using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Core.Workflow.MedRec.ChartData;

namespace Meldanix.Core.Workflow.Common
{
    /// <summary>
    /// Describes a data item of a medical record chart: its name, the keyword data type its values
    /// have (1 large numeric, 2 alphanumeric, 3 currency, 4 date, 6 small numeric) and whether it
    /// is compared case sensitively.
    /// </summary>
    public sealed class MedRecChartDataInfo
    {
        private const long AlphaNumeric = 2L;
        private const long Currency = 3L;
        private const long Date = 4L;
        private const long SmallNumeric = 6L;

        private static readonly MedRecChartDataInfo[] _allChartDataInfo =
        {
            new MedRecChartDataInfo(ChartDataItem.AdmitDate, Date),
            new MedRecChartDataInfo(ChartDataItem.AdmitSource, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.AdmittingPhysicianFullName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.AdmitType, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.AttendingPhysicianFullName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.DeptName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.DiagnosisCode, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.DischargeDate, Date),
            new MedRecChartDataInfo(ChartDataItem.Disposition, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.FacilityName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.FinancialClass, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.LengthOfStay, SmallNumeric),
            new MedRecChartDataInfo(ChartDataItem.PatientDOB, Date),
            new MedRecChartDataInfo(ChartDataItem.PatientFirstName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.PatientLastName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.PatientSex, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.Payor, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.ProcedureCode, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.ServiceType, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.TotalCharges, Currency),
            new MedRecChartDataInfo(ChartDataItem.PatientAge, SmallNumeric),
            new MedRecChartDataInfo(ChartDataItem.PatientType, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.ConsultingPhysicianFullName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.ReferringPhysicianFullName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.PrimaryCarePhysicianFullName, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.DiagnosisRelGroups, AlphaNumeric),
            new MedRecChartDataInfo(ChartDataItem.AllOccupiedUnits, AlphaNumeric),
        };

        private MedRecChartDataInfo(ChartDataItem item, long dataType)
        {
            Item = item;
            DataType = dataType;
            Name = Regex.Replace(item.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>Gets the information of every chart data item.</summary>
        public static IEnumerable<MedRecChartDataInfo> AllChartDataInfo => _allChartDataInfo;

        /// <summary>Gets the chart data item.</summary>
        public ChartDataItem Item { get; }

        /// <summary>Gets the display name of the item.</summary>
        public string Name { get; }

        /// <summary>Gets the keyword data type of the item's values.</summary>
        public long DataType { get; }

        /// <summary>Gets a value indicating whether values are compared case sensitively.</summary>
        public bool IsCaseSensitive => false;

        /// <summary>Gets a value indicating whether the values are text.</summary>
        public bool IsStringData => DataType == AlphaNumeric;

        /// <summary>Gets the information of the item; throws for an item that has none.</summary>
        public static MedRecChartDataInfo GetChartDataInfo(ChartDataItem item)
        {
            MedRecChartDataInfo info = _allChartDataInfo.FirstOrDefault(o => o.Item == item);
            if (info == null)
            {
                throw new ArgumentOutOfRangeException(nameof(item), item, "Unknown chart data item.");
            }
            return info;
        }
    }
}
