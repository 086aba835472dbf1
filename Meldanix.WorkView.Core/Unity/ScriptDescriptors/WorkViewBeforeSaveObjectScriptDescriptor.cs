using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// The interface is named in full here because this descriptor implements the one from the
    /// ScriptDescriptor namespace.
    /// </summary>
    public class WorkViewBeforeSaveObjectScriptDescriptor : CoreScriptDescriptor, Meldanix.WorkView.Unity.ScriptDescriptor.IWorkViewBeforeSaveObjectScriptDescriptor
    {
        /// <summary>
        /// Mapping is delegated to this collaborator, while Class is fixed in the constructor.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Return the class associated with the object being saved.
        /// </summary>
        public IClass Class { get; }

        /// <summary>
        /// Return the application associated with the object being saved.
        /// </summary>
        public IApplication Application { get; set; }

        /// <summary>
        /// Get the object being saved.  All modified AVs returned from the client are already applied 
        /// to this object.  The object being saved, while available, will not be flushed to the database
        /// if this Script calls CancelAction.
        /// 
        /// Alter this directly using API methods if you want to modify attribute values of the object
        /// being saved.  You just need to ensure that if you're changing anything, the
        /// object is explicitly saved and anything that was changing is cancelled.
        /// </summary>
        public IObject SaveObject { get; set; }

        /// <summary>
        /// Get the attribute values as they exist in the database (if this is an object that
        /// exists in the database) at the start of the save process.
        /// 
        /// Still available even if CancelAction is used.
        /// </summary>
        public IAttributeValueList StoredAttributeValues { get; set; }

        /// <summary>
        /// Get the attribute values that were modified and returned from the client.
        /// 
        /// Altering these values will alter the behavior of the overall save operation.
        /// 
        /// If the object being cancelled is a new object being created without an initial save being
        /// done, the object being saved will not have these AVs applied and will instead pull all the
        /// values from this list.
        /// 
        /// Still available even if CancelAction is used.
        /// </summary>
        public IAttributeValueList ModifiedAttributeValues { get; set; }

        /// <summary>
        /// Use this as a means of storing per-user content in the current session.
        /// 
        /// Any objects stored in this are alive for the entirety of the session and are not shared
        /// with any other scripts or code paths. 
        /// </summary>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Indicates that the object save process should be cancelled.  Setting this to true will cancel the
        /// modified AVs and retain only what was in the database when the save operation starts.
        /// This also DOES NOT commit changes to the object being saved, if changes were made.
        /// </summary>
        public bool CancelAction { get; set; }

        /// <summary>
        /// Gets or sets the string that is returned from the server to the client when an error occurs.
        /// This message is passed to the client as a localized error and displayed to the user.
        /// </summary>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// Gets or sets the collection of attribute values that, after being processed, 
        /// will be explicitly cleared before the value list is saved.
        /// </summary>
        public Dictionary<long, string> ClearedAttributeValues { get; set; }

        /// <summary>
        /// Gets the event executor name associated with this script descriptor type.
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name binds the descriptor to the before-save event.
            get { return EventExecutorNames.IWorkViewBeforeSaveObjectScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewBeforeSaveObjectScriptDescriptor.
        /// </summary>
        /// <param name="session">The WorkView session.</param>
        /// <param name="wvClass">The WorkView class.</param>
        public WorkViewBeforeSaveObjectScriptDescriptor(ISession session, IClass wvClass, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // Class has no setter, so the constructor is the only place it is set, and it stays
            // fixed for the lifetime of the descriptor.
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
            // The base parameters come first, then the save-specific values through the
            // collaborator.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewBeforeSaveObjectScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // CancelAction, ModifiedAttributeValues and ClearedAttributeValues are read back here,
            // before the base results are applied.
            _legacyWorkView.WorkViewBeforeSaveObjectScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // The label uses SaveObject; a null SaveObject gives "Object: Unknown".
            var objectId = SaveObject != null ? SaveObject.ID.ToString() : "Unknown";
            return string.Format("Object: {0}", objectId);
        }
    }
}
