/*
 * Defines a fixed set of thirteen shared category instances. Each is built once, during type
 * initialization, from a constant GUID, a name key, a description key and a flag passed as
 * canBeHidden. Callers read these static fields instead of constructing categories, so every use
 * of a field gets the same object and ID.
 */
using System;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The task type categories of the product's own task types.
    /// </summary>
    public static class TaskTypeCategories
    {
        /// <summary>
        /// The fourth argument becomes CanBeHidden. Seven categories here pass true and the other
        /// six pass false, so check this list when relying on which categories can be hidden.
        /// </summary>
        public static readonly ITaskTypeCategory AccountsPayable = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A01"), "STR_RC_ACCOUNTS_PAYABLE_TASK_TYPE_CATEGORY", "STR_RC_ACCOUNTS_PAYABLE_TASK_TYPE_CAT_DESC", true);
        public static readonly ITaskTypeCategory Approvals = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A02"), "STR_RC_APPROVALS_TASK_TYPE_CATEGORY", "STR_RC_APPROVALS_TASK_TYPE_CAT_DESC", true);
        public static readonly ITaskTypeCategory BiometricScanningCategory = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A03"), "STR_RC_BIOMETRIC_SCANNING_TASK_TYPE_CATEGORY", "STR_RC_BIOMETRIC_SCANNING_TASK_TYPE_CAT_DESC", true);
        /// <summary>
        /// The keys are only stored here. TaskTypeCategory passes them to Strings.GetString
        /// whenever Name or Description is read.
        /// </summary>
        public static readonly ITaskTypeCategory Document = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A04"), "STR_RC_DOCUMENT_TASK_TYPE_CATEGORY", "STR_RC_DOCUMENT_TASK_TYPE_CAT_DESC", false);
        public static readonly ITaskTypeCategory Email = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A05"), "STR_RC_EMAIL_TASK_TYPE_CATEGORY", "STR_RC_EMAIL_TASK_TYPE_CAT_DESC", false);
        public static readonly ITaskTypeCategory Forms = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A06"), "STR_RC_FORMS_TASK_TYPE_CATEGORY", "STR_RC_FORMS_TASK_TYPE_CAT_DESC", true);
        public static readonly ITaskTypeCategory Keyword = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A07"), "STR_RC_KEYWORD_TASK_TYPE_CATEGORY", "STR_RC_KEYWORD_TASK_TYPE_CAT_DESC", false);
        public static readonly ITaskTypeCategory MedicalRecords = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A08"), "STR_RC_MEDICAL_RECORDS_TASK_TYPE_CATEGORY", "STR_RC_MEDICAL_RECORDS_TASK_TYPE_CAT_DESC", true);
        public static readonly ITaskTypeCategory Notifications = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A09"), "STR_RC_NOTIFICATIONS_TASK_TYPE_CATEGORY", "STR_RC_NOTIFICATIONS_TASK_TYPE_CAT_DESC", false);
        public static readonly ITaskTypeCategory Property = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A0A"), "STR_RC_PROPERTY_TASK_TYPE_CATEGORY", "STR_RC_PROPERTY_TASK_TYPE_CAT_DESC", false);
        public static readonly ITaskTypeCategory ShareBaseCategory = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A0B"), "STR_RC_SHAREBASE_TASK_TYPE_CATEGORY", "STR_RC_SHAREBASE_TASK_TYPE_CAT_DESC", true);
        public static readonly ITaskTypeCategory Sharepoint = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A0C"), "STR_RC_SHAREPOINT_TASK_TYPE_CATEGORY", "STR_RC_SHAREPOINT_TASK_TYPE_CAT_DESC", true);
        /// <summary>
        /// Inside this class the field name System hides the System namespace, so a qualified name
        /// such as System.Guid written here would not resolve to the namespace. The Guid uses above
        /// rely on the using directive instead.
        /// </summary>
        public static readonly ITaskTypeCategory System = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A0D"), "STR_RC_SYSTEM_TASK_TYPE_CATEGORY", "STR_RC_SYSTEM_TASK_TYPE_CAT_DESC", false);
    }
}
