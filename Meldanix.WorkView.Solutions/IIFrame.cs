/*
 * Describes an iframe component whose URL comes from IUrlComponent, with label, seamless, refresh
 * and full-screen flags.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    public interface IIFrame : IComponent, ICoreObjectIndexedById, IStyledComponent, IUrlComponent
    {
        string DisplayName { get; }

        string DisplayNameLocalized { get; }

        string HelpText { get; }

        string HelpTextLocalized { get; }

        long TabIndex { get; }

        /// <summary>
        /// Display flags are plain getters, while the sandbox attribute value comes from a method.
        /// </summary>
        bool IsLabelVisible { get; }

        bool IsSeamless { get; }

        bool AllowRefresh { get; }

        bool AllowFullScreen { get; }

        /// <summary>
        /// Gets the value for the sandbox attribute on the iframe
        /// </summary>
        string GetSandboxAttributeValue();
    }
}
