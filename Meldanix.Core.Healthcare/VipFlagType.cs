/*
 * VIP flag levels: NotVIP, which is zero and the default, VIP and AllChart.
 */
namespace Meldanix.Core.Healthcare
{
    public enum VipFlagType
    {
	    NotVIP = 0,
	    VIP = 1,
	    AllChart = 2,
    }
}
