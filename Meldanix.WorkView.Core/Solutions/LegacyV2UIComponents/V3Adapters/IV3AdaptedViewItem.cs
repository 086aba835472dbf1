using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    /// <summary>
    /// Interface to hold additional metadata about the V2 Solution Component Model,
    /// so it can be used as if it is a V3 component model.
    /// </summary>
    public interface IV3AdaptedViewItem
    {
        /// <summary>
        /// Gets the collection of styles to use. If this collection is empty,
        /// then use only the <see cref="IViewItem.CssClasses"/> property instead.
        /// </summary>
        IReadOnlyDictionary<string, string> Styles { get; }
    }
}
