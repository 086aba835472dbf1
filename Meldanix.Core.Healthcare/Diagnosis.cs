/*
 * A read-only view that pairs a diagnosis record, which supplies the code and description, with
 * its chart link record, which supplies the chart ID and diagnosis type; lookups for one chart ID
 * or many go through DiagnosisDataAccess.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare
{
    public class Diagnosis
    {
        private FenteLor.diagnosis _diagnosis = new FenteLor.diagnosis();
        private FenteLor.chtxdiagnosis _chtxdiagnosis = new FenteLor.chtxdiagnosis();

        /// <summary>
        /// Both arguments replace the default records, so passing null makes the properties that
        /// read that record throw NullReferenceException.
        /// </summary>
        public Diagnosis(FenteLor.diagnosis diagnosis,
                                FenteLor.chtxdiagnosis chtxdiagnosis)
        {
            _diagnosis = diagnosis;
            _chtxdiagnosis = chtxdiagnosis;
        }

        public long ChartID { get { return _chtxdiagnosis.chtnum; } }
        public string Description { get { return _diagnosis.diagdesc; } }
        public string DiagnosisCode { get { return _diagnosis.diagcode; } }
        /// <summary>
        /// For example, code "X1" and description "Sample" give "X1 - Sample".
        /// </summary>
        public string DiagnosisCodeWithDescription { get { return string.Format("{0} - {1}", this.DiagnosisCode, this.Description); } }
        /// <summary>
        /// The stored type is cast to int before the enum cast.
        /// </summary>
        public DiagnosisType Type { get { return (DiagnosisType)(int)_chtxdiagnosis.diagnosistype; } }

        public static IEnumerable<Diagnosis> GetDiagnoses(string dataSourceName, long chartID)
        {
            var dataAccess = new DiagnosisDataAccess(dataSourceName);

            return dataAccess.GetDiagnoses(chartID);
        }

        public static IEnumerable<Diagnosis> GetDiagnoses(string dataSourceName,
                                    IEnumerable<long> chartIDs)
        {
            var dataAccess = new DiagnosisDataAccess(dataSourceName);

            return dataAccess.GetDiagnoses(chartIDs);
        }
    }
}
