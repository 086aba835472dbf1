using System;
using System.Text;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Validation;
using Meldanix.WorkView.InterfaceServices.RuleBuilder;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Solutions;
using Meldanix.Common.Core;
using Meldanix.Common;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary> Class that serializes property values to JavaScript </summary>
    internal class ViewWriter
    {
        #region Private Members
        ViewWriterSettings _settings;
        StringBuilder _html;
        #endregion

        #region Constructor
        internal ViewWriter(ViewWriterSettings settings, StringBuilder html)
        {
            _settings = settings;
            _html = html;

            // Construction always throws, so WriteTo is the only entry point.
            throw new NotImplementedException("ViewWriter does not have any functionality yet. User static WriteTo method instead.");
        }
        #endregion

        /// <summary> Method to write the correct screen based upon the viewer type selected in the settings </summary>
        #region Public Methods
        public static void WriteTo(ViewWriterSettings settings, ref object renderedscreen)
        {
            IFilterProvider filterProvider = ServiceProvider.GetRequiredService<IFilterProvider>();
            IComponentManager scm = ServiceProvider.GetRequiredService<IComponentManager>();
            IConstraintSetProvider constraintSetProvider = ServiceProvider.GetRequiredService<IConstraintSetProvider>();

            // The view is looked up by ViewID within the session. Its component template ID is
            // what scopes the rule resolver.
            IView workingView = scm.ViewFromID(settings.Session, settings.ViewID);

            // This cast assumes the template returned implements ICoreObjectIndexedById. Any other
            // type throws InvalidCastException.
            long templateId = ((ICoreObjectIndexedById)scm.GetComponentTemplate(settings.Session, workingView)).ID;

            // The resolver receives the class and the template ID, so rules are resolved for this
            // view's template rather than for the screen.
            IRuleBuilderResolver ruleResolver = new RuleBuilderResolver(
                settings.Session,
                scm,
                filterProvider,
                settings.wvClass,
                templateId,
                constraintSetProvider
            );

            // Instantiate the correct screen derivitive based upon the particular viewer
            IWorkViewScreen fieldEditor = new HtmlView(
                new HtmlScreenControlSettings()
                {
                    Session = settings.Session,
                    HttpServiceRoot = settings.HttpServiceRoot,
                    StaticResourcePath = settings.StaticResourcePath,
                    DynamicResourcePath = settings.DynamicResourcePath,
                    wvClass = settings.wvClass,
                    Screen = settings.Screen,
                    wvObject = settings.wvObject,
                    Debugging = settings.Debug,
                    LoggingHelper = settings.LoggingHelper,
                    ViewerType = settings.ViewerType
                },
                ruleResolver,
                workingView);

            // Render the screen
            fieldEditor.RenderTo(ref renderedscreen);
        }
        #endregion
    }
}

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Validation
{
    /// <summary> Settings class </summary>
    internal class ViewWriterSettings : WriterSettings
    {
        #region private members
        IClass _wvClass;
        IScreen _screen;
        IObject _wvObject;
        long _viewID;
        ISession _session;
        SessionDiagnosticsHelper _loggingHelper;
        ViewerType _viewerType;
        #endregion private members
        #region structors
        public ViewWriterSettings() { }
        #endregion // structors
        #region public methods

        /// <summary> gets or sets the current class property </summary>
        public IClass wvClass { get { return _wvClass; } set { _wvClass = value; } }
        /// <summary> gets or sets the current screen property </summary>
        public IScreen Screen { get { return _screen; } set { _screen = value; } }
        /// <summary> gets or sets the current object property </summary>
        public IObject wvObject { get { return _wvObject; } set { _wvObject = value; } }
        /// <summary> gets or sets the current view id property </summary>
        public long ViewID { get { return _viewID; } set { _viewID = value; } }
        /// <summary> gets or sets the current session property </summary>
        public ISession Session {
            get { return _session; }
            set
            {
                _session = value;
                // As in ScreenWriterSettings, assigning Session rebuilds the logging helper, which
                // stays null until a session is set.
                _loggingHelper = new SessionDiagnosticsHelper(_session, SessionLoggingType.WorkView);
            }
        }
        /// <summary> Optional timing object for expedited logging type </summary>
        public SessionDiagnosticsHelper LoggingHelper{ get { return _loggingHelper; } }
        /// <summary> gets or sets the current viewer property </summary>
        public ViewerType ViewerType { get { return _viewerType; } set { _viewerType = value; } }
        #endregion
    }
}
