/*
 * Wraps one row linking a document item number to a signing package ID, and adds read-only lookups
 * built on that row: the document's localized name and, through the package history row found by
 * the package ID, its upload date and certificate item number. UploadDate and CertificateItemNum
 * share one cached history object, so whichever is read first fetches it.
 */
using System;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
namespace Meldanix.Core.CIC
{
    public class CICItemXPackage : CoreDataObjectContainerSessionBased<cicitemxpackage>
    {
        public long itemnum { get { return dataObject.itemnum; } set { dataObject.itemnum = value; } }
        public string cicpackageid { get { return dataObject.cicpackageid; } set { dataObject.cicpackageid = value; } }
        public String DocumentName
        {
            get
            {
                // If no document exists for itemnum, a placeholder text with the raw number is
                // returned instead of null, e.g. "Missing document ID 42".
                Document doc = Document.FromID(Session, itemnum);
                if (doc != null)
                {
                    return doc.NameLocalized;
                }
                return String.Format("Missing document ID {0}", dataObject.itemnum);
            }
        }

        /// <summary>
        /// Filled on first need; a null lookup result is not kept, so each later read queries
        /// again.
        /// </summary>
        private CICPackageHist envelope = null;
        public DateTime UploadDate
        {
            get 
            {
                if (envelope == null)
                {
                    Meldanix.Core.Data.ICICDataAccess dataAccess = Meldanix.Core.Data.CICDataAccessRegistry.Instance.GetService().Create(Session);
                    envelope = dataAccess.GetPackageHist(this.dataObject.cicpackageid);
                }
                if (envelope != null)
                {
                    return envelope.uploaddate;
                }
                // No history row gives default(DateTime), that is DateTime.MinValue, rather than
                // an error.
                return new DateTime();
            }
        }

        public long CertificateItemNum
        {
            get 
            {
                if (envelope == null)
                {
                    Meldanix.Core.Data.ICICDataAccess dataAccess = Meldanix.Core.Data.CICDataAccessRegistry.Instance.GetService().Create(Session);
                    envelope = dataAccess.GetPackageHist(this.dataObject.cicpackageid);
                }
                if (envelope != null)
                {
                    return envelope.itemnum;
                }
                // -1 marks that no package history row was found for cicpackageid.
                return -1;
            }
        }
        public long cicdocstatus { get { return dataObject.cicdocstatus; } set { dataObject.cicdocstatus = value; } }
        public long versionid { get { return dataObject.versionid; } set { dataObject.versionid = value; } }
    }
}
