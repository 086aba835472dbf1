using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    public class WorkViewGetExtendOnCreateClassesScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping for the create-class menu goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        public IApplication Application { get; set; }

        /// <summary>
        /// Parent object of the item being created. This will be null for root folders or documents.
        /// </summary>
        public IObject ParentObject { get; set; }


        /// <summary>
        /// This is the Class which is the script's owner
        /// </summary>
        public IClass Class { get; set; }

        /// <summary>
        /// List of classes being transformed to controlled create menu
        /// We expect RemoveItems to be the only hook method used on this list
        /// </summary>
        public ICoreObjectList<IClass> DefaultClasses { get; set; }

        /// <summary>
        /// This is the session property bag
        /// </summary>
        /// <remarks>Anything stored here will be available in the session
        /// for all scripts. No other Unity Scripts or client functionality
        /// will make use of this storage.
        /// </remarks>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Boolean to indicate whether or not the creation should be completed or cancelled
        /// </summary>
        public bool CancelAction { get; set; }

        /// <summary>
        /// This is the string that is returned through an alert when CancelAction is true
        /// </summary>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// This is the list of create classes.  If set, this will override anything
        /// that was in the DefaultClasses.
        /// </summary>
        /// <remarks>
        /// This will respect whatever permissions are in effect on the classes,
        /// if any should be applied.
        /// </remarks>
        public ICoreObjectList<IClass> CreationOptions { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name links the descriptor to the extend-on-create class event.
            get { return EventExecutorNames.IWorkViewGetExtendOnCreateClassesScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewGetExtendOnCreateClassesScriptDescriptor
        /// </summary>
        /// <param name="session">Current session</param>
        public WorkViewGetExtendOnCreateClassesScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session) {
            // The collaborator is stored without validation.
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Inheriting classes must implement this to pass parameters back
        /// to the Script Object. These parameters must be the same as the 
        /// EventArgs.
        /// </summary>
        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            // The base parameters come first, then ParentObject, Class and DefaultClasses.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewGetExtendOnCreateClassesScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // CreationOptions is read back before the base results. Per its doc comment, setting
            // it replaces DefaultClasses.
            _legacyWorkView.WorkViewGetExtendOnCreateClassesScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // A null Application gives "Application: Unknown (Unknown)".
            var appName = Application != null ? Application.Name : "Unknown";
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0} ({1})", appName, appID);
        }
    }
}
