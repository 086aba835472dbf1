namespace Meldanix.UserDefinedCustomQuery.Models.Wrappers
{
    /// <summary>
    /// Wraps a core query keyword; only the core wrapper reads what it wraps.
    /// </summary>
    public interface IQueryKeywordWrapper
    {
    }
}
