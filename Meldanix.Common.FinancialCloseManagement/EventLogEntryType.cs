namespace Meldanix.Common.FinancialCloseManagement
{
    using System;

    /// <summary>
    /// The enumerated list of <see cref="EventLogEntry"/> <see cref="Type"/>s.
    /// </summary>
    /// <remarks>All enums in this file must have mappings that are specified in DataHelper.cs!</remarks>
    public enum EventLogEntryType
    {
        /// <summary>A comment made by a user.</summary>
        Comment = 0,

        /// <summary>Indicates an object was viewed.</summary>
        Viewed = 1,

        /// <summary>Indicates an object was modified.</summary>
        Modified = 2,

        /// <summary>Indicates an object was created.</summary>
        Created = 3,

        /// <summary>Indicates an object was deleted.</summary>
        Deleted = 4,

        /// <summary>Reserved value</summary>
        Reserved = 5,

        /// <summary>There was no event log type associated with this specific event.  This should never occur.</summary>
        None = 1000,

        /// <summary>A checklist was created and applied to an activity.</summary>
        ChecklistCreated = 1001,

        /// <summary>A line item was added to an existing checklist.</summary>
        LineItemAdded,

        /// <summary>A line item was deleted from an existing checklist.</summary>
        LineItemDeleted,

        /// <summary>A journal entry transitioned to a different stage.</summary>
        JournalEntryTransitioned,

        /// <summary>A journal entry template transitioned to a different state.</summary>
        JournalEntryTemplateTransitioned,

        /// <summary>A task transitioned to a different stage.</summary>
        TaskTransitioned,

        /// <summary>A task template transitioned to a different state.</summary>
        TaskTemplateTransitioned,

        /// <summary>An exception was check.</summary>
        ExceptionChecked,

        /// <summary>An exception was unchecked.</summary>
        ExceptionUnChecked,

        /// <summary>An operational journal entry was created.</summary>
        OperationalJournalEntryCreated,

        /// <summary>An operational task was created.</summary>
        OperationalTaskCreated,

        /// <summary>A document was attached to this item.</summary>
        DocumentAttachedToItem,

        /// <summary>A document was detached from this item.</summary>
        DocumentDetachedFromItem,

        /// <summary>A journal entry has had an adjustment.</summary>
        AnAdjustmentHasBeenMadeToThisEntry,

        /// <summary>An entry was an adjustment for another entry.</summary>
        ThisEntryIsAnAdjustmentToAnotherEntry,

        /// <summary>An activity was self reviewed.</summary>
        ThisActivityWasSelfReviewed,

        /// <summary>An Activity was returned for clarification by a Reviewer.</summary>
        ThisActivityWasReturnedForClarification,

        /// <summary>This activity was modified to deviate from the template it was created from.</summary>
        ThisActivityWasModifiedToDeviateFromItsTemplate,

        /// <summary>This activity was modified to no longer deviate from the template it was created from.</summary>
        ThisActivityWasModifiedToNoLongerDeviateFromItsTemplate,

        /// <summary>An <see cref="ActivityLink"/> was added to this item.</summary>
        AnActivityLinkWasAddedToThisItem,

        /// <summary>An <see cref="ActivityLink"/> was removed from this item.</summary>
        AnActivityLinkWasRemovedFromThisItem,

        /// <summary>A <see cref="ValidatedBalance"/> was added to this item.</summary>
        ValidatedBalanceAdded,

        /// <summary>A <see cref="ValidatedBalance"/> was modified on this item.</summary>
        ValidatedBalanceModified,

        /// <summary>A <see cref="ValidatedBalance"/> was removed from this item.</summary>
        ValidatedBalanceDeleted,

        /// <summary>An activity email was sent.</summary>
        ActivityEmailSent,

        /// <summary>An activity was published via the generic <see cref="ProcessGroup"/> form.</summary>
        ActivityPublished,

        /// <summary>A remediation has been created for the current activity.</summary>
        ARemediationHasBeenCreatedForThisActivity,

        /// <summary>This task is a remediating activity as it was published off of another task.</summary>
        ThisIsARemediatingActivity,

        /// <summary>User with explicit permissions to this <see cref="ProcessGroup"/> has been added.</summary>
        ProcessGroupUserAdded,

        /// <summary>Permissions on a user with explicit permissions to this <see cref="ProcessGroup"/> have been modified.</summary>
        ProcessGroupUserPermissionsModified,

        /// <summary>User with explicit permissions to this <see cref="ProcessGroup"/> has been removed.</summary>
        ProcessGroupUserRemoved,

        /// <summary>User with explicit permissions to this <see cref="Process"/> has been added.</summary>
        ProcessUserAdded,

        /// <summary>Permissions on a user with explicit permissions to this <see cref="Process"/> have been modified.</summary>
        ProcessUserPermissionsModified,

        /// <summary>User with explicit permissions to this <see cref="Process"/> has been removed.</summary>
        ProcessUserRemoved,

        /// <summary>An activity was returned with auditor notes.</summary>
        ThisActivityWasReturnedWithAuditorNotes,
    }
}
