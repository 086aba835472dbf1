using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager
{
    /// <summary>
    /// Represents a Agenda Manager action category.
    /// </summary>
    public class AgendaManagerTaskTypeCategory : ITaskTypeCategory
    {
        #region Fields (2)

        /// <summary>
        /// Created eagerly during type initialization; Instance always returns this same object.
        /// </summary>
        private static readonly AgendaManagerTaskTypeCategory _instance = new AgendaManagerTaskTypeCategory();
        /// <summary>
        /// Fixed identifier for the category; changing it makes it a different category to anything
        /// that stores or compares this ID.
        /// </summary>
        private static readonly Guid _id = new Guid("92F200D4-4D9C-4C72-8178-0D017472A552");

        #endregion Fields

        #region Properties (5)

        /// <summary>
        /// Gets the singleton instance of this class.
        ///	</summary>
        public static AgendaManagerTaskTypeCategory Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Gets the <see cref="Guid"/> identifier of this action category.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets the name of this <see cref="ITaskTypeCategory"/> defined as "Agenda Manager".
        /// </summary>
        public String Name
        {
            get
            {
				// Looked up on every read, so the name follows the current localization.
				return Strings.GetString("STR_AM_AGENDA_MANAGER");
            }
        }

        /// <summary>
        /// Gets the description of this <see cref="ITaskTypeCategory"/> defined as "Component Name:Agenda Manager".
        /// </summary>
        public String Description
        {
            get
            {
				return Strings.GetString("STR_RC_AGENDA_MANAGER_TASK_TYPE_CAT_DESC");
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not a Task Type's category can be hidden; always <value>true</value>.
        /// </summary>
        public Boolean CanBeHidden
        {
            get
            {
                return true;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Describes an <see cref="AgendaManagerTaskTypeCategory"/>. 
    /// </summary>
    public class TaskTypeAgendaManagerCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeAgendaManagerCategoryAttribute"/>.  
        /// This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="AgendaManagerTaskTypeCategory"/>.
        /// </summary>
        public TaskTypeAgendaManagerCategoryAttribute() : base(AgendaManagerTaskTypeCategory.Instance)
        { }
    }
}
