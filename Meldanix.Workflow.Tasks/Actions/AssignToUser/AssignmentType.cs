namespace Meldanix.Workflow.Tasks.Actions.AssignToUser
{
    /// <summary>
    /// How the "Assign to user" task picks its assignee. The number is what the task stores as
    /// "Assignment Type" and what the designer reads as "AssignmentType"; the configuration
    /// report, the validation and the execution each name the same values in their own words, so
    /// those names stand here as aliases. 0 is an unset type.
    /// </summary>
    public enum AssignmentType : long
    {
        NotConfigured = 0,
        None = NotConfigured,
        NoAssignmentType = NotConfigured,

        /// <summary>A user, user group or role chosen in the configuration.</summary>
        SelectedUserGroupRole = 1,
        SelectedUser = SelectedUserGroupRole,
        ProvidedAssigneeIdentifiers = SelectedUserGroupRole,

        /// <summary>The user is asked to pick the assignee (suspends the task).</summary>
        Prompt = 2,
        PromptForUser = Prompt,
        UserSelectionWithPrompt = Prompt,
        /// <summary>The prompt also names whose assignment it replaces.</summary>
        Enterprise_LoadBalance_AssignTo_Paginate = Prompt,

        InOrder = 3,
        LoadBalanceInOrder = InOrder,

        ShortestQueue = 4,
        LoadBalanceShortestQueue = ShortestQueue,

        DefaultUser = 5,
        LoadBalancerDefaultRecipient = DefaultUser,

        CurrentUser = 6,

        /// <summary>A keyword of the item names the assignee.</summary>
        FromKeyword = 7,
        KeywordSpecifiesAssigneeName = FromKeyword,
        Enterprise_LoadBalance_AssignTo_ByKeyword = FromKeyword,

        /// <summary>A property of the item names the assignees.</summary>
        FromProperty = 8,
        SinglePropertySpecifiesMultipleAssigneeNames = FromProperty,
        Enterprise_LoadBalance_AssignTo_ByProperty = FromProperty,

        MgrOfLoggedInUser = 9,
        AssignmentToManager = MgrOfLoggedInUser,
        Manager = MgrOfLoggedInUser,

        MgrFromKeyword = 10,
        AssignmentToManagerSpecified = MgrFromKeyword,
        ManagerFromKeyword = MgrFromKeyword,

        MgrFromProperty = 11,
        SinglePropertySpecifiesMultipleAssigneeNamesForManager = MgrFromProperty,
        ManagerFromProperty = MgrFromProperty,
        Manager_Paginated = MgrFromProperty,

        AssistOfLoggedInUser = 12,
        AssignmentToAssistant = AssistOfLoggedInUser,

        AssistFromKeyword = 13,
        AssignmentToAssistantSpecified = AssistFromKeyword,
        Enterprise_LoadBalance_AssignTo = AssistFromKeyword,

        AssistFromProperty = 14,
        SinglePropertySpecifiesMultipleAssigneeNamesForAssistantPickup = AssistFromProperty,
        PromptForUser_Paginated = AssistFromProperty,
    }
}
