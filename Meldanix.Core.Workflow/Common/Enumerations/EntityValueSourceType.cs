namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Where an entity task takes the value it sets or compares, stored as "SourceType"; 0 or less
    /// is not configured. The configuration services, their reports and the execution name the
    /// same sources in their own words, so those names stand as aliases.
    /// </summary>
    public enum EntityValueSourceType : long
    {
        /// <summary>The constant stored as "ConstantValue".</summary>
        Constant = 1,
        Const = Constant,

        /// <summary>The work item property named by "WorkItemProperty".</summary>
        WorkItemProperty = 2,
        ValueProperty = WorkItemProperty,
        WfPropertyBag = WorkItemProperty,

        /// <summary>The server's current date and time.</summary>
        CurrentDateTime = 3,
        SystemDatetime = CurrentDateTime,

        /// <summary>The name of the user running the task.</summary>
        CurrentUserName = 4,
        SystemUser = CurrentUserName,

        /// <summary>The name of that user's primary user group.</summary>
        CurrentUserGroupName = 5,
        UserPrimaryGroup = CurrentUserGroupName,

        /// <summary>The values of an enumeration (the related entity rules).</summary>
        Enumeration = 6,
        BaseTypeHierarchyEnumeration = 7,
        UserOrGroupEnumeration = 8,
    }
}
