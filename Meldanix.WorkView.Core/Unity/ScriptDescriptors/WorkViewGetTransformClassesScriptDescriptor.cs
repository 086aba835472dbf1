using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    public class WorkViewGetTransformClassesScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Mapping for the transform event goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        public IApplication Application { get; set; }
        /// <summary>
        /// This is the Object the transform is occuring for
        /// </summary>
        public IObject Object { get; set; }
        /// <summary>
        /// This is the Class for the Object the transform is occuring for
        /// </summary>
        public IClass Class { get; set; }
        /// <summary>
        /// List of classes being transformed.  We expect RemoveItems to be
        /// the only hook method used on this list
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
        /// Indicates that the transform should be cancelled.
        /// </summary>
        public bool CancelAction { get; set; }
        /// <summary>
        /// This is the string that is returned through an alert when CancelAction is true
        /// </summary>
        public string ReturnMessage { get; set; }
        /// <summary>
        /// This is the ClassList which will be returned to the client in the
        /// event a new list of classes is presented.
        /// </summary>
        /// <remarks>
        /// This will respect whatever permissions are in effect on the classes,
        /// if any should be applied.
        /// </remarks>
        public ICoreObjectList<IClass> TransformClasses { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name binds the descriptor to the transform-classes event.
            get { return EventExecutorNames.IWorkViewGetTransformClassesScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewGetTransformClassesScriptDescriptor
        /// </summary>
        /// <param name="session">Current session</param>
        public WorkViewGetTransformClassesScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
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
            // The base parameters come first, then Object, Class and DefaultClasses.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewGetTransformClassesScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // Unlike the filter, open, save and create descriptors, this one applies the base
            // results before TransformClasses is read back, so swapping the two calls changes
            // which step runs first.
            base.SetResults(results);
            _legacyWorkView.WorkViewGetTransformClassesScriptDescriptor_SetResults(this, results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // A null Object is logged as "Object: Unknown".
            var objectId = Object != null ? Object.ID.ToString() : "Unknown" ;
            return string.Format("Object: {0}", objectId);
        }
    }
}
