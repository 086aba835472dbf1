/*
 * Adds document tracking filters to a FolderQuery. AddComplianceStatus, AddDocTrackUser and the
 * ActiveStatus setter all share one DocumentTrackingDetailQueryElement. That element is created
 * and added to the base query the first time any of them is used. Later calls add criteria to that
 * same element rather than registering new elements.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;

    public class DocTrackFolderQuery : FolderQuery
    {
        private DocumentTrackingDetailQueryElement _dtdQueryElement;

        public DocTrackFolderQuery(Session session) : base(session)
        {
        }

        /// <summary>
        /// Always returns true. Each call adds another status to the shared element.
        /// </summary>
        public bool AddComplianceStatus(DocTrackStatus complianceStatus)
        {
            if (this._dtdQueryElement == null)
            {
                this._dtdQueryElement = new DocumentTrackingDetailQueryElement();
                base.AddQueryElement(this._dtdQueryElement);
            }
            this._dtdQueryElement.AddComplianceStatus(complianceStatus);
            return true;
        }

        public bool AddDocTrackUser(UserInfo user)
        {
            if (this._dtdQueryElement == null)
            {
                this._dtdQueryElement = new DocumentTrackingDetailQueryElement();
                base.AddQueryElement(this._dtdQueryElement);
            }
            this._dtdQueryElement.AddUser(user);
            return true;
        }

        /// <summary>
        /// ActiveStatus is write-only. Assigning it creates the shared element first if no filter
        /// has been added yet.
        /// </summary>
        public DocTrackActiveStatus ActiveStatus
        {
            set
            {
                if (this._dtdQueryElement == null)
                {
                    this._dtdQueryElement = new DocumentTrackingDetailQueryElement();
                    base.AddQueryElement(this._dtdQueryElement);
                }
                this._dtdQueryElement.ActiveStatus = value;
            }
        }
    }
}
