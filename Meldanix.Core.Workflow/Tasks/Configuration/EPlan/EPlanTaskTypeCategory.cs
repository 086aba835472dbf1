/*
 * Supplies the single EPlan task-type category object, together with the attribute that tags task
 * types with it. The attribute passes the shared Instance to its base, so every tagged class
 * refers to the same object and ID.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan
{
    public class EPlanTaskTypeCategory : ITaskTypeCategory
    {
        #region Fields

        /// <summary>
        /// Created once when the type initializes; Instance always returns this object.
        /// </summary>
        private static readonly EPlanTaskTypeCategory _instance = new EPlanTaskTypeCategory();
        private static readonly Guid _id = new Guid("2ADC7D4E-9856-49BE-A967-A6B27B5DC145");

        #endregion //Fields

        #region Public Properties

        public static EPlanTaskTypeCategory Instance
        {
            get { return _instance; }
        }

        public Guid ID
        {
            get { return _id; }
        }

        public string Name
        {
            // Looked up on every read rather than cached, unlike the action names elsewhere.
            get { return Strings.GetString("STR_RC_EPLAN_TASK_TYPE_CATEGORY"); }
        }

        public string Description
        {
            get { return Strings.GetString("STR_RC_EPLAN_TASK_TYPE_CAT_DESC"); }
        }

        public bool CanBeHidden
        {
            get { return true; }
        }

        #endregion //Public Properties
    }

    class TaskTypeEPlanCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        public TaskTypeEPlanCategoryAttribute()
            : base(EPlanTaskTypeCategory.Instance)
        {
        }
    }
}
