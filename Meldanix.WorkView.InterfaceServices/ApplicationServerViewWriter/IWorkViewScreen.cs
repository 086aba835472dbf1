using System;
using System.Collections.Generic;

using Meldanix.WorkView.Shared;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal interface IWorkViewScreen
    {
        IWorkViewScreenSettings Settings
        {
            set;
        }

        /// <summary>
        /// The rendered output is returned through a ref object, so callers have to cast it to the
        /// type they expect.
        /// </summary>
        void RenderTo(ref System.Object renderedcontrol);
    }

    /// <summary>
    /// Adds screen-level data to the control settings; the nullable IDs may be absent.
    /// </summary>
    internal interface IWorkViewScreenSettings : IWorkViewControlSettings
    {
        /// <summary>
        /// Workview API Application LID assigned by the Workview App Server.
        /// </summary>
        long? ApplicationID { get; set; }

        /// <summary>
        /// Workview API ViewID of the Default View of the screen.
        /// </summary>
        long? DefaultViewID { get; set; }

        /// <summary>
        /// WorkView Screen Viewer Type.
        /// </summary>
        ViewerType ViewerType { get; set; }

        /// <summary>
        /// IScreen
        /// </summary>
        new IScreen Screen { get; set; }

        /// <summary>
        /// All IViews that belong to the current screen.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IView> Views { get; set; }

        /// <summary>
        /// Indicates if the screen can be linked to externally.
        /// </summary>
        bool External { get; set; }

        /// <summary>
        /// Resource path on server for WorkView resources.
        /// </summary>
        string StaticResourcePath { get; set; }

        /// <summary>
        /// Resource path on server for dynamically extended resources.
        /// </summary>
        string DynamicResourcePath { get; set; }

        /// <summary>
        /// Provider-Data of the current object in json format.
        /// </summary>
        string ObjectServiceProviderData { get; set; }

        /// <summary>
        /// Client-Side-Action Buttons for the current object.
        /// </summary>
        ICoreObjectList<IAction> ScreenActions { get; set; }

        /// <summary>
        /// Actions that are hidden.
        /// </summary>
        IList<(long, long)> HiddenActions { get; set; }
    }
}
