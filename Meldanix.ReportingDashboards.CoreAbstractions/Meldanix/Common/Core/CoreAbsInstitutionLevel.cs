/*
 * Three institution levels with explicit values 1 to 3. Zero, the default, is unnamed.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core
{
#region Enumerations
    internal enum CoreAbsInstitutionLevel : long
    {
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
    }
#endregion Enumerations
}
