using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    public class WorkViewLoadApplicationGlobalScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping for the global application-load event goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        public IApplication Application { get; set; }

        /// <summary>
        /// This is the session property bag
        /// </summary>
        /// <remarks>Anything stored here will be available in the session
        /// for all scripts. No other Unity Scripts or client functionality
        /// will make use of this storage. 
        /// <![CDATA[
        /// EventArgs.SessionPropertyBag.PropertyBag["CustomPropertyName"]  = "SomeValue"
        /// ]]>
        /// </remarks>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Indicates that the loading of the application should be cancelled. This will
        /// raise an alert on the client and redirect them to the Start page.
        /// </summary>
        public bool CancelAction { get; set; }

        /// <summary>
        /// This is the string that is returned through an alert when  EventArgs.CancelAction
        /// is set to true.
        /// </summary>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This is the global load event, which is separate from the per-session load event
            // even though both descriptors carry the same fields.
            get { return EventExecutorNames.IWorkViewLoadApplicationGlobalScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewLoadApplicationGlobalScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewLoadApplicationGlobalScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session) {
            // The collaborator is stored without a null check.
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Inheriting classes must implement this to pass parameters back
        /// to the Script Object. These parameters must be the same as the 
        /// EventArgs.
        /// </summary>
        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            // The base parameters come first, then the application values.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewLoadApplicationGlobalScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The base results are applied first, and CancelAction and ReturnMessage are read back
            // after them.
            base.SetResults(results);
            _legacyWorkView.WorkViewLoadApplicationGlobalScriptDescriptor_SetResults(this, results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // Unlike the filter labels, this one has no space before the parenthesis; a null
            // Application gives "Application: Unknown(Unknown)".
            var appName = Application != null ? Application.Name : "Unknown";
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0}({1})", appName, appID);
        }
    }
}
