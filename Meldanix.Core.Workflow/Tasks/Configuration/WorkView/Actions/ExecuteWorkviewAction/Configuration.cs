using System;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Types;

using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    /// <summary> Configuration settings for the Execute Workview Action task. </summary>
    public class Configuration : TaskConfigurationBase
    {

        /// <summary>
        /// Gets or sets the Workview application to start in.
        /// </summary>
        public long _applicationID = 0;
        public long ApplicationID
        {
            get { return _applicationID; }
            // SetField presumably raises change notification; assigning the field directly would
            // skip it.
            set { SetField(ref _applicationID, value); }
        }

        /// <summary>
        /// Gets or sets the class to start the application in.
        /// </summary>
        public long _classID = 0;
        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        /// Gets or sets the Workview Action Cut to run.
        /// </summary>
        public long _actionID = 0;
        public long ActionID
        {
            get { return _actionID; }
            set { SetField(ref _actionID, value); }
        }

        #region ConfigurationBase Overrides

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            reader.VerifyArgumentNotNull(nameof(reader));

            // A missing key leaves the current value, which defaults to 0.
            if (reader.TryGetValue(nameof(ApplicationID), out IItemID appId))
                this.ApplicationID = appId.ID;
            if (reader.TryGetValue(nameof(ClassID), out IItemID cId))
                this.ClassID = cId.ID;
            if (reader.TryGetValue(nameof(ActionID), out IItemID actionId))
                this.ActionID = actionId.ID;
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            writer.VerifyArgumentNotNull(nameof(writer));

            // A zero application or class is not written; ActionID is always written, even when it
            // is 0.
            if (this.ApplicationID != 0)
                writer.Set(nameof(ApplicationID), IDType.WFApplicationDef, this.ApplicationID);

            if (this.ClassID != 0)
                writer.Set(nameof(ClassID), IDType.WFClassDef, this.ClassID);

            writer.Set(nameof(ActionID), IDType.WFActionCut, this.ActionID);
        }
        #endregion
    }
}
