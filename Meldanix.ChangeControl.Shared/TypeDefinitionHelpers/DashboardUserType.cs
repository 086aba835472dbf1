namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    // This enum also exists in 7.0 core APIs, so using the GUI Dashboard specific one from 7.0 core
    public enum DashboardUserType
    {
        /// <summary>
        /// The numbers are fixed so stored values keep their meaning; do not renumber.
        /// </summary>
        UserAccount = 0,
        UserGroup = 1
    }
}
