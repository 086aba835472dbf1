namespace Meldanix.Core.Workflow.MedRec.ChartData
{
    /// <summary>
    /// A data item of a medical record chart. The values run from 1 to AllOccupiedUnits, the
    /// range the chart data provider accepts, in the order of the chart data info table.
    /// </summary>
    public enum ChartDataItem
    {
        AdmitDate = 1,
        AdmitSource = 2,
        AdmittingPhysicianFullName = 3,
        AdmitType = 4,
        AttendingPhysicianFullName = 5,
        DeptName = 6,
        DiagnosisCode = 7,
        DischargeDate = 8,
        Disposition = 9,
        FacilityName = 10,
        FinancialClass = 11,
        LengthOfStay = 12,
        PatientDOB = 13,
        PatientFirstName = 14,
        PatientLastName = 15,
        PatientSex = 16,
        Payor = 17,
        ProcedureCode = 18,
        ServiceType = 19,
        TotalCharges = 20,
        PatientAge = 21,
        PatientType = 22,
        ConsultingPhysicianFullName = 23,
        ReferringPhysicianFullName = 24,
        PrimaryCarePhysicianFullName = 25,
        DiagnosisRelGroups = 26,
        AllOccupiedUnits = 27
    }
}
