using Meldanix.Core;
using Meldanix.WorkView.Unity.ElementWrappers;
using Meldanix.Unity.Scripts.Engine.Core;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Container class for registered events and parameters
    /// </summary>
    internal class WorkViewBeforeExecuteFilterScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// This class is internal, unlike most of its sibling descriptors, so it can only be
        /// created inside this assembly. Its mapping is done through the collaborator stored here.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Application this Event is being called from
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Application</remarks>
        public IApplication Application { get; set; }

        /// <summary>
        /// WorkView FilterQuery object
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.FilterQuery</remarks>
        public IFilterQuery FilterQuery { get; set; }

        /// <summary>
        /// Dynamic constraints set by client
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.DynamicConstraints</remarks>
        public IEnumerable<IFilterConstraint> DynamicConstraints { get; set; }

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
        /// <remarks>To use in Unity script object editor, use EventArgs.CancelAction</remarks>
        public bool CancelAction { get; set; }

        /// <summary>
        /// Gets or sets the string that is returned through an alert
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.ReturnMessage</remarks>
        public string ReturnMessage { get; set; }

        /// <summary>
        /// List of new constraints to set for the query
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.Constraints</remarks>
        public List<IFilterConstraintElementWrapper> Constraints { get; set; }
        /// <summary>
        /// List of changed sorts
        /// </summary>
        public List<IFilterSortElementWrapper> Sorts { get; set; }

        /// <summary>
        /// Boolean to indicate whether or not the client's dynamic constraints should be cleared
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.DynamicConstraintsCleared</remarks>
        public bool DynamicConstraintsCleared { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This executor name selects the before-filter event, which runs before the query, as
            // opposed to the after-filter event.
            get { return EventExecutorNames.IWorkViewBeforeExecuteFilterScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewBeforeExecuteFilterScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewBeforeExecuteFilterScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is stored without validation.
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
            // The base parameters come first, then the filter query and dynamic constraints
            // through the collaborator.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewBeforeExecuteFilterScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The script's Constraints, Sorts and DynamicConstraintsCleared are read back here,
            // before the base results.
            _legacyWorkView.WorkViewBeforeExecuteFilterScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // The label names only the application, not the filter; a null Application gives
            // "Application: Unknown (Unknown)".
            var appName = Application != null ? Application.Name : "Unknown";
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0} ({1})", appName, appID);
        }
    }
}
