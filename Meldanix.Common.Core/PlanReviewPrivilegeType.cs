/*
 * Lists the plan review privilege types; it has a single member.
 */
namespace Meldanix.Common.Core
{
    public enum PlanReviewPrivilegeType
    {

        EPlanReviewMgmtPriv,
    }
}
