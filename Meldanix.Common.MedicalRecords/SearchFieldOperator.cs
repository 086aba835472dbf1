namespace Meldanix.Common.MedicalRecords
{
    public enum SearchFieldOperator
    {
        None,
        Contains,
        StartWith
    }
}
