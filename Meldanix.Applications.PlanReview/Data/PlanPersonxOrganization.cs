/*
 * Wraps a person-to-organization link record, exposing its person and organization numbers as
 * read-write IDs that change the wrapped data object directly, and a matching list type collects
 * them.
 */
using PlanReviewSchema = FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanPersonxOrganization : DataObjectContainer<PlanReviewSchema.eplanorgxperson>
    {
        public long PersonID
        {
            get { return this.dataObject.eppersonnum; }
            set { this.dataObject.eppersonnum = value; }
        }

        public long OrganizationID
        {
            get { return this.dataObject.eporgnum; }
            set { this.dataObject.eporgnum = value; }
        }

    }
    public class PlanPersonxOrgList : DataObjectList<PlanPersonxOrganization> { }
}
