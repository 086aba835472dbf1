namespace Meldanix.Workflow.LoadBalancer
{
    /// <summary>
    /// The numbers are stored values, so do not renumber them. UNKNOWN and Unset, USER and User,
    /// USERGROUP and UserGroup, ROLE and Role are the same kinds under the names the callers use.
    /// </summary>
    public enum LoadBalanceMemberType : long
    {
        None = 0,
        Users = 1,
        UserGroups = 2,
        Roles = 3,
        Approvers = 4,
        UNKNOWN = None,
        Unset = None,
        NoLoadBalancing = None,
        USER = Users,
        User = Users,
        USERGROUP = UserGroups,
        UserGroup = UserGroups,
        Group = UserGroups,
        ROLE = Roles,
        Role = Roles,
        eUser = Users,
        eUserGroup = UserGroups,
        eRole = Roles,
        SecurityRole = Roles,
        Groups = 5,
        RoleNum = 6,
        Server = 7,
        UserGroupNum = 8,
        UserNum = 9,
        // The member types the configuration repository (120) names that the list above lacks;
        // no code or data gives their numbers.
        UserSpecified = 10,
        Any = 11,
        // The names the configuration repository's load balancing (120) gives the member types
        // its queue reports (users, groups, roles).
        WFAppUser = Users,
        WFUserGroup = Groups,
        WFRole = Roles,
        // The member type of a rules-based load balancing queue (120's default recipient check);
        // no code or data gives its number.
        RulesBased = 12,
        // Workflow's queue query strategy: load-balanced coverage when the members are users.
        AWFUser = Users,
        // The legacy assignment columns (WorkItemResultsUtils): the stored member type less one
        // picks the user (0), group (1) or role (2) column.
        ExistingSystemMember = None,
        QueueResponsiblePerson = Users,
        QueueResponsibleGroup = UserGroups,
        // The inbox report's name of queues balanced among users (beside UserGroup and Role).
        Works = Users,
    }

    /// <summary>
    /// This numbering is separate from the LoadBalance* bits in QueueTypeFlags, so convert between
    /// them explicitly. NoLoadBalancing, Priorities, PercentOfDocs, KeywordRange and
    /// MatchKeywordToUsername are the older names of the queue handler for the same kinds;
    /// PreferredRecipient, UserToUser and KeywordRangeAtEnd are kinds of their own.
    /// </summary>
    public enum LoadBalanceType : long
    {
        None = 0,
        InOrder = 1,
        Priority = 2,
        RulesBased = 3,
        ShortestQueue = 4,
        AllocatedPercentage = 5,
        KeywordBased = 6,
        MatchKeywordToUserName = 7,
        ApprovalRuleBased = 8,
        PreferredRecipient = 9,
        UserToUser = 10,
        KeywordRangeAtEnd = 11,
        NoLoadBalancing = None,
        Priorities = Priority,
        PercentOfDocs = AllocatedPercentage,
        KeywordRange = KeywordBased,
        MatchKeywordToUsername = MatchKeywordToUserName,
        RoundRobin = InOrder,
        Shortest = ShortestQueue,
        PercentageAllocation = AllocatedPercentage,
        Keyword = KeywordBased,
        Advanced = 12,
        AlloctedPercentage = 13,
        Manual = 14,
        ManualWithoutReassign = 15,
        MatchKeyword = 16,
        NoBalance = 17,
        RuleBased = 18,
        Unassigned = 19,
        Unity = 20,
        KeyWordBased = KeywordBased,
        MatchKeyWordToUserName = MatchKeywordToUsername,
        Rules = RulesBased,
        Rule = RulesBased,
        ByWorkItemKeywordToUserName = MatchKeywordToUserName,
        MatchKWToUserName = MatchKeywordToUserName,
        Unity7 = 21,
        CoreUserQueue = 22,
        // The workflow core's names: match keyword to user name under its other spellings (the
        // strict keyword matching query element is the match-keyword one), rules-based as
        // RulesJS, round robin as RoundRobbin; the rest have no caller or data that shows their
        // numbers, so they take unused ones.
        NONE = None,
        KEYWORD_USER = MatchKeywordToUserName,
        Match_KW_to_UserName = MatchKeywordToUserName,
        MatchKeywordToOBUserNames = MatchKeywordToUserName,
        AutomaticMatchKeywordUserName = MatchKeywordToUserName,
        StrictKeywordMatching = MatchKeywordToUserName,
        RulesJS = RulesBased,
        RoundRobbin = InOrder,
        XMLRules = 23,
        Document_Actions = 24,
        Legacy = 25,
        AutomaticKeywordGroupValue = 26,
        Push = 27,
        Workload = 28,
        Relationship = 29,
        eAssignToMe = 30,
    }

    public enum LoadBalancingOperations
    {
        Add,
        Remove,
        RemoveAll,
        Assigned,
        // Logged on the previous queue when an assigned item moves to another queue.
        Transferred,
        Removing = Remove,
        // The names the queue and the unity queue (011) log assignment changes under; an item
        // handed from one member to another is a reassignment, which takes the next number.
        AddAssignment = Add,
        RemoveAssignment = Remove,
        RemoveAllAssignments = RemoveAll,
        Reassignment = 5,
    }
}
