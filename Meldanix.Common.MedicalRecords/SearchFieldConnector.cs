namespace Meldanix.Common.MedicalRecords
{
    public enum SearchFieldConnector
    {
        None,
        And
    }
}
