/*
 * Result codes for a custom query, stored as long, with Executed as 0 and the rest counting up in
 * declared order.
 */
namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	public enum CustomQueryResultStatus : long
	{
		Executed,
		RequireKeywords,
		OverLowerQueryLimit,
		OverQueryLimit,
		InvalidKeywordValue,
		InvalidDateRange,
		InvalidSingleDate,
		NoRights,
		FullTextStringLength
	}
}
