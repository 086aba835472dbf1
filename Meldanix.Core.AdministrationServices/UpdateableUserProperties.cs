namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// The properties of an OnBase user that can be updated at any time.
    /// </summary>
    public enum UpdateableUserProperties : long
    {
        /// <summary>
        /// No explicit values are given, so these are 0, 1 and 2 in declaration order. Reordering
        /// or inserting members renumbers them.
        /// </summary>
        RealName,
        EmailAddress,
        UserName
    }
}
