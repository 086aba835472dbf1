namespace Meldanix.Common.MedicalRecords
{
    public interface ISearchResult
    {
    }
}
