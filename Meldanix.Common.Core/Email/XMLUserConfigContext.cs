namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// The client context a user's XML settings file belongs to; stored as the context column
    /// of the xmluserconfig row (the data access casts it to long).
    /// </summary>
    public enum XMLUserConfigContext : long
    {
    }
}
