/*
 * Reads individual fields of one medical chart, and lookup rows joined to it, from a named data
 * source, and writes the coding-queue log rows for a chart entering or leaving a queue. Each
 * getter checks its arguments, runs one of the static prebuilt queries below with the chart number
 * as parameter through a new DatabaseContext from the base class's NewDatabaseContext, maps the
 * first row or every row to a data object, and reports success through its bool result with a
 * default in the out value. Chart and chart-extension fields go through GetChart and GetChartExt,
 * which query again on every call, so reading several chart fields means several round trips. The
 * coding-queue pair must run in order for the same chart and queue: AddLogsWhenEnteringCodingQueue
 * creates the chartcodeflow row that UpdateLogsWhenExitingCodingQueue later reads, deletes and
 * copies into chartcodehist. Two lazily filled lookup caches, for admit types and physicians, are
 * the only mutable instance state.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Microsoft.Extensions.DependencyInjection;

using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    // Code coverage on this will be poor because the Meldanix.Data library is a dependency AND we cannot create IDataSourceProvider instances
    // We've designed the system so we cannot PROPERLY abstract away DataSources
    [ExcludeFromUnitTestCodeCoverage(
        justification: "We cannot abstract away Meldanix.Data")]
    [DependencyInjected(
        ServiceLifetime.Singleton,
        typeof(IMedicalChartDataAccess))]
    internal class MedicalChartDataAccess : DataAccessBase, IMedicalChartDataAccess
    {
        /// <summary>
        /// The provider is needed later only by the two coding-queue log methods, which ask it for
        /// the data source's clock; every query otherwise goes through NewDatabaseContext.
        /// </summary>
        public MedicalChartDataAccess(IDataSourceProvider dataSourceProvider)
        {
            // Rejecting a null provider here makes the failure show at construction rather than at
            // the first log write.
            Guard.VerifyArgumentNotNull(dataSourceProvider, "dataSourceProvider");

            _dataSourceProvider = dataSourceProvider;
            // Starts with all three lookup caches unloaded, so the first GetAdmitTypesByName or
            // GetPhysicianInfoByName call queries the database and fills them.
            SetAllDictionariesToNull();
        }

        /// <summary>
        /// Succeeds whenever the chart row exists, even if its admit date column holds no real
        /// date. When the chart is missing, admitDate stays at BelviZaEmptyTime.Value and the method
        /// returns false.
        /// </summary>
        bool IMedicalChartDataAccess.GetAdmitDate(string dataSourceName, long chartID, out DateTime admitDate)
        {
            // Every public method opens with the same two guards: a data source name that is not
            // blank and a chart number above zero, so a chart number of 0 or less throws before
            // any query runs.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            // The default is assigned before the lookup so the out parameter is set on every
            // return path, as C# requires.
            admitDate = BelviZaEmptyTime.Value;

            // No check of the date value follows, so any stored admit date, however odd, counts as
            // success.
            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null)
            {
                admitDate = theChart.admitdate;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Reads from the chart extension row rather than the chart row. Success needs the row to
        /// exist and admitsrc to be non-empty, so a missing row and a blank column both give false
        /// with an empty string, and callers cannot tell the two apart.
        /// </summary>
        bool IMedicalChartDataAccess.GetAdmitSource(string dataSourceName, long chartID, out string admitSource)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            admitSource = string.Empty;

            chtextension theExtension = GetChartExt(dataSourceName, chartID);
            if (theExtension != null &&
                theExtension.admitsrc.Length > 0)
            {
                admitSource = theExtension.admitsrc;
                isSuccess = true;
            }

            return isSuccess;
        }
        /// <summary>
        /// Joins physicianinfo to chart on the chart's admitting physician number. Because it is an
        /// inner join, a chart with no matching physician yields no rows, FirstOrDefault returns
        /// null, the ?. chain ends in null and the method returns false.
        /// </summary>
        bool IMedicalChartDataAccess.GetAdmittingPhysicianFullName(string dataSourceName, long chartID, out string fullName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            fullName = string.Empty;

            // Only the first joined row is used; if the join returned several rows, the rest are
            // ignored.
            physicianinfo thePhysician = NewDatabaseContext(dataSourceName).Execute(
                _getAdmittingPhysicianQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<physicianinfo>();
            if (thePhysician != null &&
                thePhysician.fullphysname.Length > 0)
            {
                fullName = thePhysician.fullphysname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Same shape as GetAdmittingPhysicianFullName but joins on the chart's attending physician
        /// number, so the two methods can return different names for one chart.
        /// </summary>
        bool IMedicalChartDataAccess.GetAttendingPhysicianFullName(string dataSourceName, long chartID, out string fullName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            fullName = string.Empty;

            physicianinfo thePhysician = NewDatabaseContext(dataSourceName).Execute(
                _getAttendingPhysicianQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<physicianinfo>();
            if (thePhysician != null &&
                thePhysician.fullphysname.Length > 0)
            {
                fullName = thePhysician.fullphysname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns the admit type's name, not its number; the number lives on the chart row and is
        /// used as the join key.
        /// </summary>
        bool IMedicalChartDataAccess.GetAdmitType(string dataSourceName, long chartID, out string admitTypeName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            admitTypeName = string.Empty;

            admittype theAdmitType = NewDatabaseContext(dataSourceName).Execute(
                _getAdmitTypeQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<admittype>();
            if (theAdmitType != null &&
                theAdmitType.admittypename.Length > 0)
            {
                admitTypeName = theAdmitType.admittypename;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Resolves the department by joining on the chart's department number; an unmatched number
        /// or a blank dptname both give false.
        /// </summary>
        bool IMedicalChartDataAccess.GetDepartmentName(string dataSourceName, long chartID, out string deptName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            deptName = string.Empty;

            meddepartment theDepartment = NewDatabaseContext(dataSourceName).Execute(
                _getDeptQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<meddepartment>();
            if (theDepartment != null &&
                theDepartment.dptname.Length > 0)
            {
                deptName = theDepartment.dptname;
                isSuccess = true;
            }

            return isSuccess;
        }
        /// <summary>
        /// Collects every diagnosis code linked to the chart through chtxdiagnosis, in the order
        /// the query returns them, keeping duplicates. For rows with codes "A", "" and "B" the
        /// result is ["A", "B"] and true; if every code is blank or there are no rows, the out
        /// array is empty and the result false.
        /// </summary>
        bool IMedicalChartDataAccess.GetDiagnosisCodes(string dataSourceName, long chartID, out string[] diagCodes)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;

            IEnumerable<AggregateDataObject> theResults = NewDatabaseContext(dataSourceName)
                .Execute(_getDiagCodesQuery, chartID);
            List<string> allDiagCodes = new List<string>();
            foreach (AggregateDataObject aggObject in theResults)
            {
                diagnosis theDiagnosis = aggObject.GetDataObject<diagnosis>();
                if (theDiagnosis != null &&
                    theDiagnosis.diagcode.Length > 0)
                {
                    allDiagCodes.Add(theDiagnosis.diagcode);
                    // The flag flips at most once; any single non-empty code makes the whole call
                    // succeed.
                    if (!(isSuccess))
                    {
                        isSuccess = true;
                    }
                }
            }

            // The out array is built only after the loop, so callers always get an array, never
            // null, even when nothing matched.
            diagCodes = allDiagCodes.ToArray();
            return isSuccess;
        }
        /// <summary>
        /// Works like GetDiagnosisCodes but walks chtxdiagrelgroup links to mrdiagrelgroup rows,
        /// skipping entries whose diagrelgroup text is empty.
        /// </summary>
        bool IMedicalChartDataAccess.GetDiagnosisRelatedGroups(string dataSourceName, long chartID, out string[] drgs)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;

            IEnumerable<AggregateDataObject> queryResult = NewDatabaseContext(dataSourceName)
                .Execute(_getDiagRelGroupsQuery, chartID);
            List<string> allData = new List<string>();
            foreach (AggregateDataObject aggObject in queryResult)
            {
                mrdiagrelgroup diags = aggObject.GetDataObject<mrdiagrelgroup>();
                if (diags != null &&
                    diags.diagrelgroup.Length > 0)
                {
                    allData.Add(diags.diagrelgroup);
                    if (!(isSuccess))
                    {
                        isSuccess = true;
                    }
                }
            }

            drgs = allData.ToArray();
            return isSuccess;
        }

        /// <summary>
        /// Like GetAdmitDate: success depends only on the chart row existing, and the discharge
        /// date is passed through as stored, with BelviZaEmptyTime.Value only when the chart is
        /// missing.
        /// </summary>
        bool IMedicalChartDataAccess.GetDischargeDate(string dataSourceName, long chartID, out DateTime dischargeDate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            dischargeDate = BelviZaEmptyTime.Value;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null)
            {
                dischargeDate = theChart.dischargedate;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Reads the disposition text from the chart extension row; an empty value is treated the
        /// same as a missing row.
        /// </summary>
        bool IMedicalChartDataAccess.GetDisposition(string dataSourceName, long chartID, out string disposition)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            disposition = string.Empty;

            chtextension theExtension = GetChartExt(dataSourceName, chartID);
            if (theExtension != null &&
                theExtension.chtdisposition.Length > 0)
            {
                disposition = theExtension.chtdisposition;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Joins medfacility on the chart's facility number and returns the facility name from the
        /// first row.
        /// </summary>
        bool IMedicalChartDataAccess.GetFacilityName(string dataSourceName, long chartID, out string facilityName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            facilityName = string.Empty;

            medfacility theFacility = NewDatabaseContext(dataSourceName).Execute(
                _getFacilityQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<medfacility>();
            if (theFacility != null &&
                theFacility.facilityname.Length > 0)
            {
                facilityName = theFacility.facilityname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Reads financialclass from the extension row; the return value, not the string, says
        /// whether a value was found.
        /// </summary>
        bool IMedicalChartDataAccess.GetFinancialClass(string dataSourceName, long chartID, out string financialClass)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            financialClass = string.Empty;

            chtextension theExtension = GetChartExt(dataSourceName, chartID);
            if (theExtension != null &&
                theExtension.financialclass.Length > 0)
            {
                financialClass = theExtension.financialclass;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// A stored length of stay of 0 and a missing chart both leave lengthOfStay at 0, so only
        /// the bool result separates them.
        /// </summary>
        bool IMedicalChartDataAccess.GetLengthOfStay(string dataSourceName, long chartID, out long lengthOfStay)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            lengthOfStay = 0;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null)
            {
                lengthOfStay = theChart.lengthofstay;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Date of birth comes straight from the chart row; no check is made on the stored date.
        /// </summary>
        bool IMedicalChartDataAccess.GetPatientDOB(string dataSourceName, long chartID, out DateTime patDOB)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            patDOB = BelviZaEmptyTime.Value;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null)
            {
                patDOB = theChart.ptdob;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Success needs a non-empty first name; a chart whose first name column is blank reports
        /// false just as a missing chart does.
        /// </summary>
        bool IMedicalChartDataAccess.GetPatientFirstName(string dataSourceName, long chartID, out string patFN)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            patFN = string.Empty;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null &&
                theChart.ptfirstname.Length > 0)
            {
                patFN = theChart.ptfirstname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Same rule as GetPatientFirstName, applied to the last name column.
        /// </summary>
        bool IMedicalChartDataAccess.GetPatientLastName(string dataSourceName, long chartID, out string patLN)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            patLN = string.Empty;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null &&
                theChart.ptlastname.Length > 0)
            {
                patLN = theChart.ptlastname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// The numeric sex code is returned unchanged; the default 0 used for a missing chart can
        /// also be a stored value, so read the bool result.
        /// </summary>
        bool IMedicalChartDataAccess.GetPatientSex(string dataSourceName, long chartID, out long patSex)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            patSex = 0;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null)
            {
                patSex = theChart.ptsex;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns the payor's medpayorcodehl7 code, not a name, found by joining medpayor to the
        /// chart extension's payor number.
        /// </summary>
        bool IMedicalChartDataAccess.GetPayor(string dataSourceName, long chartID, out string payorCode)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            payorCode = string.Empty;

            medpayor thePayor = NewDatabaseContext(dataSourceName).Execute(
                _getPayorQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<medpayor>();
            if (thePayor != null &&
                thePayor.medpayorcodehl7.Length > 0)
            {
                payorCode = thePayor.medpayorcodehl7;
                isSuccess = true;
            }

            return isSuccess;
        }
        /// <summary>
        /// Gathers every procedure code linked through chtxprocedure, duplicates kept, and succeeds
        /// when at least one code is non-empty; with no usable codes the out array is empty.
        /// </summary>
        bool IMedicalChartDataAccess.GetProcedureCodes(string dataSourceName, long chartID, out string[] procCodes)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;

            IEnumerable<AggregateDataObject> theResults = NewDatabaseContext(dataSourceName)
                .Execute(_getProcedureQuery, chartID);
            List<string> allProcCodes = new List<string>();
            foreach (AggregateDataObject aggObject in theResults)
            {
                medprocedure theProc = aggObject.GetDataObject<medprocedure>();
                if (theProc != null &&
                    theProc.medproccode.Length > 0)
                {
                    allProcCodes.Add(theProc.medproccode);
                    if (!(isSuccess))
                    {
                        isSuccess = true;
                    }
                }
            }

            procCodes = allProcCodes.ToArray();
            return isSuccess;
        }

        /// <summary>
        /// Returns the service's medservicecodehl7 value, joined through the chart extension's
        /// service number.
        /// </summary>
        bool IMedicalChartDataAccess.GetServiceType(string dataSourceName, long chartID, out string servType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            servType = string.Empty;

            medservice theService = NewDatabaseContext(dataSourceName).Execute(
                _getServiceTypeQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<medservice>();
            if (theService != null &&
                theService.medservicecodehl7.Length > 0)
            {
                servType = theService.medservicecodehl7;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Success depends only on the extension row existing, so a stored total of 0.0 is a
        /// successful read.
        /// </summary>
        bool IMedicalChartDataAccess.GetTotalCharges(string dataSourceName, long chartID, out decimal totalCharge)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            totalCharge = 0.0m;

            chtextension theExtension = GetChartExt(dataSourceName, chartID);
            if (theExtension != null)
            {
                totalCharge = theExtension.totalcharges;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Reads patienttype from the chart row; a blank type gives false with an empty string.
        /// </summary>
        bool IMedicalChartDataAccess.GetPatientType(string dataSourceName, long chartID, out string patType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            patType = string.Empty;

            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart != null &&
                theChart.patienttype.Length > 0)
            {
                patType = theChart.patienttype;
                isSuccess = true;
            }

            return isSuccess;
        }
        /// <summary>
        /// Returns one name per consltphysacclog row for the chart, so a physician logged for
        /// several consultations appears several times. The result is true once any row has a
        /// non-empty name.
        /// </summary>
        bool IMedicalChartDataAccess.GetConsultingPhysicianFullName(string dataSourceName, long chartID, out string[] fullNames)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;

            IEnumerable<AggregateDataObject> theConsultations = NewDatabaseContext(dataSourceName)
                .Execute(_getConsultPhysicianQuery, chartID);
            List<string> allNames = new List<string>();
            foreach (AggregateDataObject aggObject in theConsultations)
            {
                physicianinfo thePhysician = aggObject.GetDataObject<physicianinfo>();
                if (thePhysician != null &&
                    thePhysician.fullphysname.Length > 0)
                {
                    allNames.Add(thePhysician.fullphysname);
                    if (!(isSuccess))
                    {
                        isSuccess = true;
                    }
                }
            }

            fullNames = allNames.ToArray();
            return isSuccess;
        }
        /// <summary>
        /// Looks the referring physician up through the chart extension's referring physician
        /// number, not the chart row.
        /// </summary>
        bool IMedicalChartDataAccess.GetReferringPhysicianFullName(string dataSourceName, long chartID, out string fullName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            fullName = string.Empty;

            physicianinfo thePhysician = NewDatabaseContext(dataSourceName).Execute(
                _getReferPhysicianQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<physicianinfo>();
            if (thePhysician != null &&
                thePhysician.fullphysname.Length > 0)
            {
                fullName = thePhysician.fullphysname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Same pattern as the referring physician, keyed on the extension's primary care physician
        /// number.
        /// </summary>
        bool IMedicalChartDataAccess.GetPrimaryCarePhysicianFullName(string dataSourceName, long chartID, out string fullName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            bool isSuccess = false;
            fullName = string.Empty;

            physicianinfo thePhysician = NewDatabaseContext(dataSourceName).Execute(
                _getPrimaryCarePhysicianQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<physicianinfo>();
            if (thePhysician != null &&
                thePhysician.fullphysname.Length > 0)
            {
                fullName = thePhysician.fullphysname;
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Lists the chart's current medical unit first, then every earlier unit recorded in
        /// chartcolhist. The result is always true, even when both queries find nothing and the
        /// array is empty, and a unit that is both current and historical appears twice.
        /// </summary>
        bool IMedicalChartDataAccess.GetAllOccupiedMedUnitNames(string dataSourceName, long chartID, out string[] medunitnames)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            List<string> allMedUnits = new List<string>();
            // One context serves both queries, unlike the other getters, which each build their
            // own.
            DatabaseContext medContext = NewDatabaseContext(dataSourceName);
            medunit theUnit = medContext.Execute(_getCurrentMedUnitQuery, chartID)
                .FirstOrDefault()
                ?.GetDataObject<medunit>();
            if (theUnit != null &&
                theUnit.unitname.Length > 0)
            {
                allMedUnits.Add(theUnit.unitname);
            }

            // The history rows are filtered by field number ChartMetaDataType.MedicalUnit, and
            // each row's OLDFKEYVAL is joined to the unit number, so only earlier values of the
            // medical unit field are returned.
            IEnumerable<AggregateDataObject> medUnitResults = medContext.Execute(
                _getHistoricalMedUnitQuery,
                chartID,
                ChartMetaDataType.MedicalUnit);
            foreach (AggregateDataObject aggObject in medUnitResults)
            {
                medunit histUnit = aggObject.GetDataObject<medunit>();
                if (histUnit != null &&
                    histUnit.unitname.Length > 0)
                {
                    allMedUnits.Add(histUnit.unitname);
                }
            }

            medunitnames = allMedUnits.ToArray();
            return true;
        }

        /// <summary>
        /// Returns each distinct positive item type number attached to the chart, in first-seen
        /// order. For rows with item types 5, 0, 5 and 7 the result is [5, 7]: 0 fails the positive
        /// test and the second 5 is caught by Contains.
        /// </summary>
        long[] IMedicalChartDataAccess.GetDocumentTypesOnChart(string dataSourceName, long chartID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            IEnumerable<AggregateDataObject> theResults = NewDatabaseContext(dataSourceName)
                .Execute(_getChartDocQuery, chartID);
            List<long> theDocTypes = new List<long>();
            foreach (AggregateDataObject aggObject in theResults)
            {
                // The is-pattern also skips rows where GetDataObject returns null, because the
                // null-conditional turns them into a null that does not match long.
                if (aggObject.GetDataObject<chartxitemdata>()?.itemtypenum is long itemTypeID &&
                    itemTypeID > 0 &&
                    !(theDocTypes.Contains(itemTypeID)))
                {
                    theDocTypes.Add(itemTypeID);
                }
            }

            return theDocTypes.ToArray();
        }

        /// <summary>
        /// Takes no chart number: it reads every document-type-to-lifecycle-state mapping, joined
        /// to the task list whose number equals the mapping's lcnum, and wraps each pair in a
        /// ChartTaskListxDocType. The list is fully built before it is returned.
        /// </summary>
        IEnumerable<IChartTaskListxDocType> IMedicalChartDataAccess.GetDocumentTypeSystemTasks(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            IEnumerable<AggregateDataObject> theResults = NewDatabaseContext(dataSourceName)
                .Execute(_getDocTypeSystemTasks);
            List<IChartTaskListxDocType> taskXDocTypes = new List<IChartTaskListxDocType>();
            foreach (AggregateDataObject aggObject in theResults)
            {
                chtlcstatexdoctype taskXDoctype = aggObject.GetDataObject<chtlcstatexdoctype>();
                tasklist taskDataObject = aggObject.GetDataObject<tasklist>();
                // Rows without a mapping part are skipped; the wrapper's constructor also requires
                // the task list part.
                if (taskXDoctype != null)
                {
                    ChartTaskListxDocType anotherXType = new ChartTaskListxDocType(taskXDoctype, taskDataObject);
                    taskXDocTypes.Add(anotherXType);
                }
            }

            return taskXDocTypes;
        }
        /// <summary>
        /// Records a chart entering a coding queue by inserting one chartcodeflow row. It refuses
        /// when a row already exists for the chart and queue, or when the chart cannot be found,
        /// and reports the reason through failureMsg; on success failureMsg stays empty.
        /// </summary>
        bool IMedicalChartDataAccess.AddLogsWhenEnteringCodingQueue(string dataSourceName,
            long chartID,
            long lifeCycleID,
            long queueID,
            out string failureMsg)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));

            bool isSuccess = false;
            failureMsg = string.Empty;

            DatabaseContext dbContext = NewDatabaseContext(dataSourceName);
            // The duplicate check matches only chtnum and statenum, so an existing row for the
            // same chart and queue blocks the insert even if its lifecycle number differs from
            // lifeCycleID.
            chartcodeflow flow = dbContext.Execute(_getChartflowQuery, chartID, queueID)
                .FirstOrDefault()
                ?.GetDataObject<chartcodeflow>();
            if (flow != null)
            {
                failureMsg = string.Format("A row has already existed in dranerel.chartcodeflow - chtnum: {0}, lcnum: {1} and statenum: {2}; another row cannot be inserted!", chartID, lifeCycleID, queueID);
                return false;
            }

            // The chart row is needed to copy its admit type and facility numbers into the new
            // flow row.
            chart theChart = GetChart(dataSourceName, chartID);
            if (theChart == null)
            {
                failureMsg = string.Format("Chart object is not found before logging chartcodeflow - chtnum: {0}, lcnum: {1} and statenum: {2}", chartID, lifeCycleID, queueID);
                return false;
            }

            // The entry date is taken from the data source's own clock through the provider, so it
            // follows the database's time rather than the local machine's.
            IDataSource theDataSource = _dataSourceProvider.GetDataSource(dataSourceName);

            chartcodeflow theFlow = new chartcodeflow();
            theFlow.chtnum = chartID;
            // codingflownum, codingqueuenum, usernum, iscompleted and processpriority are written
            // as fixed values; only the chart, lifecycle, state, date, admit type and facility
            // vary per call.
            theFlow.codingflownum = 100;
            theFlow.codingqueuenum = 100;
            theFlow.usernum = 0;
            theFlow.entrydate = theDataSource.GetDataSourceTime();
            theFlow.iscompleted = 0;
            theFlow.admittypenum = theChart.admittypenum;
            theFlow.facilitynum = theChart.facilitynum;
            theFlow.processpriority = 0;
            theFlow.lcnum = lifeCycleID;
            theFlow.statenum = queueID;

            // A false result from Insert is turned into a failure message instead of an exception,
            // with failOnConstraintViolation passed as false.
            if (dbContext.Insert(theFlow, failOnConstraintViolation: false) == false)
            {
                failureMsg = string.Format("Failed to insert a row into dranerel.chartcodeflow - chtnum: {0}, lcnum: {1} and statenum: {2}", chartID, lifeCycleID, queueID);
                return false;
            }

            isSuccess = true;

            return isSuccess;
        }

        /// <summary>
        /// Moves the chart's chartcodeflow row for this queue into chartcodehist: it reads the row,
        /// deletes it, then inserts a history row built from its values.
        /// AddLogsWhenEnteringCodingQueue must have created the row first, or the call fails at the
        /// first check.
        /// </summary>
        bool IMedicalChartDataAccess.UpdateLogsWhenExitingCodingQueue(string dataSourceName,
            long chartID,
            long queueID,
            long userID,
            out string failureMsg)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
            Guard.VerifyArgumentGreaterThanZero(userID, nameof(userID));

            bool isSuccess = false;
            failureMsg = string.Empty;

            DatabaseContext dbContext = NewDatabaseContext(dataSourceName);
            // The flow row is read before the delete so its numbers, user and entry date can still
            // be copied into the history row afterwards.
            chartcodeflow flow = dbContext.Execute(_getChartflowQuery, chartID, queueID)
                .FirstOrDefault()
                ?.GetDataObject<chartcodeflow>();
            if (flow == null)
            {
                failureMsg = string.Format("No row found in dranerel.chartcodeflow for removing - chtnum: {0} and statenum: {1}; this row must exist to add a row into dranerel.chartcodehist", chartID, queueID);
                return false;
            }

            // For the delete query Execute returns a row count; zero or less means nothing was
            // removed, which is treated as failure before any history row is written.
            if (dbContext.Execute(_removeChartCodeFlowQuery, chartID, queueID) <= 0)
            {
                failureMsg = string.Format("Failed to remove the row from dranerel.chartcodeflow before inserting a row into chartcodehist - chtnum: {0} and statenum: {1}", chartID, queueID);
                return false;
            }

            IDataSource theDataSource = _dataSourceProvider.GetDataSource(dataSourceName);

            chartcodehist theHist = new chartcodehist();
            theHist.chtnum = chartID;
            theHist.codingflownum = flow.codingflownum;
            theHist.codingqueuenum = flow.codingqueuenum;
            // transituser records the userID passed in, while usernum keeps the value stored on
            // the flow row, so the history can hold two different users.
            theHist.transituser = userID;
            theHist.usernum = flow.usernum;
            // entrydate is carried over from the flow row and finishdate is the data source's
            // current time, so the pair spans the chart's time in the queue.
            theHist.entrydate = flow.entrydate;
            theHist.finishdate = theDataSource.GetDataSourceTime();
            theHist.lcnum = flow.lcnum;
            theHist.statenum = flow.statenum;
            if (dbContext.Insert(theHist, failOnConstraintViolation: false) == false)
            {
                failureMsg = string.Format("Failed to insert a row into chartcodehist - chtnum: {0} and statenum: {1}", chartID, queueID);
                return false;
            }

            isSuccess = true;

            return isSuccess;
        }

        /// <summary>
        /// Returns the chart number of the first chart whose WFITEMNUM matches, or -1 when no chart
        /// matches; any further matching charts are ignored.
        /// </summary>
        long IMedicalChartDataAccess.GetChartIDByWFItemNum(string dataSourceName, long wfItemNum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(wfItemNum, nameof(wfItemNum));

            return NewDatabaseContext(dataSourceName).Execute(_getChartsByWFItemnum, wfItemNum)
                .FirstOrDefault()
                ?.GetDataObject<chart>()
                .chtnum
                ?? -1;
        }

        /// <summary>
        /// Shared by every getter that reads a column of the chart row. Nothing is cached, so each
        /// call runs the chart query again, and it returns null when no chart has that number.
        /// </summary>
        private chart GetChart(string dataSourceName, long chartID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            return NewDatabaseContext(dataSourceName).Execute(
                _getChartQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<chart>();
        }

        /// <summary>
        /// Same as GetChart for the chart extension row; null when the chart has no extension row.
        /// </summary>
        private chtextension GetChartExt(string dataSourceName, long chartID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(chartID, nameof(chartID));

            return NewDatabaseContext(dataSourceName).Execute(
                _getChartExtQuery,
                chartID)
                .FirstOrDefault()
                ?.GetDataObject<chtextension>();
        }

        /// <summary>
        /// Loads every admit type once, keyed by its name in upper case, and returns the same
        /// dictionary on later calls. Only the first call's data source is queried; later calls
        /// return the cached dictionary whatever name they pass. When two names upper-case alike,
        /// the row read last wins.
        /// </summary>
        private Dictionary<string, admittype> GetAdmitTypesByName(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            if (_admitTypesByName == null)
            {
                _admitTypesByName = new Dictionary<string, admittype>();
                IQuery admitTypesQuery = Select.From<admittype>().EndQuery;
                foreach (AggregateDataObject aggObject in NewDatabaseContext(dataSourceName).Execute(admitTypesQuery))
                {
                    admittype oneAdmitType = aggObject.GetDataObject<admittype>();
                    // ToUpper without arguments uses the current culture, so lookups must
                    // upper-case their keys the same way to match.
                    _admitTypesByName[oneAdmitType.admittypename.ToUpper()] = oneAdmitType;
                }
            }

            return _admitTypesByName;
        }

        /// <summary>
        /// Fills two caches in one pass over all physicians: by upper-cased full name and by
        /// usernum. Only the by-name dictionary is returned, and as with admit types, later
        /// duplicate keys overwrite earlier ones and only the first call's data source is read.
        /// </summary>
        private Dictionary<string, physicianinfo> GetPhysicianInfoByName(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            if (_physInfoByName == null)
            {
                _physInfoByName = new Dictionary<string, physicianinfo>();
                // The by-ID dictionary is created only here, so it stays null until the by-name
                // cache has been loaded.
                _physInfoByID = new Dictionary<long, physicianinfo>();
                IQuery physicianInfoQuery = Select.From<physicianinfo>().EndQuery;
                foreach (AggregateDataObject aggObject in NewDatabaseContext(dataSourceName).Execute(physicianInfoQuery))
                {
                    physicianinfo onePhysician = aggObject.GetDataObject<physicianinfo>();
                    _physInfoByName[onePhysician.fullphysname.ToUpper()] = onePhysician;
                    _physInfoByID[onePhysician.usernum] = onePhysician;
                }
            }

            return _physInfoByName;
        }

        /// <summary>
        /// Clearing the caches makes the next GetAdmitTypesByName or GetPhysicianInfoByName call
        /// reload from the database.
        /// </summary>
        private void SetAllDictionariesToNull()
        {
            _admitTypesByName = null;
            _physInfoByName = null;
            _physInfoByID = null;
        }

        /// <summary>
        /// Set once in the constructor; used only to read the data source's current time when
        /// writing log rows.
        /// </summary>
        private readonly IDataSourceProvider _dataSourceProvider;
        /// <summary>
        /// Null means not loaded yet; filled by GetAdmitTypesByName.
        /// </summary>
        private Dictionary<string, admittype> _admitTypesByName;
        /// <summary>
        /// Null means not loaded yet; filled together with the by-ID cache by
        /// GetPhysicianInfoByName.
        /// </summary>
        private Dictionary<string, physicianinfo> _physInfoByName;
        /// <summary>
        /// Keyed by usernum; filled only as a side effect of GetPhysicianInfoByName.
        /// </summary>
        private Dictionary<long, physicianinfo> _physInfoByID;

        // BizRulesConst has a const_chartadmphyclause
        private static readonly IQuery _getAdmittingPhysicianQuery = Select.From<physicianinfo>()
            .InnerJoin<chart>()
            .On.Column(chart.Columns.ADMITPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartattphyclause
        private static readonly IQuery _getAttendingPhysicianQuery = Select.From<physicianinfo>()
            .InnerJoin<chart>()
            .On.Column(chart.Columns.ATTENDPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartatclause
        private static readonly IQuery _getAdmitTypeQuery = Select.From<admittype>()
            .InnerJoin<chart>()
            .On.Column(chart.Columns.ADMITTYPENUM).Equals.Column(admittype.Columns.ADMITTYPENUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartdptclause
        private static readonly IQuery _getDeptQuery = Select.From<meddepartment>()
            .InnerJoin<chart>()
            .On.Column(chart.Columns.DPTNUM).Equals.Column(meddepartment.Columns.DPTNUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartdiaclause
        private static readonly IQuery _getDiagCodesQuery = Select.From<diagnosis>()
            .InnerJoin<chtxdiagnosis>()
            .On.Column(chtxdiagnosis.Columns.DIAGNUM).Equals.Column(diagnosis.Columns.DIAGNUM)
            .Where.Column(chtxdiagnosis.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartdrgclause
        private static readonly IQuery _getDiagRelGroupsQuery = Select.From<mrdiagrelgroup>()
            .InnerJoin<chtxdiagrelgroup>()
            .On.Column(chtxdiagrelgroup.Columns.DIAGRELGROUPNUM).Equals.Column(mrdiagrelgroup.Columns.DIAGRELGROUPNUM)
            .Where.Column(chtxdiagrelgroup.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartfacclause
        private static readonly IQuery _getFacilityQuery = Select.From<medfacility>()
            .InnerJoin<chart>()
            .On.Column(chart.Columns.FACILITYNUM).Equals.Column(medfacility.Columns.FACILITYNUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartpayorclause
        private static readonly IQuery _getPayorQuery = Select.From<medpayor>()
            .InnerJoin<chtextension>()
            .On.Column(chtextension.Columns.MEDPAYORNUM).Equals.Column(medpayor.Columns.MEDPAYORNUM)
            .Where.Column(chtextension.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartprcclause
        private static readonly IQuery _getProcedureQuery = Select.From<medprocedure>()
            .InnerJoin<chtxprocedure>()
            .On.Column(chtxprocedure.Columns.MEDPROCNUM).Equals.Column(medprocedure.Columns.MEDPROCNUM)
            .Where.Column(chtxprocedure.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartservclause
        private static readonly IQuery _getServiceTypeQuery = Select.From<medservice>()
            .InnerJoin<chtextension>()
            .On.Column(chtextension.Columns.MEDSERVICENUM).Equals.Column(medservice.Columns.MEDSERVICENUM)
            .Where.Column(chtextension.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartcphyclause
        private static readonly IQuery _getConsultPhysicianQuery = Select.From<physicianinfo>()
            .InnerJoin<consltphysacclog>()
            .On.Column(consltphysacclog.Columns.CONSULTPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(consltphysacclog.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartrphyclause
        private static readonly IQuery _getReferPhysicianQuery = Select.From<physicianinfo>()
            .InnerJoin<chtextension>()
            .On.Column(chtextension.Columns.REFERPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(chtextension.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartprimcpclause
        private static readonly IQuery _getPrimaryCarePhysicianQuery = Select.From<physicianinfo>()
            .InnerJoin<chtextension>()
            .On.Column(chtextension.Columns.PRIMCAREPHYSNUM).Equals.Column(physicianinfo.Columns.USERNUM)
            .Where.Column(chtextension.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has a const_chartmuclause
        private static readonly IQuery _getCurrentMedUnitQuery = Select.From<medunit>()
            .InnerJoin<chart>()
            .On.Column(medunit.Columns.UNITNUM).Equals.Column(chart.Columns.DEFUNITNUM)
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has const_chartmuslvc
        private static readonly IQuery _getHistoricalMedUnitQuery = Select.From<medunit>()
            .InnerJoin<chartcolhist>()
            .On.Column(medunit.Columns.UNITNUM).Equals.Column(chartcolhist.Columns.OLDFKEYVAL)
            .Where.Column(chartcolhist.Columns.CHTNUM).Equals.Value
            .And.Column(chartcolhist.Columns.FIELDNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has const_chartxidclause
        private static readonly IQuery _getChartDocQuery = Select.From<chartxitemdata>()
            .Where.Column(chartxitemdata.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // BizRulesConst has the query, wfItemTypeSystemSettingsSql
        private static readonly IQuery _getDocTypeSystemTasks = Select
            .Columns(chtlcstatexdoctype.Columns.ITEMTYPENUM,
                chtlcstatexdoctype.Columns.LCNUM,
                chtlcstatexdoctype.Columns.STATENUM,
                tasklist.Columns.WFCONTENTTYPE,
                tasklist.Columns.TASKLISTNUM)
            .From<chtlcstatexdoctype>()
            .InnerJoin<tasklist>()
            .On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(chtlcstatexdoctype.Columns.LCNUM)
            .EndQuery;

        // This query is based on BizRulesConst.sql_chartflow, but without all the Oracle specific nonsense
        private static readonly IQuery _getChartflowQuery = Select.From<chartcodeflow>()
            .Where.Column(chartcodeflow.Columns.CHTNUM).Equals.Value
            .And.Column(chartcodeflow.Columns.STATENUM).Equals.Value
            .EndQuery;

        // This query is a sibling to _getChartFlowQuery, also based on BizRulesConst.sql_chartflow
        private static readonly IModifierQuery<chartcodeflow> _removeChartCodeFlowQuery = Delete<chartcodeflow>.Where
            .Column(chartcodeflow.Columns.CHTNUM).Equals.Value
            .And.Column(chartcodeflow.Columns.STATENUM).Equals.Value
            .EndQuery;

        // based of BizRulseConst have __FetchchartByWFItemnum_
        private static readonly IQuery _getChartsByWFItemnum = Select.From<chart>()
            .Where.Column(chart.Columns.WFITEMNUM).Equals.Value
            .EndQuery;

        // based off of BizRulseConst sql_chart
        private static readonly IQuery _getChartQuery = Select.From<chart>()
            .Where.Column(chart.Columns.CHTNUM).Equals.Value
            .EndQuery;

        // based of BizRulseConst sql_chartextension
        private static readonly IQuery _getChartExtQuery = Select.From<chtextension>()
            .Where.Column(chtextension.Columns.CHTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Read-only view over one mapping row and its joined task list row, returned by
        /// GetDocumentTypeSystemTasks. Each property reads its value from the wrapped objects on
        /// every access.
        /// </summary>
        private class ChartTaskListxDocType : IChartTaskListxDocType
        {
            public ChartTaskListxDocType(chtlcstatexdoctype dataObject, tasklist taskDataObject)
            {
                Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
                // Both parts are required, so a query row whose task list part did not map makes
                // construction throw.
                Guard.VerifyArgumentNotNull(taskDataObject, nameof(taskDataObject));

                _dataObject = dataObject;
                _taskDataObject = taskDataObject;
            }

            /// <summary>
            /// The task list's wfcontenttype number is cast straight to WorkItemType; a number with
            /// no matching enum member still converts without error.
            /// </summary>
            public WorkItemType WorkItemType => (WorkItemType)_taskDataObject.wfcontenttype;
            public long ItemTypeID => _dataObject.itemtypenum;
            /// <summary>
            /// Always 0; no column supplies a work item class for these rows.
            /// </summary>
            public long WorkItemClassID => 0;
            /// <summary>
            /// Read from the mapping's lcnum, which the query joins to the task list number, so it
            /// equals the joined task list's number.
            /// </summary>
            public long TaskListID => _dataObject.lcnum;

            private readonly chtlcstatexdoctype _dataObject;
            private readonly tasklist _taskDataObject;
        }
    }
}
