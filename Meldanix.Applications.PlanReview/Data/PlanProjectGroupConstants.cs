/*
 * Holds three string key constants, which are compiled into every caller that uses them.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
	public struct PlanProjectGroupConstants
	{
		public const string EP_PROJECT_NUM = "ID";
		public const string EP_PROJECT_NAME = "Name";
		public const string EP_PROJECT_ECUSERID = "EcUserID";
}
}
