/*
 * Declares a renderer that writes an application component and its descendent components, taken
 * with the session from its settings, into an application configuration creator.
 */
using Meldanix.OnBaseApps.Components;
using Meldanix.OnBaseApps.Rendering.ConfigurationCreator;
using Meldanix.Logging;
using Meldanix.Common.Core;
namespace Meldanix.OnBaseApps.Rendering.Components
{
    interface IApplicationRenderer
    {
        IApplicationRendererSettings Settings { get; set; }
        /// <summary>
        /// The creator is passed by ref, so an implementation can replace the caller's creator
        /// object and not just fill it.
        /// </summary>
        void RenderTo(ref IApplicationConfigurationCreator renderedApplication);
    }
    interface IApplicationRendererSettings
    {
        ISession Session { get; set; }
        IComponent Application { get; set; }
        ICoreObjectList<IComponent> Descendents { get; set; }
    }
}
