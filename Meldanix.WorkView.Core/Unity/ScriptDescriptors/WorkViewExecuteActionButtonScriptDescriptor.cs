using Meldanix.Core;
using Meldanix.WorkView.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Container class for registered events and parameters
    /// </summary>
    public class WorkViewExecuteActionButtonScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping for the action-button event goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// WorkView Application object
        /// </summary>
        /// <returns>WorkView Application</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.Application</remarks>
        public IApplication Application { get; set; }

        /// <summary>
        /// WorkView Object
        /// </summary>
        /// <returns>WorkView Object</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.Object</remarks>
        public IObject Object { get; set; }

        /// <summary>
        /// WorkView Action object
        /// </summary>
        /// <returns>WorkView Action</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.Action</remarks>
        public IAction Action { get; set; }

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
        /// Results to be returned to the client
        /// </summary>
        public ActionButtonScriptResult ScriptResult { get; set; }

        /// <summary>
        /// DisplayData from the current view
        /// </summary>
        public IDisplayData DisplayData { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name binds the descriptor to the action-button event.
            get { return EventExecutorNames.IWorkViewExecuteActionButtonScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewExecuteActionButtonScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewExecuteActionButtonScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is stored without a null check.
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
            // The base parameters come first, then Application, Object, Action and DisplayData.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewExecuteActionButtonScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // ScriptResult is read back before the base results and is what gets returned to the
            // client.
            _legacyWorkView.WorkViewExecuteActionButtonScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // The label identifies the call by object ID, with "Unknown" when Object is null.
            var objectId = Object != null ? Object.ID.ToString() : "Unknown";
            return string.Format("Object: {0}", objectId);
        }
    }
}
