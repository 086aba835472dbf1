/*
 * Wraps one eplangroupxperson record and exposes its ecgroupnum and eppersonnum fields as GroupID
 * and PersonID. Each accessor reads or writes the record directly, so changes show on DataObject
 * at once.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
    public class EcGroupXPlanPerson : DataObjectContainer<eplangroupxperson>
    {
        #region Properties

        public eplangroupxperson DataObject => this.dataObject;

        public long GroupID
        {
            get => dataObject.ecgroupnum;
            set => dataObject.ecgroupnum = value;
        }

        public long PersonID
        {
            get => dataObject.eppersonnum;
            set => dataObject.eppersonnum = value;
        }

        #endregion

        #region Constructors

        public EcGroupXPlanPerson() : base()
        {
        }

        #endregion
    }
}
