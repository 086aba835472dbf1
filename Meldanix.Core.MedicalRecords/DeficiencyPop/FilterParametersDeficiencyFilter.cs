/*
 * Narrows a deficiency list to the patient identifiers held in a filter parameters model: MPI
 * number, medical record number and chart ID, each optionally paired with its assigning authority.
 * Each identifier that is set adds one Where clause to a chain, so a deficiency must match every
 * identifier supplied. Identifier values are compared using the medical records provider's
 * case-sensitivity policy for chart fields. Assigning authorities always compare ignoring case.
 */
using Meldanix;
using Meldanix.Common.Core.DeficiencyPop;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// <para>Implementation of an IDeficiencyFilter for filtering a list of
    /// IDeficiencyPopDeficiency by FilterParameterModel.  If a given attribute in the
    /// FilterParameterModel is null or empty, it will not be used to filter.</para>
    /// </summary>
    internal sealed class FilterParametersDeficiencyFilter
                    : IDeficiencyFilter
    {
        #region Private Class Members
            /// <summary>
            /// Supplies the StringComparison used for identifier values, which is read again on
            /// each FilterDeficiencies call.
            /// </summary>
            private readonly IMedicalRecordsProvider _medicalRecordsProvider;
            private readonly FilterParametersModel _filterParametersModel;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterParametersDeficiencyFilter"/> class.
        /// </summary>
        public FilterParametersDeficiencyFilter(IMedicalRecordsProvider medicalRecordsProvider,
                FilterParametersModel filterParameters)
        {
            Guard.VerifyArgumentNotNull(filterParameters, "filterParameters");
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, "medicalRecordsProvider");

            _medicalRecordsProvider = medicalRecordsProvider;

            _filterParametersModel = filterParameters;
        }

        /// <summary>
        /// <para>Determine which deficiencies meet the FilterParameterModel attributes.
        /// If a given attribute in the FilterParameterModel is null or empty,
        /// it will not be used to filter.</para>
        /// </summary>
        /// <param name="deficiencies">List of deficiencies.</param>    
        /// <returns>List of filtered deficiencies.</returns>
        public IEnumerable<IDeficiencyPopDeficiency> FilterDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies)
        {
            // Starts as the input unchanged, so a model with no identifiers set returns the same
            // sequence it was given.
            IEnumerable<IDeficiencyPopDeficiency> filteredDeficiencies = deficiencies;

            // compare policy on case-sensitiveness of chart fields
            StringComparison chartFieldsStringComparison = _medicalRecordsProvider.StringComparisonForCaseSensitiveChartFields;

            // MPI
            string mpiNumber = this._filterParametersModel.MPINumber;
            // An assigning authority is only used together with its number. If the MPI number is
            // blank, the authority is ignored even when it is set.
            string mpiAA = this._filterParametersModel.MasterPatientIndexAssigningAuthority;
            // Null, empty and whitespace-only values all count as unset.
            if (!string.IsNullOrWhiteSpace(mpiNumber))
            {
                // For example, MPI number A12 with authority x keeps a deficiency holding A12 and
                // X, because the authority ignores case. Whether a12 matches depends on the
                // provider's chart-field comparison.
                if(!string.IsNullOrWhiteSpace(mpiAA))
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.MPINumber, mpiNumber, chartFieldsStringComparison) &&
                        string.Equals(deficiency.MasterPatientIndexAssigningAuthority, mpiAA, StringComparison.InvariantCultureIgnoreCase));
                else
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.MPINumber, mpiNumber, chartFieldsStringComparison));
            }

            // MRN
            string mrNumber = this._filterParametersModel.MRNumber;
            string mrAA = this._filterParametersModel.MedicalRecordAssigningAuthority;
            // Follows the same pattern as the MPI step. Each step wraps the previous sequence, so
            // a deficiency must pass every populated identifier check.
            if (!string.IsNullOrWhiteSpace(mrNumber))
            {
                if(!string.IsNullOrWhiteSpace(mrAA))
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.MedicalRecordNumber, mrNumber, chartFieldsStringComparison) &&
                        string.Equals(deficiency.MedicalRecordAssigningAuthority, mrAA, StringComparison.InvariantCultureIgnoreCase));
                    else
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.MedicalRecordNumber, mrNumber, chartFieldsStringComparison));
            }
            
            // Chart
            string chartIDNumber = this._filterParametersModel.ChartIDNumber;
            string chartAA = this._filterParametersModel.ChartAssigningAuthority;
            // Chart ID is the last check, and its authority is likewise used only when a chart ID
            // is set.
            if (!string.IsNullOrWhiteSpace(chartIDNumber))
            {
                if(!string.IsNullOrWhiteSpace(chartAA))
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.ChartIDNumber, chartIDNumber, chartFieldsStringComparison) &&
                        string.Equals(deficiency.ChartAssigningAuthority, chartAA, StringComparison.InvariantCultureIgnoreCase));
                else
                    filteredDeficiencies = filteredDeficiencies.Where(deficiency =>
                        string.Equals(deficiency.ChartIDNumber, chartIDNumber, chartFieldsStringComparison));
            }


            // The lambdas capture the values read above, so the model is not read again. The
            // comparisons run only when the caller enumerates the result, and enumerating twice
            // runs them again against the input.
            return filteredDeficiencies;
        }
    }
}
