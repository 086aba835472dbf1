/*
 * Combines a command's identity and its name-value parameters with a component category and two
 * settable credential sets, one for runtime and one for admin.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IDeployerCommand : IAdvancedAdminCommand, IDeployerNameValueParams
    {
        ComponentCategoryType ComponentCategory { get; }

        IConnectionProps RuntimeCredentials { get; set; }

        IConnectionProps AdminCredentials { get; set; }
    }
}
