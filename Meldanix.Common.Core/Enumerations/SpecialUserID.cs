namespace Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// The user numbers of the system's own accounts. Administrator, Manager and the system
    /// account carry the numbers that part 120's copies of this enum give them; the others
    /// follow in the order callers name them.
    /// </summary>
    public enum SpecialUserID : long
    {
        Administrator = 1,
        Manager = 2,
        System = 3,
        Anonymous,
        SystemWorkflow,
        Sysadmin,
        SysadminWorkflow,
        BatchProcess,
        Supervisor,
        Nobody,
        UnLoggedUserID,
        InstitutionSuperUserID1,
        InstitutionSuperUserID2
    }
}
