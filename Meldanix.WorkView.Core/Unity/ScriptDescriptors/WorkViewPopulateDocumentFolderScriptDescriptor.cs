using Meldanix.Core;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Mapping for the document-folder event goes through this collaborator.
    /// </summary>
    public class WorkViewPopulateDocumentFolderScriptDescriptor : CoreScriptDescriptor
    {
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        /// <returns>WorkView Application object</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.Application</remarks>
        public IApplication Application { get; set; }
        /// <summary>
        /// This is the Object where the Folder or Document ID property is located.
        /// This property is optional and CAN BE NULL. <para/>
        /// This object does not represent the folder
        /// being populated.
        /// </summary>
        public IObject Object { get; set; }
        /// <summary>
        /// This is the DocFolder being populated.
        /// <para/>
        /// The property of this object (ID or UNID) determines how to access the data source in script to populate
        /// the folder.
        /// <para/>
        /// Under the current default behavior, when populating
        /// a folder the Object and this DocFolder are not the same. This will change in a future release.
        /// <para/>
        /// Attributes for this object and its AVs will not have been set.
        /// </summary>
        public IDocFolder DocFolder { get; set; }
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
        /// Unused
        /// </summary>
        public bool CancelAction { get; set; }
        /// <summary>
        /// List of document IDs for all the documents in the folder
        /// A WorkView Document be returned for each ID
        /// </summary>
        public List<long> DocumentIDs { get; set; }
        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name links the descriptor to the populate-document-folder event.
            get { return EventExecutorNames.IWorkViewPopulateDocumentFolderScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewPopulateDocumentFolderScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewPopulateDocumentFolderScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session) {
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
            // The base parameters come first, then Object and DocFolder, and Object may be null.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewPopulateDocumentFolderScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The base results are applied before DocumentIDs is read back from the script.
            base.SetResults(results);
            _legacyWorkView.WorkViewPopulateDocumentFolderScriptDescriptor_SetResults(this, results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // Object is optional for this event, so "Object: Unknown" is an expected label; the
            // DocFolder being filled is not part of it.
            var objectId = Object != null ? Object.ID.ToString() : "Unknown";
            return string.Format("Object: {0}", objectId);
        }
    }
}
