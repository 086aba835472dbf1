/*
 * Runs child components once for each object history record. When the source is null, the records
 * come from the history provider for the session's data source with id 0. Otherwise they come from
 * the History of the source IObject. Each record is copied field by field into a "HistoryItem"
 * ReportableItem before the child components run.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateObjectHistory : TemplateBlock
    {
        internal IterateObjectHistory(TemplateBlock parent, string macro, string blockParameters)
            : base(parent, MacroType.IterateObjectHistory, blockParameters)
        {
            // The block detail is stored trimmed.
            _blockDetail = _blockDetail.Trim();
        }

        protected internal override void Execute(object sourceObject)
        {
            IEnumerable<IObjectHistory> objectHistoryList = null;

            if (sourceObject == null)
            {
                //Statistical objects
                objectHistoryList = _rptProcessor.ProviderAccess.ObjectHistoryProvider.GetHistoryFor(Session.DataSourceName, 0);
            }
            else
            {
                IObject sourceObjectConcrete = sourceObject as IObject;
                // Any source that is not null and is not an IObject is rejected.
                if (!(sourceObject is IObject))
                {
                    throw new Exception("Object History is only accessible from Workview object sources at this time.");
                }

                objectHistoryList = sourceObjectConcrete.History;
            }

            // The whole list is built before the first child component runs.
            foreach (ReportableItem wap in ToReportableItemList(objectHistoryList))
            {
                executeComponents(wap);
            }
        }

        private ReportableItemList ToReportableItemList(IEnumerable<IObjectHistory> list)
        {
            // Builds a list named "HistoryItems" with one entry per record, in the order the
            // enumerable returns them.
            ReportableItemList reportableItemList = new ReportableItemList("HistoryItems");
            foreach (IObjectHistory item in list)
            {
                ReportableItem workItem = new ReportableItem("HistoryItem");

                workItem["ID"] = item.ID;
                // TransactionID is given the same value as ID.
                workItem["TransactionID"] = item.ID;
                workItem["ObjectID"] = item.ObjectID;
                workItem["ClassID"] = item.ClassID;
                workItem["AttributeName"] = item.AttributeName;
                workItem["AttributeDisplayName"] = item.AttributeDisplayName;
                workItem["TransactionDate"] = item.TransactionDate;
                workItem["StartValue"] = item.StartValue;
                workItem["EndValue"] = item.EndValue;
                workItem["UserName"] = item.UserName;
                workItem["AttributeID"] = item.AttributeID;

                reportableItemList.Add(workItem);
            }
            return reportableItemList;
        }
    }
}
