#region Using Statements

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Html;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using static System.FormattableString;
using IComponentManager = Meldanix.WorkView.Solutions.IComponentManager;

#endregion // Using Statements

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary> Class that serializes property values to JavaScript </summary>
    internal class ScreenWriter
    {
        #region Private Members
        ScreenWriterSettings _settings;
        StringBuilder _html;
        #endregion

        #region Constructor
        private ScreenWriter(ScreenWriterSettings settings, StringBuilder html)
        {
            _settings = settings;
            _html = html;
            // Construction always throws, so the class is only used through its static methods.
            throw new NotImplementedException("ScreenWriter does not have any functionality yet. User static WriteTo method instead.");
        }
        #endregion

        /// <summary> Method to write the correct screen based upon the viewer type selected in the settings </summary>
        #region Public Methods
        public static void WriteTo(ScreenWriterSettings settings, ref object renderedscreen)
        {
            // Check rights
            AccessRight rights = ServiceProvider.GetRequiredService<IWorkViewUtility>().GetUsersObjectRights(settings.Session, settings.wvClass, settings.wvObject);

            // Rights are checked before any screen is built. A user without View rights gets a
            // localised error and nothing is rendered.
            if (!rights.IsFlagSet(AccessRight.View))
            {
                settings.LoggingHelper.WriteToLog(1L, delegate { return String.Format("No view rights for object of class {0}", settings.wvClass); });
                // The message uses the localised class display name, while the log entry above
                // formats the class object itself.
                throw new System.Exception(Strings.GetString("STR_RC_WV_NOVIEWRIGHTS", settings.wvClass.DisplayNameLocalized));
            }

            settings.LoggingHelper.WriteToLog(1L, delegate { return String.Format("Rendering Viewer of type {0}", settings.ViewerType); });

            IWorkViewScreen screen;

            switch (settings.ViewerType)
            {
                // All of these viewer types render the same page class. The ViewerType value is
                // passed through so the page can vary its behaviour.
                case ViewerType.WorkView:
                case ViewerType.HTML5:
                case ViewerType.ReadOnly:
                case ViewerType.HTML5WF:
                case ViewerType.Import:
                    screen = new HtmlWorkViewViewerPage(new HtmlScreenControlSettings()
                    {
                        Session = settings.Session,
                        ApplicationID = settings.ApplicationID,
                        wvClass = settings.wvClass,
                        Screen = settings.Screen,
                        wvObject = settings.wvObject,
                        ViewerType = settings.ViewerType,
                        HttpServiceRoot = settings.HttpServiceRoot,
                        StaticResourcePath = settings.StaticResourcePath,
                        DynamicResourcePath = settings.DynamicResourcePath,
                        DefaultViewID = settings.DefaultViewID,
                        Debugging = settings.Debug,
                        External = settings.External,
                        LoggingHelper = settings.LoggingHelper,
                        ObjectServiceProviderData = settings.ObjectServiceProviderData,
                        ScreenActions = settings.ScreenActions,
                        HiddenActions = settings.HiddenActions
                    });
                    break;
                default:
                    // Any ViewerType not listed above is rejected before rendering.
                    throw new System.Exception("Unknown Screen Type!");
            }

            // Render the screen
            screen.RenderTo(ref renderedscreen);
        }

        /// <summary> Method to write the correct documents tab type based upon the viewer type selected in the settings </summary>
        public static void WriteDocumentsTabTo(ScreenWriterSettings settings, ref object renderedscreen)
        {
            IWorkViewScreen screen;

            //dont allow any entry to this method if they do not have rights to viewer this screen
            AccessRight rights = ServiceProvider.GetRequiredService<IWorkViewUtility>().GetUsersObjectRights(settings.Session, settings.wvClass, settings.wvObject);

            // This check rejects users without View rights for every viewer type, so the same
            // check inside the switch never changes the outcome.
            if (!rights.IsFlagSet(AccessRight.View))
            {
                throw new Exception(Strings.GetString("STR_RC_WV_NOVIEWRIGHTS", settings.wvClass.DisplayName));
            }

            switch (settings.ViewerType)
            {
                //these are all editable views and they all should have view documents rights
                case ViewerType.WorkView:
                case ViewerType.HTML5:
                case ViewerType.HTML5WF:
                case ViewerType.Import:
                    if (!rights.IsFlagSet(AccessRight.View))
                    {
                        throw new Exception(Strings.GetString("STR_RC_WV_NOVIEWRIGHTS", settings.wvClass.DisplayName));
                    }
                    screen = new HtmlWorkViewViewerDocumentsViewPage(new HtmlScreenControlSettings()
                    {
                        Session = settings.Session,
                        ApplicationID = settings.ApplicationID,
                        wvClass = settings.wvClass,
                        Screen = settings.Screen,
                        wvObject = settings.wvObject,
                        ViewerType = settings.ViewerType,
                        HttpServiceRoot = settings.HttpServiceRoot,
                        StaticResourcePath = settings.StaticResourcePath,
                        DynamicResourcePath = settings.DynamicResourcePath,
                        DefaultViewID = settings.DefaultViewID,
                        Debugging = settings.Debug,
                        External = settings.External,
                        LoggingHelper = settings.LoggingHelper,
                        ObjectServiceProviderData = settings.ObjectServiceProviderData,
                        ScreenActions = settings.ScreenActions,
                        HiddenActions = settings.HiddenActions
                    });
                    break;
                // ReadOnly viewers have no documents tab, so they are rejected the same way as
                // unknown types.
                case ViewerType.ReadOnly:
                default:
                    throw new System.Exception("Unknown Screen Type!");
            }
            // Render the screen
            screen.RenderTo(ref renderedscreen);
        }
        #endregion
    }

    /// <summary> Settings class </summary>
    public class ScreenWriterSettings : WriterSettings
    {
        #region private members

        long? _applicationId;
        IClass _wvClass;
        IScreen _screen;
        IObject _wvObject;
        ISession _session;
        SessionDiagnosticsHelper _loggingHelper;
        ViewerType _viewerType;
        long? _defaultViewId;

        #endregion private members
        #region structors
        public ScreenWriterSettings() { }
        #endregion // structors
        #region public methods

        /// <summary> gets or sets the current application id property </summary>
        public long? ApplicationID
        {
            get { return _applicationId; }
            set
            {
                // A zero value is ignored and the previous value is kept, so 0 can never be
                // stored. Assigning null does clear the field.
                if (value != 0)
                {
                    _applicationId = value;
                }
            }
        }
        /// <summary> gets or sets the current class property </summary>
        public IClass wvClass { get { return _wvClass; } set { _wvClass = value; } }
        /// <summary> gets or sets the current screen property </summary>
        public IScreen Screen { get { return _screen; } set { _screen = value; } }
        /// <summary> gets or sets the current object property </summary>
        public IObject wvObject { get { return _wvObject; } set { _wvObject = value; } }
        /// <summary> gets or sets the current session property </summary>
        public ISession Session {
            get { return _session; }
            set
            {
                _session = value;
                // Setting the session also builds a new logging helper, so LoggingHelper stays
                // null until Session has been assigned.
                _loggingHelper = new SessionDiagnosticsHelper(_session, SessionLoggingType.WorkView);
            }
        }
        /// <summary> Optional expedited logging type </summary>
        public SessionDiagnosticsHelper LoggingHelper { get { return _loggingHelper; } }
        /// <summary> gets or sets the current viewer property </summary>
        public ViewerType ViewerType { get { return _viewerType; } set { _viewerType = value; } }
        /// <summary> gets or sets the current default view id property </summary>
        public long? DefaultViewID
        {
            get { return _defaultViewId; }
            set
            {
                // As with ApplicationID, a zero value is ignored and the previous value is kept.
                if (value != 0)
                {
                    _defaultViewId = value;
                }
            }
        }
        public bool External { get; set; }

        /// <summary>
        /// Opaque data to be serialized in the JSON blob consumed by WorkView object service
        /// providers. This parameter is out-of-scope of the ScreenWriter (which never constructs
        /// object service providers), but can be used by solutions outside of the assembly to pass
        /// data to their own object service providers.
        /// </summary>
        public string ObjectServiceProviderData { get; set; }

        /// <summary> The screen actions. </summary>
        public ICoreObjectList<IAction> ScreenActions { get; set; }

        /// <summary> The hidden actions, tuples of where item 1 is the class the screen is bound to and
        /// item 2 is the action ID. </summary>
        public IList<(long, long)> HiddenActions { get; set; }
        #endregion
    }
}
