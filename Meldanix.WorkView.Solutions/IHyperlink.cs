using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// A hyperlink component. Its URL comes from IUrlComponent.
    /// </summary>
    public interface IHyperlink : IComponent, ICoreObjectIndexedById, IStyledComponent, IUrlComponent
    {
        /// <summary>
        /// Display name as configured.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Display name localized for the user.
        /// </summary>
        string DisplayNameLocalized { get; }

        /// <summary>
        /// Help text as configured.
        /// </summary>
        string HelpText { get; }

        /// <summary>
        /// Help text localized for the user.
        /// </summary>
        string HelpTextLocalized { get; }

        /// <summary>
        /// Tab order position.
        /// </summary>
        long TabIndex { get; }

        /// <summary>
        /// Gets the rel value for the Hyperlink tag when using the custom url formatting convention
        /// </summary>
        string GetRelValue();
    }
}
