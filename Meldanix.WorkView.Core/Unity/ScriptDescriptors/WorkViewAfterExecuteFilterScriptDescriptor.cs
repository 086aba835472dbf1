using Meldanix.Core;
using Meldanix.WorkView.Unity.ElementWrappers;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Container class for registered events and parameters
    /// </summary>
    public class WorkViewAfterExecuteFilterScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Every parameter and result mapping for this event is delegated to this collaborator, so
        /// the descriptor only holds the values and decides the order of the calls.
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
        /// FilterModel object, original result of the filter execution.<br/>
        /// Used to rearrange/filter columns and cell values before they're sent to the client. <br/>
        /// <br/>
        /// To get the specified columns:
        /// [ColumnModel] [variable name].Columns = EventArgs.FilterResults.Columns.First(x => x.Column == "[n]quicklinktext")
        /// <br/>
        /// To get the cells for all of the rows that use the specified column:
        /// [CellModel] [variable name].Value = EventArgs.FilterResults.Rows.First().Cells.First(x => x.Column == "nquicklinktext")
        ///
        /// </summary>
        /// <remarks>To use in Unity script object editor, use EventArgs.FilterResults</remarks>
        public FilterModel FilterResults { get; set; }
        /// <summary>
        /// This bag is unique for this Script and can be used to store
        /// information in the Session (per user). This information will
        /// be available throughout the life of the user's session. No other
        /// Scripts or application functionality will make use of this storage.
        /// <![CDATA[
        /// // this is an example setting the value
        /// EventArgs.SessionPropertyBag.PropertyBag["CustomPropertyName"]  = "SomeValue"
        /// ]]>
        /// </summary>
        public UnityScriptPropertyBag SessionPropertyBag { get; set; }
        /// <summary>
        /// This Collection contains definitions of columns to be added to the returned
        /// XML by this script. This collection is always returned from the server.
        /// </summary>
        /// <remarks>
        /// You have access to the FilterModel.Columns to create the values for each column added.
        /// To use in Unity script object editor, use EventArgs.AddedColumns
        /// </remarks>
        
        public List<IAddedColumnElementWrapper> AddedColumns { get; set; }

        /// <summary>
        /// This collection contains definitions of cells to be modified by this script.
        /// This collection is always returned from the server.
        ///
        /// <![CDATA[
        /// [CellModel] [variable name].Value = EventArgs.FilterResults.Rows.First().Cells.First(x => x.Column == "nquicklinktext")
        /// ]]>
        /// </summary>
        /// <remarks>
        /// You have access to the FilterModel.Rows to select the cell to modify.
        ///
        /// To use in Unity script object editor, use EventArgs.ModifiedCells
        /// </remarks>
        public List<IModifiedCellElementWrapper> ModifiedCells { get; set; }

        /// <summary>
        /// An override of the base class's event executor name
        /// </summary>
        public override string EventExecutorName
        {
            // This name ties the descriptor to its event executor, so changing it detaches the
            // script from the after-filter event.
            get { return EventExecutorNames.IWorkViewAfterExecuteFilterScript; }
        }

        /// <summary>
        /// Constructor for the WorkViewAfterExecuteFilterScriptDescriptor
        /// </summary>
        /// <param name="session">This is the current session</param>
        public WorkViewAfterExecuteFilterScriptDescriptor(ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            // The collaborator is stored without a null check; a null here fails only later, in
            // GetParameters or SetResults.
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
            // The base parameters go in first and the WorkView-specific ones after them, so the
            // event values are added on top of what the base supplies.
            base.GetParameters(parameters);
            _legacyWorkView.WorkViewAfterExecuteFilterScriptDescriptor_GetParameters(this, parameters);
        }

        /// <summary>
        /// Executes after the Unity Script has executed. Allows you to set
        /// values that were changed such as attributes, toggles, etc.
        /// </summary>
        /// <param name="results">Provides the results for the object after
        /// the Unity script has completed</param>
        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            // The WorkView results are read back before the base results, the reverse of the order
            // in GetParameters.
            _legacyWorkView.WorkViewAfterExecuteFilterScriptDescriptor_SetResults(this, results);
            base.SetResults(results);
        }

        /// <summary>
        /// Gets a string that identifies this interface for logging purposes (basically should
        /// tell enough about the script to be able to track it down).
        /// </summary>
        /// <returns>A string identifying this script invocation for logging purposes</returns>
        public override string GetIdentityString()
        {
            // A missing Application is logged as "Unknown" so that building the label can never
            // throw; for example, a null Application gives "Application: Unknown (Unknown)".
            var appName = Application != null ? Application.Name : "Unknown";
            // ID is only read when Application is set, so a null Application leaves both name and
            // ID as "Unknown".
            var appID = Application != null ? Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0} ({1})", appName, appID);
        }
    }
}
