/*
 * A styled separator component adding only localized help text.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface ISeparator : IComponent, ICoreObjectIndexedById, IStyledComponent
    {
        string HelpTextLocalized { get; }
    }
}
