using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Attributes
{
    #region Action/Decision Category Attributes

    /// <summary>
    /// Maps to BiometricScanningCategory, the category used by DisplayBiometricScanner.
    /// </summary>
    public class TaskTypeBiometricScanningCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instace of <see cref="TaskTypeBiometricScanningCategoryAttribute"/>
        /// This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> class.
        /// that the <see cref="ITaskType"/> to which the attribute is applied is a member
        /// of the <see cref="TaskTypeCategories.BiometricScanningCategory"/>
        /// </summary>
        public TaskTypeBiometricScanningCategoryAttribute() : base(TaskTypeCategories.BiometricScanningCategory)
        { }
    }

    /// <summary>
    /// Only attribute in this group with no documentation; it ties the task to
    /// TaskTypeCategories.AccountsPayable.
    /// </summary>
    public class TaskTypeAccountsPayableCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        public TaskTypeAccountsPayableCategoryAttribute() : base(TaskTypeCategories.AccountsPayable)
        { }
    }

    /// <summary>
    /// Describes an <see cref="ITaskTypeCategory"/> that is to be loaded and included in the rendering UI
    /// for Workflow Actions and Decision Tasks
    /// </summary>
    public class TaskTypeApprovalsCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeApprovalsCategoryAttribute"/>.  This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Approvals"/>.
        /// </summary>
        public TaskTypeApprovalsCategoryAttribute() : base(TaskTypeCategories.Approvals) { }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks
    /// </summary>
    public class TaskTypeDocumentCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeDocumentCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Document"/>
        /// </summary>
        public TaskTypeDocumentCategoryAttribute() : base(TaskTypeCategories.Document) { }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks
    /// </summary>
    public class TaskTypeEmailCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeEmailCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Email"/>
        /// </summary>
        public TaskTypeEmailCategoryAttribute() : base(TaskTypeCategories.Email) { }
    }

    /// <summary>
    /// Describes an <see cref="ITaskTypeCategory"/> that is to be loaded and included in the rendering UI
    /// for Workflow Actions and Decision Tasks. 
    /// </summary>
    public class TaskTypeFormsCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeFormsCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Forms"/>
        /// </summary>
        public TaskTypeFormsCategoryAttribute() : base(TaskTypeCategories.Forms) { }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks
    /// </summary>
    public class TaskTypeKeywordCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeKeywordCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Keyword"/>
        /// </summary>
        public TaskTypeKeywordCategoryAttribute() : base(TaskTypeCategories.Keyword) { }
    }

    /// <summary>
    /// Describes an <see cref="ITaskTypeCategory"/> that is to be loaded and included in the rendering UI
    /// for Workflow Actions and Decision Tasks
    /// </summary>
    public class TaskTypeMedicalRecordsCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeMedicalRecordsCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.MedicalRecords"/>
        /// </summary>
        public TaskTypeMedicalRecordsCategoryAttribute() : base(TaskTypeCategories.MedicalRecords) { }
    }

    /// <summary>
    /// Describes an <see cref="ITaskTypeCategory"/> that is to be loaded and included in the rendering UI
    /// for Workflow Actions and Decision Tasks
    /// </summary>
    public class TaskTypeNotificationsCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeNotificationsCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Notifications"/>
        /// </summary>
        public TaskTypeNotificationsCategoryAttribute() : base(TaskTypeCategories.Notifications) { }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks
    /// </summary>
    public class TaskTypePropertyCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypePropertyCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Property"/>
        /// </summary>
        public TaskTypePropertyCategoryAttribute()
            : base(TaskTypeCategories.Property)
        {
        }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks
    /// </summary>
    public class TaskTypeShareBaseCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeShareBaseCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.ShareBaseCategory"/>
        /// </summary>
        public TaskTypeShareBaseCategoryAttribute()
            : base(TaskTypeCategories.ShareBaseCategory)
        {
        }
    }

    /// <summary>
    /// Describes an <see cref="ITaskTypeCategory"/> that is to be loaded and included in the rendering UI
    /// for Workflow Actions and Decision Tasks
    /// </summary>
    public class TaskTypeSharepointCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeSharepointCategoryAttribute"/>.  This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.Sharepoint"/>.
        /// </summary>
        public TaskTypeSharepointCategoryAttribute() : base(TaskTypeCategories.Sharepoint) { }
    }

    /// <summary>
    /// Decribes an <see cref="ITaskTypeCategory"/> that is included in the rendering UI for
    /// Workflow Actions and Decision tasks 
    /// </summary>
    public class TaskTypeSystemCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeSystemCategoryAttribute"/>. This instance specifies, in the context of the <see cref="TaskTypeCategoryAttributeBase"/> 
        /// class, that the <see cref="ITaskType"/> to which the attribute was applied is a
        /// member of the <see cref="TaskTypeCategories.System"/>
        /// </summary>
        public TaskTypeSystemCategoryAttribute()
            : base(TaskTypeCategories.System)
        {
        }
    }
    #endregion

    #region Load Attributes
    /// <summary>
    /// Specifies that the <see cref="MOW.OW.Conditionals.IConditional"/>/<see cref="MOW.OW.Actions.IAction"/> this <see cref="System.Attribute"/>
    /// was applied to should NOT be loaded when <see cref="MOW.OW.Utils.ConfigurationModule"/>.DiscoverWork [sic]. 
    /// If this attribute is not applied to an <see cref="MOW.OW.Conditionals.IConditional"/>/<see cref="MOW.OW.Actions.IAction"/>
    /// the default is that it will be loaded. 
    /// </summary>
    public class TaskTypeDontLoadAttribute : Attribute
    {
        /// <summary>
        /// Creates a new instance of <see cref="TaskTypeDontLoadAttribute"/>
        /// </summary>
        public TaskTypeDontLoadAttribute() { }
    }
    #endregion
    
}
