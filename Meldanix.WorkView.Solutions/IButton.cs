/*
 * Describes a button component with localized display and help text, a tab index and the ID of its
 * click script.
 */
using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IButton : IComponent, ICoreObjectIndexedById, IDataSourceContainer, IStyledComponent
    {
        string DisplayName { get; }

        string DisplayNameLocalized { get; }

        string HelpText { get; }

        string HelpTextLocalized { get; }

        long TabIndex { get; }

        long OnClickScriptID { get; }
    }
}
