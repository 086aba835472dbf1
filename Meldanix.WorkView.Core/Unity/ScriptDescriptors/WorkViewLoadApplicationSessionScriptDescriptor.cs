using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    public class WorkViewLoadApplicationSessionScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping for the session application-load event goes through this collaborator.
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
            // This executor name selects the per-session load event rather than the global one.
            get { return EventExecutorNames.IWorkViewLoadApplicationSessionScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewLoadApplicationSessionScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewLoadApplicationSessionScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is kept as given.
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
            _legacyWorkView.WorkViewLoadApplicationSessionScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The base results are applied before CancelAction and ReturnMessage are read back.
            base.SetResults(results);
            _legacyWorkView.WorkViewLoadApplicationSessionScriptDescriptor_SetResults(this, results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // The label has the same format as the global load label, for example "Application:
            // Unknown(Unknown)" when Application is null.
            var appName = Application != null ? Application.Name : "Unknown";
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0}({1})", appName, appID);
        }
    }
}
