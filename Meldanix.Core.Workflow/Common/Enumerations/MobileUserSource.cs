namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Where the mobile briefcase actions take the user from, as stored under UserSource: a
    /// keyword (KeywordTypeID) or a property (UserPropName).
    /// </summary>
    public enum MobileUserSource : long
    {
        Keyword = 0,
        Property = 1,
    }
}
