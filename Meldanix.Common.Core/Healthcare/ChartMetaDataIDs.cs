namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// The IDs of the chart metadata rows (ChartMetaDataList.Find) that the chart views show.
    /// A field that ChartMetaDataType also names has that member's value, so both find the same
    /// row; the sex, medical record number and date of death fields are ChartMetaDataType's
    /// PatientSex, MedicalRecordNumber and MpiDateOfDeath. The other fields have numbers of their
    /// own from 1001 (no data here gives them).
    /// </summary>
    public enum ChartMetaDataIDs
    {
        AdmitDate = (int)ChartMetaDataType.AdmitDate,
        AdmitSource = (int)ChartMetaDataType.AdmitSource,
        AdmitType = (int)ChartMetaDataType.AdmitType,
        AdmittingPhysician = (int)ChartMetaDataType.AdmittingPhysician,
        AttendingPhysician = (int)ChartMetaDataType.AttendingPhysician,
        Bed = (int)ChartMetaDataType.Bed,
        ChartIDNumber = (int)ChartMetaDataType.ChartIDNumber,
        ConsultingPhysician = (int)ChartMetaDataType.ConsultingPhysician,
        DateOfDeath = (int)ChartMetaDataType.MpiDateOfDeath,
        DischargeDate = (int)ChartMetaDataType.DischargeDate,
        Facility = (int)ChartMetaDataType.Facility,
        FinancialClass = (int)ChartMetaDataType.FinancialClass,
        HospitalService = (int)ChartMetaDataType.HospitalService,
        MPINumber = (int)ChartMetaDataType.MPINumber,
        MRNumber = (int)ChartMetaDataType.MedicalRecordNumber,
        PatientDOB = (int)ChartMetaDataType.PatientDOB,
        PatientDisposition = (int)ChartMetaDataType.PatientDisposition,
        PatientGender = (int)ChartMetaDataType.PatientSex,
        PatientSSN = (int)ChartMetaDataType.PatientSSN,
        PrimaryCarePhysician = (int)ChartMetaDataType.PrimaryCarePhysician,
        ProcedureCode = (int)ChartMetaDataType.ProcedureCode,
        ReferringPhysician = (int)ChartMetaDataType.ReferringPhysician,
        TotalCharges = (int)ChartMetaDataType.TotalCharges,
        AddressType = 1001,
        AdmitDX = 1002,
        Birthplace = 1003,
        City = 1004,
        Country = 1005,
        DRG = 1006,
        EmergencyContact = 1007,
        HomePhone = 1008,
        ServiceDescription = 1009,
        State = 1010,
        Street = 1011,
        WorkPhone = 1012,
        Zip = 1013,
    }
}
