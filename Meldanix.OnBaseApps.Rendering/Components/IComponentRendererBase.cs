using Meldanix.OnBaseApps.Components;
using Meldanix.OnBaseApps.Rendering.ConfigurationCreator;
using Meldanix.Common.Core;

namespace Meldanix.OnBaseApps.Rendering.Components
{
    /// <summary>
    /// A component that is rendered into configuration.
    /// </summary>
    interface IComponentRendererBase
    {
        /// <summary>
        /// The component being rendered.
        /// </summary>
        IComponent Component { get; }

        /// <summary>
        /// The parent renderer.
        /// </summary>
        IComponentRendererBase Parent { get; set; }

        /// <summary>
        /// The child renderers.
        /// </summary>
        CoreObjectList<IComponentRendererBase> Children { get; }

        /// <summary>
        /// Adds a child renderer.
        /// </summary>
        /// <param name="component">The renderer to add as a child.</param>
        void AddChild(IComponentRendererBase component);

        /// <summary>
        /// Renders the component into the application configuration.
        /// </summary>
        /// <param name="application">The application configuration being created.</param>
        void Render(IApplicationConfigurationCreator application);

        /// <summary>
        /// Renders the component and its children into the application configuration.
        /// </summary>
        /// <param name="application">The application configuration being created.</param>
        void RenderSelfAndChildren(IApplicationConfigurationCreator application);

        /// <summary>
        /// Called after the children have been rendered.
        /// </summary>
        /// <param name="application">The application configuration being created.</param>
        void PostChildrenRender(IApplicationConfigurationCreator application);
    }
}
