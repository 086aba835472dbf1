/*
 * Typed list of PlanContactxPerson rows, each pairing a contact ID with a person ID. It adds no
 * members.
 */
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContactxPersonList
    /// </summary>
    public class PlanContactxPersonList : DataObjectList<PlanContactxPerson>
    {
        public PlanContactxPersonList()
        {
        }
    }
}
