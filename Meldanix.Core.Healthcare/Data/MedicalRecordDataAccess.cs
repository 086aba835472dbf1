/*
 * Looks up medrec rows and wraps each one as a MedicalRecord tagged with this data source's name.
 * Four static queries cover lookup by patient index ID, by record number, and by record number
 * together with an assigning authority stored in HL7ROOT. Each overload picks one query, runs it
 * on a new data operation and copies the converted rows into a fresh MedicalRecordList.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MedicalRecordDataAccess : DataAccessBase
    {
        private static IQuery _getMedicalRecordsByMpiID =
            Select.From<medrec>().Where.Column(medrec.Columns.MPINUM).Equals.Value.EndQuery;

        private static IQuery _getMedicalRecordsByMedicalRecordNumber =
            Select.From<medrec>().Where.Column(medrec.Columns.MEDRECNUMBER).Equals.Value.EndQuery;

        private static IQuery _getMedicalRecordsByMedicalRecordNumberAndAssigningAuthority =
            Select.From<medrec>().Where.Column(medrec.Columns.MEDRECNUMBER).Equals.Value
                .And.Column(medrec.Columns.HL7ROOT).Equals.Value.EndQuery;

        /// <summary>
        /// Treats a stored HL7ROOT of a single space or NULL as a blank authority, so records saved
        /// either way match an empty authority argument.
        /// </summary>
        private static IQuery _getMedicalRecordsByMedicalRecordNumberAndBlankAssigningAuthority =
            Select.From<medrec>().Where.Column(medrec.Columns.MEDRECNUMBER).Equals.Value
                .And.BeginScope.Column(medrec.Columns.HL7ROOT).Equals.ConstantValue(" ")
                    .Or.Column(medrec.Columns.HL7ROOT).Is.Null
                .EndScope.EndQuery;

        public MedicalRecordDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        /// <summary>
        /// The list is created before the query runs, so a patient with no matching rows gets an
        /// empty list rather than null.
        /// </summary>
        internal MedicalRecordList GetMedicalRecords(long mpiID)
        {
            var list = new MedicalRecordList();
            list.AddRange(_getMedicalRecordsByMpiID.ExecuteList(NewDataOperation(), mpiID)
                .Convert(ado => new MedicalRecord(DataSourceName, ado.GetDataObject<medrec>())));
            return list;
        }

        internal MedicalRecordList GetMedicalRecords(string medicalRecordNumber)
        {
            var list = new MedicalRecordList();
            list.AddRange(_getMedicalRecordsByMedicalRecordNumber.ExecuteList(NewDataOperation(), medicalRecordNumber)
                .Convert(ado =>
                    new MedicalRecord(DataSourceName, ado.GetDataObject<medrec>())));
            return list;
        }

        internal MedicalRecordList GetMedicalRecords(string medicalRecordNumber, string assigningAuthority)
        {
            var list = new MedicalRecordList();
            // Only the exact empty string selects the blank-authority query. A null authority
            // takes the else branch and is passed as a value, and a string of spaces is compared
            // exactly as given.
            if(assigningAuthority == string.Empty)
            {
                list.AddRange(
                    _getMedicalRecordsByMedicalRecordNumberAndBlankAssigningAuthority.ExecuteList(NewDataOperation(),
                        medicalRecordNumber)
                        .Convert(ado => new MedicalRecord(DataSourceName, ado.GetDataObject<medrec>())));
            }
            else
            {
                list.AddRange(_getMedicalRecordsByMedicalRecordNumberAndAssigningAuthority.ExecuteList(NewDataOperation(), medicalRecordNumber, assigningAuthority)
                    .Convert(ado => new MedicalRecord(DataSourceName, ado.GetDataObject<medrec>())));
            }
            return list;
        }
    }
}
