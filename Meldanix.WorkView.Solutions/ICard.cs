/*
 * Internal read-only shape of a styled card component with localized display and help text.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    internal interface ICard : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
        string DisplayName { get; }

        string DisplayNameLocalized { get; }

        string HelpText { get; }

        string HelpTextLocalized { get; }
    }
}
