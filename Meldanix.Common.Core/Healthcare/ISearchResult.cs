namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>Marks an object that a medical records search returns as a result row (charts and deficiencies).</summary>
    public interface ISearchResult
    {

    }
}
