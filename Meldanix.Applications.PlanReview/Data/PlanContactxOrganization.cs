using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;


namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContactxOrganization
    /// </summary>
    public class PlanContactxOrganization : DataObjectContainer<eplanorgxcontact>
    {
        /// <summary>
        /// One row of the link between a contact and an organization; both IDs point to other
        /// records.
        /// </summary>
        public long ContactID { get { return this.dataObject.epcontactnum; } set { this.dataObject.epcontactnum = value; } }

        public long OrganizationID { get { return this.dataObject.eporgnum; } set { this.dataObject.eporgnum = value; } }

        #region Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="PlanContactxOrganization"/> class.
        /// </summary>
        public PlanContactxOrganization()
            : base()
        {

        }

        #endregion
    }
}
