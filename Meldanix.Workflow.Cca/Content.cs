/*
 * Exposes the localized texts used by the workflow migration and orphaned-item reports as
 * read-only properties. Each property passes its own name as the resource key to
 * Strings.GetString. The lookup runs on every read, and nothing is cached in this class.
 */
using Meldanix.Localization;

namespace Meldanix.Workflow.Cca
{
    /// <summary>
    /// The localized strings of the workflow configuration analysis, each under its resource name;
    /// callers hand the name (nameof) to their localized string provider.
    /// </summary>
    internal static class Content
    {
        /// <summary>
        /// Because nameof supplies the key, renaming any property here also changes the resource
        /// name it looks up, and that must match an existing resource entry.
        /// </summary>
        internal static string STR_OS_ACTIONS => Strings.GetString(nameof(STR_OS_ACTIONS));

        internal static string STR_RC_DATE_COLON_PARAM => Strings.GetString(nameof(STR_RC_DATE_COLON_PARAM));

        internal static string STR_RC_NO_ITEMS_TO_MIGRATE => Strings.GetString(nameof(STR_RC_NO_ITEMS_TO_MIGRATE));

        internal static string STR_RC_ORPHANED_SYSEVENTS_ITEMS => Strings.GetString(nameof(STR_RC_ORPHANED_SYSEVENTS_ITEMS));

        internal static string STR_RC_ORPHANED_SYSTASKS_ITEMS => Strings.GetString(nameof(STR_RC_ORPHANED_SYSTASKS_ITEMS));

        internal static string STR_RC_RULES => Strings.GetString(nameof(STR_RC_RULES));

        internal static string STR_RC_SYSTEM_EVENTS => Strings.GetString(nameof(STR_RC_SYSTEM_EVENTS));

        internal static string STR_RC_SYSTEM_TASKS => Strings.GetString(nameof(STR_RC_SYSTEM_TASKS));

        internal static string STR_RC_TASK_LISTS => Strings.GetString(nameof(STR_RC_TASK_LISTS));

        internal static string STR_RC_USER_COLON_PARAM => Strings.GetString(nameof(STR_RC_USER_COLON_PARAM));

        internal static string STR_RC_WF_SCOPE_MIGRATION_REPORT => Strings.GetString(nameof(STR_RC_WF_SCOPE_MIGRATION_REPORT));
    }
}
