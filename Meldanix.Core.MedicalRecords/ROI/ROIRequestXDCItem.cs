/*
 * Links an ROI request to document items, each tagged with a template type, and manages three
 * composed types: billing statement, cover sheet and inventory. Each setter validates its
 * arguments, deletes the request's existing links of that one type and then inserts the new link,
 * so repeated calls replace a link rather than add one. RemoveComposedDocuments clears all three
 * types at once. The remaining methods read a request's links or point an existing link at another
 * document. Data-access objects are created per call from the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class that represents a single ROIRequestXDCItemDO object in the 
    /// database. This class contains properties and methods for manipulating the individual record.
    /// </summary>
    public class ROIRequestXDCItem :
        CoreDataObjectContainerSessionBased<roirequestxdcitem>
    {
        #region Data Properties

        /// <summary>RequestID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long RequestID
        {
            // Properties read and write the wrapped row directly, and the template type is stored
            // as a long.
            get { return dataObject.roirequestnum; }
            set { dataObject.roirequestnum = value; }
        }

        /// <summary>ItemID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long ItemID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public ROITemplateType TemplateType
        {
            get { return (ROITemplateType)dataObject.templatetype; }
            set { dataObject.templatetype = (long)value; }
        }

        #endregion

        #region Constructors

        public ROIRequestXDCItem()
            : base()
        {
        }

        /// <summary>
        /// The session is kept for instance methods such as UpdateDocument, which builds its data
        /// access from it.
        /// </summary>
        public ROIRequestXDCItem(Session session)
            : base()
        {
            SessionObject = session;
        }

        #endregion

        internal static ROIRequestXDCItem SetBillingStatement(Session session, long requestID, long documentID)
        {
            // A null session, or a request or document ID of zero, is rejected before any row is
            // deleted.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotZero(requestID, "requestID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");

            var roiItem = new ROIRequestXDCItem(session)
            {
                RequestID = requestID,
                ItemID = documentID,
                TemplateType = ROITemplateType.BillingStatement
            };
            // Only links of this one type are deleted, so the cover sheet and inventory links stay
            // in place.
            ROITemplateType[] statementTypes =
            {
               ROITemplateType.BillingStatement
            };
            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(session);
            // The delete must come before the insert; in the reverse order the new row would match
            // the type filter and be removed too. For example, if request 42 links statement 7, a
            // call with document 9 leaves only the link to 9.
            daObj.DeleteDCItemsByType(requestID, statementTypes);
            daObj.Insert(roiItem);
            return roiItem;
        }

        internal static ROIRequestXDCItem SetCoverSheet(Session session, long requestID, long documentID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotZero(requestID, "requestID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");

            var roiItem = new ROIRequestXDCItem(session)
            {
                RequestID = requestID,
                ItemID = documentID,
                TemplateType = ROITemplateType.CoverSheet
            };
            ROITemplateType[] coverSheetTypes =
            {
                ROITemplateType.CoverSheet
            };
            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(session);
            daObj.DeleteDCItemsByType(requestID, coverSheetTypes);
            daObj.Insert(roiItem);
            return roiItem;

        }

        internal static ROIRequestXDCItem SetInventory(Session session, long requestID, long documentID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotZero(requestID, "requestID");
            Guard.VerifyArgumentNotZero(documentID, "documentID");

            // Follows the same replace pattern as the billing statement and cover sheet setters,
            // here for the inventory type.
            var roiItem = new ROIRequestXDCItem(session)
            {
                RequestID = requestID,
                ItemID = documentID,
                TemplateType = ROITemplateType.Inventory
            };
            ROITemplateType[] inventoryTypes =
            {
                ROITemplateType.Inventory
            };
            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(session);
            daObj.DeleteDCItemsByType(requestID, inventoryTypes);
            daObj.Insert(roiItem);
            return roiItem;
        }


        /// <summary>
        /// Points this existing link at another document. A zero ID throws before any call, and the
        /// boolean result comes straight from the data layer.
        /// </summary>
        public bool UpdateDocument(long documentID)
        {
            Guard.VerifyArgumentNotZero(documentID, "documentID");

            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(this.Session);
            return daObj.UpdateDocument(this, documentID);
        }

        internal static ROIRequestXDCItemList GetRequestDCItems(Session session, long requestID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(session);
            return daObj.GetRequestDCItems(requestID);
        }

        /// <summary>
        /// Removes the request's composed document links (billing statement, cover sheet and
        /// inventory), so completing the request again composes them anew.
        /// </summary>
        internal static void RemoveComposedDocuments(Session session, long requestID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotZero(requestID, "requestID");
            ROIRequestXDCItemDataAccess daObj = new ROIRequestXDCItemDataAccess(session);
            // Uses the same type-filtered delete as the setters, with all three composed types at
            // once; other template types are not named in the filter.
            daObj.DeleteDCItemsByType(requestID, ROITemplateType.BillingStatement, ROITemplateType.CoverSheet, ROITemplateType.Inventory);
        }

    }

}
