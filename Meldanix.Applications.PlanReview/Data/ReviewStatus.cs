/*
 * Two review states, where NotReviewed is 0 and is therefore the enum's default value.
 */
using System.Data.SqlClient;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Data
{
	public enum ReviewStatus
	{
		NotReviewed = 0,
		Reviewed = 1
	}
}
