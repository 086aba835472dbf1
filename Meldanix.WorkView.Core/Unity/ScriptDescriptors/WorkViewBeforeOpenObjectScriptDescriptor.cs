using Meldanix.Core;
using Meldanix.WorkView.Unity.ElementWrappers;
using Meldanix.Unity.Scripts.Engine.Core;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Container class for registered events and parameters
    /// </summary>
    public class WorkViewBeforeOpenObjectScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping to and from the script goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Application</remarks>
        public IApplication Application { get; set; }

        /// <summary>
        /// WorkView Object
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Object</remarks>
        public IObject Object { get; set; }

        /// <summary>
        /// Screen of the object being opened
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Screen</remarks>
        public IScreen Screen { get; set; }

        /// <summary>
        /// Views that would be presented to the user if ResultViews is not set
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Views</remarks>
        public IReadOnlyList<IView> Views { get; set; }

        /// <summary>
        /// This is the session property bag
        /// </summary>
        /// <remarks>Anything stored here will be available in the session
        /// for all scripts. No other Unity Scripts or client functionality
        /// will make use of this storage. EventArgs.SessionPropertyBag.PropertyBag["CustomPropertyName"]  = "SomeValue"</remarks>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Unused
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.CancelAction</remarks>
        public bool CancelAction { get; set; }

        /// <summary>
        /// Gets or sets the string that is returned through an alert
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.ReturnMessage</remarks>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// List of overridden views to be presented to the client.
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.ResultViews</remarks>
        public List<IViewElementWrapper> ResultViews { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name links the descriptor to the before-open event.
            get { return EventExecutorNames.IWorkViewBeforeOpenObjectScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewBeforeOpenObjectScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewBeforeOpenObjectScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is kept as given, with no null check.
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Inheriting classes must implement this to pass parameters back
        /// to the Script Object. These parameters must be the same as the
        /// EventArgs.
        /// </summary>
        /// <param name="parameters">Provides a collection of parameters
        /// to the Script Object</param>
        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            // The base parameters come first, then Object, Screen and Views.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewBeforeOpenObjectScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // ResultViews is read back before the base results. Per its doc comment, an empty
            // ResultViews leaves the default Views in use.
            _legacyWorkView.WorkViewBeforeOpenObjectScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // The label shows the application even though an object is being opened, and a null
            // Application gives "Unknown".
            var appName = Application != null ? Application.Name : "Unknown";
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0} ({1})", appName, appID);
        }
    }
}
