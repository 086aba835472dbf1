/*
 * Wraps one eplangroupxorg record and exposes its ecgroupnum and eporgnum fields as GroupID and
 * OrganizationID. Each getter and setter reads or writes the record directly, and DataObject
 * returns that same record.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
    public class EcGroupXPlanOrg : DataObjectContainer<eplangroupxorg>
    {
        #region Properties

        public eplangroupxorg DataObject => this.dataObject; 

        public long GroupID
        {
            get => dataObject.ecgroupnum;
            set => dataObject.ecgroupnum = value;
        }

        public long OrganizationID
        {
            get => dataObject.eporgnum;
            set => dataObject.eporgnum = value;
        }

        #endregion

        #region Constructors

        public EcGroupXPlanOrg() : base()
        {
        }

        #endregion
    }
}
