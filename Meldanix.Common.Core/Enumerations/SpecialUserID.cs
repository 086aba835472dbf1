namespace Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// The user numbers of the system's own accounts. Administrator, Manager and the system
    /// account carry the numbers that part 120's copies of this enum give them. No code or data
    /// shows the numbers of the others; they are below zero, so that no stored account matches
    /// one and no check that exempts or trusts such an account passes for a real user.
    /// </summary>
    public enum SpecialUserID : long
    {
        Administrator = 1,
        Manager = 2,
        System = 3,
        Anonymous = -1,
        SystemWorkflow = -2,
        Sysadmin = -3,
        SysadminWorkflow = -4,
        BatchProcess = -5,
        Supervisor = -6,
        Nobody = -7,
        UnLoggedUserID = -8,
        InstitutionSuperUserID1 = -9,
        InstitutionSuperUserID2 = -10
    }
}
