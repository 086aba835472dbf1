using Meldanix.OnBaseApps.Controls;

namespace Meldanix.OnBaseApps.Rendering.Components
{
    /// <summary>
    /// A renderer for query definitions that can be embedded in the application configuration.
    /// </summary>
    interface ISourceRenderer : IComponentRendererBase
    {
        /// <summary>
        /// Renders the source def for the configuration.
        /// </summary>
        /// <returns>A source def to be stored in the configuration.</returns>
        SourceDef RenderSourceDef();
    }
}
