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
        Undetermined = -1L,
        All = 6,
        Application = 7,
        Business = 8,
        Enterprise = 9,
        ExternalAccess = 10,
        ExternalUser = 11,
        Inactive = 12,
        LDAPUser = 13,
        NormalUser = 14,
        ODBCUser = 15,
        QueryOnly = 16,
        Robot = 17,
        SAPUser = 18,
        Standard = 19,
        SuperUser = 20,
        SupremesHealthcare = 21,
        System = 22,
        USER = 23,
        Unknown = 24,
        User = 25,
        UserGroup = 26,
        Utility = 27,
        WindowsNTUser = 28,
        iSeriesUser = 29,
        readerqueryclassifier = 30,   // not yet known: set by a new AuthenticationProperties until the user is found
    }
}
