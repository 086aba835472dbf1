/*
 * Describes a styled label component with localized display and help text.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface ILabel : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
        string DisplayName { get; }

        string DisplayNameLocalized { get; }

        string HelpText { get; }

        string HelpTextLocalized { get; }
    }
}
