using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Container class for registered events and parameters
    /// </summary>
    public class WorkViewGetExternalObjectScriptDescriptor : Meldanix.Unity.Scripts.Engine.Core.CoreScriptDescriptor
    {
        /// <summary>
        /// The base class is named in full because this file does not import its namespace. Mapping
        /// goes through this collaborator.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        /// <returns>WorkView Application object</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.Application</remarks>
        public IApplication Application { get; set; }

        /// <summary>
        /// This is the Class associated with this object, where this Script
        /// is defined. This class is the owning object.
        /// </summary>
        /// <returns>WorkView Class</returns>
        public IClass Class { get; set; }

        /// <summary>
        /// Unique ID of the external object to be fetched
        /// </summary>
        /// <returns>ID of the object to be fetched</returns>
        /// <remarks>To use in Unity script object editor, use
        /// EventArgs.ObjectID</remarks>
        public long ObjectID { get; set; }

        /// <summary>
        /// This is the new external object
        /// </summary>
        /// <returns>New External Object</returns>
        public ExternalObject ExternalObject { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This event uses a compound executor name that combines the external class data
            // script with its get-object handler.
            get { return EventExecutorNames.IWorkViewGetExternalClassDataScript_OnWorkViewGetExternalObject; }
        }
        /// <summary>
        /// Constructor for the WorkViewGetExternalObjectScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewGetExternalObjectScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is kept as given.
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// Inheriting classes must implement this to pass parameters back
        /// to the Script Object. These parameters must be the same as the
        /// EventArgs.
        /// </summary>
        /// <param name="parameters">Provides a collection of parameters
        /// to the Script Object</param>
        public override void GetParameters(Meldanix.Unity.Scripts.Engine.Core.CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            // The base parameters come first, then Class and ObjectID.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewGetExternalObjectScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(Meldanix.Unity.Scripts.Engine.Core.CoreScriptDescriptor.ISetResultsCollection results)
        {
            // ExternalObject is filled from the script results before the base results run.
            _legacyWorkView.WorkViewGetExternalObjectScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // ObjectID is a long, so it is never null; an unset ID is logged as "Object: 0" rather
            // than "Unknown".
            return string.Format("Object: {0}", ObjectID.ToString());
        }
    }
}
