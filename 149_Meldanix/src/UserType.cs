namespace Meldanix
{
    /// <summary>
    /// The kind of user.
    /// </summary>
    public enum UserType : long
    {
        /// <summary>
        /// OnBase is 0, so a user type field that was never set reads as OnBase.
        /// </summary>
        OnBase = 0L,
        Patient = 1L,
        Constituency = 2L,
        External = 3L,
        Portal = 4L,
        ExternalPhysician = 5L,
        Undetermined = -1L,   // not yet known: set by a new AuthenticationProperties until the user is found
    }
}
