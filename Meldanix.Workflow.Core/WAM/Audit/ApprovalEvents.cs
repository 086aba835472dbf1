using System;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Core;
using Meldanix.Logging.Audit;
using Meldanix.Types;

namespace Meldanix.Workflow.Core.WAM.Audit
{
  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemAssignedToApprovalLevel"/>
  /// </summary>
  public class ItemAssignedToApprovalLevelLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Action and SubAction are stored as long codes, so both the group and the specific event are
    /// fixed at construction; callers only fill in the remaining details.
    /// </summary>
    public ItemAssignedToApprovalLevelLogEntry()
    {
      // All item-level movements through levels share the ApprovalProcess action, so filtering on
      // Action alone groups them together.
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemAssignedToApprovalLevel;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemSkippedApprovalLevel"/>
  /// </summary>
  public class ItemSkippedApprovalLevelLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Same ApprovalProcess group as the other item-level entries; only SubAction tells a skipped
    /// level from an assignment.
    /// </summary>
    public ItemSkippedApprovalLevelLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemSkippedApprovalLevel;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemRemovedFromProcess"/>
  /// </summary>
  public class ItemRemovedFromProcessLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Removal is logged under ApprovalProcess, not as an error, so it sits with the normal item
    /// movements.
    /// </summary>
    public ItemRemovedFromProcessLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemRemovedFromProcess;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemApproved"/>
  /// </summary>
  public class ItemApprovedLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// An approval of the whole item, grouped under ApprovalProcess; a single user's approval is
    /// logged separately as UserApprovedItem.
    /// </summary>
    public ItemApprovedLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemApproved;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemRejected"/>
  /// </summary>
  public class ItemRejectedLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// A rejection of the whole item, grouped under ApprovalProcess; a single user's rejection is
    /// logged separately as UserRejectedItem.
    /// </summary>
    public ItemRejectedLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemRejected;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemSentToPreviousApprovalLevel"/>
  /// </summary>
  public class ItemSentToPreviousApprovalLevelLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// A move back one level is still an ApprovalProcess event; a failure to find the previous
    /// approver is logged as SendToPreviousLevelInvalidUserAccount.
    /// </summary>
    public ItemSentToPreviousApprovalLevelLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemSentToPreviousApprovalLevel;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemAutoApproved"/>
  /// </summary>
  public class ItemAutoApprovedLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Auto-approval shares the ApprovalProcess group with manual approval and differs only in
    /// SubAction.
    /// </summary>
    public ItemAutoApprovedLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemAutoApproved;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ItemSkippedApprovalProcess"/>
  /// </summary>
  public class ItemSkippedApprovalProcessLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Skipping the whole process is distinct from skipping one level (ItemSkippedApprovalLevel).
    /// </summary>
    public ItemSkippedApprovalProcessLogEntry()
    {
      Action = (long)ApprovalLogAction.ApprovalProcess;
      SubAction = (long)ApprovalLogSubAction.ItemSkippedApprovalProcess;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ApprovalUserAssigned"/>
  /// </summary>
  public class ApprovalUserAssignedLogEntry : ApprovalLogEntry
  {
    #region Constructors

    /// <summary>
    /// User-related events are grouped under the AddUser action, including approvals, rejections,
    /// replacements, delegations and escalations.
    /// </summary>
    public ApprovalUserAssignedLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.ApprovalUserAssigned;
    }

    #endregion

    #region ApprovalUserAssigned Parameters

    /// <summary>
    /// When assigned as part of AssignFirstUser
    /// </summary>
    public bool FromAssignFirstUser
    {
      // Both flags live in the same DataObject.flags field, so setting one must preserve the
      // other; FlagUtility.SetFlag returns the whole updated value for that reason.
      get { return FlagUtility.IsFlagSet(DataObject.flags, WorkItemApprovalLogFlags.FromAssignFirstUser); }
      set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, WorkItemApprovalLogFlags.FromAssignFirstUser, value); }
    }

    /// <summary>
    /// When a user is automatically assigned approval work when previous user didn't respond
    /// </summary>
    public bool AutoApprovedUser
    {
      // Reads a single bit of the shared flags field; other flag bits on the same entry are
      // unaffected.
      get { return FlagUtility.IsFlagSet(DataObject.flags, WorkItemApprovalLogFlags.AutoApprovedUser); }
      set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, WorkItemApprovalLogFlags.AutoApprovedUser, value); }
    }

    #endregion
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.UserApprovedItem"/>
  /// </summary>
  public class UserApprovedItemLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// A per-user approval is grouped under AddUser rather than ApprovalProcess, unlike
    /// ItemApprovedLogEntry.
    /// </summary>
    public UserApprovedItemLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.UserApprovedItem;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.UserRejectedItem"/>
  /// </summary>
  public class UserRejectedItemLogEntry : ApprovalLogEntry
  {
    public UserRejectedItemLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.UserRejectedItem;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ApprovalUserAssignedMustApprove"/>
  /// </summary>
  public class ApprovalUserAssignedMustApproveLogEntry : ApprovalLogEntry
  {
    #region Constructors

    /// <summary>
    /// The MustApprove variant only adds the FromAssignFirstUser flag; unlike
    /// ApprovalUserAssignedLogEntry it exposes no AutoApprovedUser.
    /// </summary>
    public ApprovalUserAssignedMustApproveLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.ApprovalUserAssignedMustApprove;
    }

    #endregion

    #region ApprovalUserAssignedMustApprove Parameters

    /// <summary>
    /// When assigned as part of AssignFirstUser
    /// </summary>
    public bool FromAssignFirstUser
    {
      // Shares the FromAssignFirstUser bit layout with ApprovalUserAssignedLogEntry, so both read
      // the same flag value from DataObject.flags.
      get { return FlagUtility.IsFlagSet(DataObject.flags, WorkItemApprovalLogFlags.FromAssignFirstUser); }
      set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, WorkItemApprovalLogFlags.FromAssignFirstUser, value); }
    }

    #endregion
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ReplacedUser"/>
  /// </summary>
  public class ReplacedUserLogEntry : ApprovalLogEntry
  {
    public ReplacedUserLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.ReplacedUser;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ReplacedUserMustApprove"/>
  /// </summary>
  public class ReplacedUserMustApproveLogEntry : ApprovalLogEntry
  {
    public ReplacedUserMustApproveLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.ReplacedUserMustApprove;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.DelegatedToUser"/>
  /// </summary>
  public class DelegatedToUserLogEntry : ApprovalLogEntry
  {
    public DelegatedToUserLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.DelegatedToUser;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.EscalatedUser"/>
  /// </summary>
  public class EscalatedUserLogEntry : ApprovalLogEntry
  {
    public EscalatedUserLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.EscalatedUser;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.EscalatedUserMustApprove"/>
  /// </summary>
  public class EscalatedUserMustApproveLogEntry : ApprovalLogEntry
  {
    public EscalatedUserMustApproveLogEntry()
    {
      Action = (long)ApprovalLogAction.AddUser;
      SubAction = (long)ApprovalLogSubAction.EscalatedUserMustApprove;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ApprovalUserStatusChanged"/>
  /// </summary>
  public class ApprovalUserStatusChangedLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Status changes have their own ChangeUserStatus action, separate from the AddUser group.
    /// </summary>
    public ApprovalUserStatusChangedLogEntry()
    {
      Action = (long)ApprovalLogAction.ChangeUserStatus;
      SubAction = (long)ApprovalLogSubAction.ApprovalUserStatusChanged;
    }
  }

  /// <summary>
  /// An audit entry for <see cref="ApprovalLogSubAction.ApprovedOnAnotherLevel"/>
  /// </summary>
  public class ApprovedOnAnotherLevelLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Grouped with status changes: the user's state changes because of an approval made on a
    /// different level.
    /// </summary>
    public ApprovedOnAnotherLevelLogEntry()
    {
      Action = (long)ApprovalLogAction.ChangeUserStatus;
      SubAction = (long)ApprovalLogSubAction.ApprovedOnAnotherLevel;
    }
  }

  /// <summary>
  /// An audit entry for the failed evaluation of the ApprovalPathCondition via
  /// <see cref="ApprovalLogSubAction.ApprovalPathEvalFailed"/>
  /// </summary>
  public class ApprovalPathEvalFailedLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// All evaluation and assignment failures below share the GeneralApprovalError action, so a
    /// single filter on Action finds every error entry.
    /// </summary>
    public ApprovalPathEvalFailedLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalPathEvalFailed;
    }
  }

  /// <summary>
  /// An audit entry for the failed evaluation of the ApprovalLevelCondition via
  /// <see cref="ApprovalLogSubAction.ApprovalLevelEvalFailed"/>
  /// </summary>
  public class ApprovalLevelEvalFailedLogEntry : ApprovalLogEntry
  {
    public ApprovalLevelEvalFailedLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalLevelEvalFailed;
    }
  }

  /// <summary>
  /// An audit entry for the failed evaluation of the UserCondition via
  /// <see cref="ApprovalLogSubAction.ApprovalUserRuleEvalFailed"/>
  /// </summary>
  public class ApprovalUserRuleEvalFailedLogEntry : ApprovalLogEntry
  {
    public ApprovalUserRuleEvalFailedLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalUserRuleEvalFailed;
    }
  }

  /// <summary>
  /// An audit entry for unsupported document types via
  /// <see cref="ApprovalLogSubAction.ApprovalProcessUnsupportedDocType"/>
  /// </summary>
  public class ApprovalProcessUnsupportedDocTypeLogEntry : ApprovalLogEntry
  {
    public ApprovalProcessUnsupportedDocTypeLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalProcessUnsupportedDocType;
    }
  }

  /// <summary>
  /// An audit entry for when there are no users via
  /// <see cref="ApprovalLogSubAction.ApprovalRoleInvalidUser"/>
  /// </summary>
  public class ApprovalRoleInvalidUserLogEntry : ApprovalLogEntry
  {
    public ApprovalRoleInvalidUserLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalRoleInvalidUser;
    }
  }

  /// <summary>
  /// An audit entry for when there is a role without an user via
  /// <see cref="ApprovalLogSubAction.ApprovalRoleEmptyUser"/>
  /// </summary>
  public class ApprovalRoleEmptyUserLogEntry : ApprovalLogEntry
  {
    public ApprovalRoleEmptyUserLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalRoleEmptyUser;
    }
  }

  /// <summary>
  /// An audit entry for when there is a deleted user via
  /// <see cref="ApprovalLogSubAction.AssignDeletedApprovalUser"/>
  /// </summary>
  public class AssignDeletedApprovalUserLogEntry : ApprovalLogEntry
  {
    public AssignDeletedApprovalUserLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.AssignDeletedApprovalUser;
    }
  }

  /// <summary>
  /// An audit entry for when there is a failed role script execution via
  /// <see cref="ApprovalLogSubAction.ApprovalRoleScriptExecFailed" />
  /// </summary>
  public class ApprovalRoleScriptExecFailedLogEntry : ApprovalLogEntry
  {
    public ApprovalRoleScriptExecFailedLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.ApprovalRoleScriptExecFailed;
    }
  }

  /// <summary>
  /// An audit entry for when a work execution fails to assign a user via.
  /// <see cref="ApprovalLogSubAction.AssignmentWorkExecFailed"/>
  /// </summary>
  public class AssignmentWorkExecFailedLogEntry : ApprovalLogEntry
  {
    public AssignmentWorkExecFailedLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.AssignmentWorkExecFailed;
    }
  }

  /// <summary>
  /// An audit entry for when sending a rejected item back to the previous approver, an invalid
  /// user account is used, either because the user is deleted or it's a group.<br/>
  /// via <seealso cref="ApprovalLogSubAction.SendToPreviousLevelInvalidUserAccount"/>
  /// </summary>
  public class SendToPreviousLevelInvalidUserAccountLogEntry : ApprovalLogEntry
  {
    /// <summary>
    /// Covers both deleted users and group accounts when sending back to the previous level.
    /// </summary>
    public SendToPreviousLevelInvalidUserAccountLogEntry()
    {
      Action = (long)ApprovalLogAction.GeneralApprovalError;
      SubAction = (long)ApprovalLogSubAction.SendToPreviousLevelInvalidUserAccount;
    }
  }
}
