/*
 * Maintains roirequestxdcitem rows for a request: inserting them, pointing an existing row at a
 * document, listing a request's rows and deleting them by template type. Insert and UpdateDocument
 * first call ROIRequest.VerifyNotLocked with the item's request ID, and every call runs on a new
 * data operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIRequestXDCItemDataAccess : DataAccessBaseSessionAware
    {
        #region Statics

        private static IQuery _getRequestDCItems =
            Select.From<roirequestxdcitem>().Where.Column(roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Placeholders in order: request number, then an IN list of template types.
        /// </summary>
        private static IModifierQuery _deleteDCItemsByTemplateTypes =
            Meldanix.Data.Delete<roirequestxdcitem>.Where.Column(roirequestxdcitem.Columns.ROIREQUESTNUM).Equals.Value.And.Column(
                roirequestxdcitem.Columns.TEMPLATETYPE).In.Values.EndQuery;
        #endregion

        internal ROIRequestXDCItemDataAccess(Session session) : base(session) { }

        internal void Insert(ROIRequestXDCItem dcItem)
        {
            ROIRequest.VerifyNotLocked(Session, dcItem.RequestID);
            NewDataOperation().Insert(dcItem);
        }

        internal bool UpdateDocument(ROIRequestXDCItem dcItem, long documentID)
        {
            // Runs before ItemID is assigned, so if this throws, dcItem is left unchanged.
            ROIRequest.VerifyNotLocked(Session, dcItem.RequestID);
            // The passed object keeps the new ItemID even when the update below matches no row.
            dcItem.ItemID = documentID;
            // The row is located by request number and template type rather than its own key; the
            // method returns true only when exactly one row changed, and false for zero or more
            // than one.
            var whereClause = new WhereClause();
            whereClause.Add(roirequestxdcitem.Columns.ROIREQUESTNUM, dcItem.RequestID);
            whereClause.Add(roirequestxdcitem.Columns.TEMPLATETYPE, (long)dcItem.TemplateType);
            return NewDataOperation().Update(dcItem, whereClause) == 1;
        }

        internal ROIRequestXDCItemList GetRequestDCItems(long requestID)
        {
            return _getRequestDCItems.ExecuteListAs<ROIRequestXDCItemList>(NewDataOperation(), requestID);
        }

        internal void DeleteDCItemsByType(long requestID, params ROITemplateType[] templateTypes)
        {
            // Template types are split into IN-clause groups, and each group is deleted in its own
            // statement with the same request number.
            foreach (InClauseList valuesClause in templateTypes.Slice().AsInClauseList())
            {
                _deleteDCItemsByTemplateTypes.Execute(NewDataOperation(), requestID, valuesClause);
            }
        }
    }
}
