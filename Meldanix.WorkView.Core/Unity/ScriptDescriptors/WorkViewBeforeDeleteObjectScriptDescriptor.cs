using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// This is the descriptor for the event raised before an object is deleted. CancelAction and
    /// ReturnMessage carry the script's decision back to the caller.
    /// </summary>
    public class WorkViewBeforeDeleteObjectScriptDescriptor : CoreScriptDescriptor, IWorkViewBeforeDeleteObjectScriptDescriptor
    {
        /// <summary>
        /// Parameter and result mapping is handed to this collaborator, and the object is read from
        /// it, not by the descriptor.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Gets the application this event is being executed against.
        /// </summary>
        public IApplication Application { get; set; }

        /// <summary>
        /// Gets the WorkView Object being deleted. This may be a Folder or Document object. It should
        /// never be null.
        /// </summary>
        public IObject Object { get; set; }

        /// <summary>
        /// This is the session property bag. Anything stored here will be available in the session for all
        /// scripts. No other Unity Scripts or client functionality will make use of this storage.
        /// </summary>
        /// <example>
        /// This is an example of setting the value:
        /// EventArgs.SessionPropertyBag.PropertyBag["CustomPropertyName"]  = "SomeValue"
        /// </example>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Indicates that the object deletion process should be cancelled.
        /// </summary>
        public bool CancelAction { get; set; }

        /// <summary>
        /// Gets or sets the string that is returned through an alert when CancelAction is true.
        /// </summary>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// Gets the event executor name associated with this script descriptor type.
        /// </summary>
        public override string EventExecutorName
        {
            // The delete script is found by this executor name, so it must match the registered
            // name.
            get { return EventExecutorNames.IWorkViewBeforeDeleteObjectScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewBeforeDeleteObjectScriptDescriptor.
        /// </summary>
        /// <param name="session">The WorkView Session.</param>
        public WorkViewBeforeDeleteObjectScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session) {
            // The collaborator is kept as given; nothing here checks it for null.
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Inheriting classes must implement this to pass parameters back
        /// to the Script Object. These parameters must be the same as the 
        /// EventArgs.
        /// </summary>
        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            // The base parameters are added before the delete-specific ones.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewBeforeDeleteObjectScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The delete results are read back before the base results, so CancelAction and
            // ReturnMessage are set before the base step runs.
            _legacyWorkView.WorkViewBeforeDeleteObjectScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // Only the object ID goes into the label; a null Object is logged as "Object: Unknown"
            // and does not throw.
            var objectId = Object != null ? Object.ID.ToString() : "Unknown";
            return string.Format("Object: {0}", objectId);
        }
    }
}
