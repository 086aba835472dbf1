namespace Meldanix.Core.Collaboration.Data
{
    /// <summary>
    /// Whether a post security entry (cbpostsecurity.userorgroup) names a user or a user group,
    /// with the values <see cref="PostSecurity.IsGroup"/> stores.
    /// </summary>
    public enum PostSecurityType : long
    {
        User = 1,
        Group = 2,
    }
}
