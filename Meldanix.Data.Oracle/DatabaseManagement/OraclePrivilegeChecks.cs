namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Results of checking a privilege; NotChecked means no check has run yet.
    /// </summary>
    internal enum OraclePrivilegeChecks
    {
        NotChecked,
        DoesNotHavePrivilege,
        DoesNotHaveAdminRights,
        HasAdminRights,
        // Other names callers give the state before the check runs.
        HasNotBeenChecked = NotChecked,
        Unknown = NotChecked
    }
}
