/*
 * Holds the keys used to look up localized text for system issue checks and their progress
 * messages; each constant is a lookup key, not the displayed text itself.
 */
using System;

namespace Meldanix.Workflow.Cca
{
  /// <summary>
  /// String constants for localization
  /// </summary>
  internal static class LocalizedStringConstants
  {
    /// <summary>
    /// The next five keys name checks rather than steps; the DotDotDot keys after them are progress
    /// messages whose text ends in an ellipsis.
    /// </summary>
    public const string SystemReferentialIntegrity = "STR_RC_SYSTEM_REF_INTEGRITY";

    public const string OrphanedItems = "STR_IE_IW_ORPHANEDITEMS";

    public const string StaledRuleBasedLBAssignments = "STR_RC_RBLB_ASSIGNMENT_FOR_ITEMS_NOT_IN_Q";

    public const string WorkItemReferentialIntegrity = "STR_RC_WORKITEMS_REF_INTEGRITY";

    public const string ItemRightsReferentialIntegrity = "STR_RC_ITEM_RIGHTS_REF_INTEGRITY";

    /// <summary>
    /// Unlike the other progress keys, this one's name marks a table parameter, so its text is
    /// expected to be filled in with a table name.
    /// </summary>
    public const string ProcessingTableNameDotDotDot = "STR_RC_PROCESSING_TABLEPARAM_DOTDOTDOT";

    public const string LookingForOrphanQueuesDotDotDot = "STR_RC_LOOKINGFORORPH_QUEUES_DOTDOTDOT";

    public const string RepairingOrphanQueuesDotDotDot = "STR_RC_REPAIRINGORPH_QUEUES_DOTDOTDOT";

    public const string LookingForOrphanTimersDotDotDot = "STR_RC_LOOKINGFORORPH_TIMERS_DOTDOTDOT";

    public const string LookingForOrphanLifeCycleItemsDotDotDot = "STR_RC_LOOKINGFORORPH_LC_ITEMS_DOTDOTDOT";

    public const string LookingForOrphanApiTaskItemsDotDotDot = "STR_RC_LOOKINGFORORPH_APITASK_ITEMS_DOTDOTDOT";

    public const string LookingForOrphanSystemTaskItemsDotDotDot = "STR_RC_LOOKINGFORORPH_SYSTASK_ITEMS_DOTDOTDOT";

    public const string LookingForOrphanSystemEventItemsDotDotDot = "STR_RC_LOOKINGFORORPH_SYSEVT_ITEMS_DOTDOTDOT";

    /// <summary>
    /// The deleting keys cover orphaned actions, rules and task lists, matching the orphan deletes
    /// in the data layer.
    /// </summary>
    public const string DeletingOrphanActionsDotDotDot = "STR_RC_DELORPH_ACTIONS_DOTDOTDOT";

    public const string DeletingOrphanRulesDotDotDot = "STR_RC_DELORPH_RULES_DOTDOTDOT";

    public const string DeletingOrphanTaskListsDotDotDot = "STR_RC_DELORPH_TASKLISTS_DOTDOTDOT";

    public const string LookingForStaledRuleBasedLBAssignmentsDotDotDot = "STR_RC_LOOKINGFOR_STALED_LBASSIGNMENTS_DOTDOTDOT";

    /// <summary>
    /// Reported when a check completes with nothing to repair.
    /// </summary>
    public const string NoIssuesFound = "STR_RC_NO_ISSUES_FOUND";
  }
}
