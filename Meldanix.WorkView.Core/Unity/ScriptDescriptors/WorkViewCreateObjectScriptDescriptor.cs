using Meldanix.WorkView.Unity.ElementWrappers;
using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// This descriptor implements the create-object interface from the ResultObjects namespace,
    /// named in full. Class is fixed at construction.
    /// </summary>
    public class WorkViewCreateObjectScriptDescriptor : CoreScriptDescriptor, Meldanix.WorkView.ResultObjects.IWorkViewCreateObjectScriptDescriptor
    {
        /// <summary>
        /// The collaborator does all the mapping to and from the script.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Gets the class that will be associated with the object when it's created.
        /// </summary>
        public IClass Class { get; }

        /// <summary>
        /// Get the application this event is being executed against.
        /// </summary>
        public IApplication Application { get; set; }

        /// <summary>
        /// Get the object being created.  All modified AVs returned from the client are not already applied 
        /// to this object.  The object being created, while available and sometimes saved, 
        /// will not be available to the client if this Script calls CancelAction.
        /// 
        /// Alter this directly using API methods if you want to modify attribute values of the object
        /// that before the server creates it.  Anything that was client-set before this Script is called
        /// overrides anything done here, with one exception:
        /// 
        /// In cases where the object was never saved to the database, the Object will instead use the AVs
        /// set here instead of those returned from the client.  In this instance this would just be de-normalized
        /// child AVs that gets set with a given "In New" publisher number.
        /// </summary>
        public IObject Object { get; set; }

        /// <summary>
        /// Get the context object for the new object being created if it exists.
        /// </summary>
        public IObject ContextObject { get; set; }

        /// <summary>
        /// Gets the list of default attribute values to be applied when the object is created. 
        /// </summary>
        /// <remarks>
        /// Changing the value at a ResultObject creation level will impact the default value seen on the screen displayed for the user
        /// </remarks>
        public ICoreObjectList<IAttributeValue> DefaultValues { get; set; }

        /// <summary>
        /// Use this as a means of storing per-user content in the current session.
        /// 
        /// Any objects stored in this are alive for the entirety of the session and are not shared
        /// with any other scripts or code paths. 
        /// </summary>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Indicates that the object creation process should be cancelled.
        /// </summary>
        public bool CancelAction { get; set; }

        /// <summary>
        /// Gets or sets the string that is returned from the server to the client when an error occurs.
        /// </summary>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// Get the attribute values that were modified and returned from the client.
        /// 
        /// Altering these values will alter the behavior of the overall create operation.
        /// 
        /// Changing the value of an AV returned from the client, adding AVs that aren't answered
        /// or removing any attributes from this list will alter that result of the create operation as
        /// well as what the screen provided to the user gets a default answers for any non-answered AVs.
        /// </summary>
        public IAttributeValueList ModifiedAttributeValues { get; set; }

        /// <summary>
        /// Gets or sets the collection of attribute values that, after being processed, 
        /// will be explicitly cleared before the value list is saved.
        /// </summary>
        public Dictionary<long, string> ClearedAttributeValues { get; set; }

        /// <summary>
        /// Gets a flag indicating whether the results should be activated after finishing the create event
        /// </summary>
        public bool Activate { get; set; }

        /// <summary>
        /// Gets the event executor name associated with this script descriptor type.
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name links the descriptor to the create-object event.
            get { return EventExecutorNames.IWorkViewCreateObjectScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewCreateObjectScriptDescriptor.
        /// </summary>
        /// <param name="session">The WorkView session.</param>
        /// <param name="wvClass">The WorkView class.</param>
        public WorkViewCreateObjectScriptDescriptor(ISession session, IClass wvClass, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // Class is get-only, so the value passed here cannot be changed by the script or by
            // later code.
            _legacyWorkView = legacyWorkView;
            Class = wvClass;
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
            // The base parameters come first, then DefaultValues, ModifiedAttributeValues and the
            // other create values.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewCreateObjectScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // Activate, CancelAction and the attribute value changes are read back before the base
            // results.
            _legacyWorkView.WorkViewCreateObjectScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // A new object may be null here, and that case is logged as "Object: Unknown".
            var objectId = Object != null ? Object.ID.ToString() : "Unknown";
            return string.Format("Object: {0}", objectId);
        }
    }
}
