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
        // A new AuthenticationProperties' type: a password login with no type given looks the
        // name up among the standard (OnBase) users.
        Undetermined = OnBase,
        All = 6,
        Application = 7,
        Business = 8,
        Enterprise = 9,
        Inactive = 10,
        LDAPUser = 11,
        ODBCUser = 12,
        QueryOnly = 13,
        Robot = 14,
        SAPUser = 15,
        SuperUser = 16,
        SupremesHealthcare = 17,
        System = 18,
        UserGroup = 19,
        Utility = 20,
        WindowsNTUser = 21,
        iSeriesUser = 22,
        readerqueryclassifier = 23,
        ExternalAccess = External,
        ExternalUser = External,
        NormalUser = OnBase,
        Standard = OnBase,
        USER = OnBase,
        Unknown = Undetermined,
        User = OnBase,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Normal = 24,
        Disabled = Inactive,
    }
}
