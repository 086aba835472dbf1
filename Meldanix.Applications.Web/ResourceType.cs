using System;
using System.Linq;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Type of Resources supported in NetResource
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Injected in the WebUI package to support window creation from JS
        /// </summary>
        WindowActions = 0,

        /// <summary>
        /// Shared storage library throughout from JS resources (app level)
        /// </summary>
        OBStorage = 1,

        /// <summary>
        /// Functions used to instantiate new dialog windows and create new clients from JS
        /// </summary>
        MeldanixInterop = 2,

        /// <summary>
        /// Basic closure-centric implementation for popup creation from JS
        /// </summary>
        CreatePopup = 3,

        /// <summary>
        /// Functions used for data validation.
        /// </summary>
        DataValidation = 4,

        /// <summary>
        /// Numbers are stated explicitly, so a resource keeps its value when members are added. New
        /// members should take the next free number.
        /// </summary>
        UnloadManager = 5,

        /// <summary>
        /// Distributions functions used to create distributions and gather info about
        /// distributions.
        /// </summary>
        DocumentActions = 6,

        /// <summary>
        /// Gaps or reused numbers would change which resource an existing value points to, so each
        /// number must stay unique.
        /// </summary>
        WindowsManager = 7,

        /// <summary>
        /// Used to resize containerized client windows.
        /// </summary>
        ResizeContainer = 8,

        /// <summary>
        /// Local storage based implementation for the history api
        /// </summary>
        FilterBox = 9,

        /// <summary>
        /// flex resize functionality
        /// </summary>
        FlexResize = 10,

        /// <summary>
        /// JavaScript resource for the creation of OBPopovers
        /// </summary>
        OBPopover = 11,

        /// <summary>
        /// JavaScript resource for inter client communication, window messaging
        /// </summary>
        Messenger = 12,

        /// <summary>
        /// JavaScript resource for the creation of a load indicator
        /// </summary>
        LoadIndicator = 13,
        ClientJs = 14,
        Common = 15,
        DateStringHelpers = 16,
        Javascript = 17,
        LibraryWebPackage = 18,
        NotesEditJquery = 19,
        Runtime = 20,
        Shared = 21,
        SharedDebug = 22,
        Stylesheet = 23,
        WebClient = 24,
        Jquery = 25,
    }
}
