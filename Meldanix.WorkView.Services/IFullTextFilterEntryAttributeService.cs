using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Creates the full-text entry attribute of a filter.
    /// </summary>
    public interface IFullTextFilterEntryAttributeService
    {
        IFilterEntryAttribute CreateInstance(string dataSourceName, ICoreAbsStrings coreAbsStrings, long filterID);
    }
}
