using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContactxPerson
    /// </summary>
    public class PlanContactxPerson : DataObjectContainer<eplanpersonxcontact>
    {
        /// <summary>
        /// One row of the link between a contact and a person; both IDs point to other records.
        /// </summary>
        public long ContactID { get { return this.dataObject.epcontactnum; } set { this.dataObject.epcontactnum = value; } }

        public long PersonID { get { return this.dataObject.eppersonnum; } set { this.dataObject.eppersonnum = value; } }

        #region Constructor(s)


        /// <summary>
        /// Initializes a new instance of the <see cref="PlanContactxPerson"/> class.
        /// </summary>
        public PlanContactxPerson()
            : base()
        {

        }

        #endregion
    }

}
