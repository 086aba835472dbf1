namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up the sub filters shown in the Outlook task pane.
    /// </summary>
    public interface ISubFilterProvider : IProviderBase
    {
        ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(string dataSourceName);
        ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(string dataSourceName, long sectionId);
    }
}
