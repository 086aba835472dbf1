/*
 * Describes a view component with display and help text, and redirection data.
 */
namespace Meldanix.WorkView
{
    public interface IView : IComponent, ICoreObjectIndexedById, IDataSourceContainer, ITemplatedComponent, IStyledComponent
    {
        long ID { get; }
        string DisplayName { get; }
        string HelpText { get; }
        string HelpTextLocalized { get; }
        string DisplayNameLocalized { get; }
        /// <summary>
        /// The one settable member of this view interface.
        /// </summary>
        string DisplayNameLocalizedShortCutRemoved { get; set; }
        bool IsRedirection { get; }
        long RedirectedFromId { get; }
    }
}
