/*
 * Typed list of PlanContactxOrganization rows, each pairing a contact ID with an organization ID.
 * It adds no members.
 */
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContactxOrganizationList
    /// </summary>
    public class PlanContactxOrganizationList : DataObjectList<PlanContactxOrganization>
    {
        public PlanContactxOrganizationList()
        {
        }
    }
}
