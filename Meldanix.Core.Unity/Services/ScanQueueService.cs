using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Services;
using Meldanix.Types;
using static Meldanix.Configuration.Repository.ExtensionMethods;

namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// ScanQueueService
    /// </summary>
    [ServiceClass(typeof(UnityProvider), "ScanQueue")]
    class ScanQueueService : ServiceClassBase
    {
        /// <summary>
        /// Gets a list of Document Types associated with the specified Scan Queue ID.
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="ScanQueueID">Scan Queue ID.</parameter>
        /// </request>
        /// <response>
        /// <parameter name="list">An ElementList containing a <see cref="DocumentType"/> element list.</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetScanQueueDocumentTypes")]
        [ServiceParameter("ScanQueueID")]
        [ServiceParameter("list", direction: ServiceParameterDirection.Response)]
        private void GetScanQueueDocumentTypes()
        {
            ServiceUtility.RequireSession(this.Session);

            long ID = GetRequestProperty("ScanQueueID", (long)0);

            ScanQueueDocumentTypeList list;
            ScanQueue sq = ScanQueue.GetScanQueues(this.Session).Find(ID);
            if (sq != null)
            {
                list = sq.GetScanQueueDocumentTypes(this.Session);
            }
            else
            {
                list = new ScanQueueDocumentTypeList();
            }

            this.SoaResponse.AddParameter("list", CreateElementList(this.Session, list));
        }

        /// <summary>
        /// Returns a list of all Scan Queues
        /// </summary>
        ///
        /// <ceremony>
        /// <response>
        /// <parameter name="list">An ElementList containing <see cref="ScanQueue"/> elements.</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetScanQueues")]
        [ServiceParameter("list", direction: ServiceParameterDirection.Response)]
        private void GetScanQueues()
        {
            ServiceUtility.RequireSession(this.Session);

            ScanQueueList list = ScanQueue.GetScanQueues(this.Session);
            this.SoaResponse.AddParameter("list", CreateElementList(list));
        }

        /// <summary>
        /// Get Scan Queues using a list of ids and/or names
        /// Request parameters should be supplied according to:
        /// <seealso cref="Types.ServiceObject.ToSoaValueString(Type, string, string)"/>
        /// </summary>
        /// <ceremony>
        /// <request>
        /// <parameter name="ids">list of ids</parameter>
        /// <parameter name="names">list of names</parameter>
        /// </request>
        /// <response>
        /// <parameter name="items">An element list containing <see cref="ScanQueue"/> elements.</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetScanQueuesByIdsOrNames")]
        [ServiceParameter("ids", false)]
        [ServiceParameter("names", false)]
        [ServiceParameter("items", false, direction: ServiceParameterDirection.Response)]
        private void GetScanQueuesByIdsOrNames()
        {
            ServiceUtility.RequireSession(this.Session);

            var ids = GetRequestProperty("ids", string.Empty).ToLongList();
            var names = GetRequestProperty("names", string.Empty).ToStringList();

            var list = ListUtility.GetMatchingList<ScanQueue, ScanQueueList>(ids, names, ScanQueue.GetScanQueues(this.Session));

            SoaResponse.AddParameter("items", ListUtility.CreateElementList<ScanQueue>(list, CreateElement));
        }

        /// <summary>
        /// Get all the Batches that are associated with a specific Scan Queue.
        /// </summary>
        /// 
        /// <ceremony>
        /// <request>
        /// <parameter name="ID">
        /// The ID for the Scan Queue that we are requesting information for.
        /// </parameter>
        /// </request>
        /// <response>
        /// <parameter name="list">
        /// An element list containing a series of Batch elements (both BatchScan and CommittedBatchScan), sorted by ID in ascending order.
        /// </parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetBatchesByScanQueue")]
        [ServiceParameter("ID")]
        [ServiceParameter("list", direction: ServiceParameterDirection.Response)]
        private void GetBatchesByScanQueue()
        {
            ServiceUtility.RequireSession(this.Session);

            // 1.  Get the sscan queue that was requested
            ScanQueue queue = ScanQueue.GetScanQueues(this.Session).Find(GetRequestProperty("ID", (long)0));
            if (queue == null)
            {
                SoaResponse.AddParameter("list", BatchServiceModel.CreateElementList(new BatchScanList()));
                return;
            }

            // 2.  Query for all BatchScans and CommittedBatchScans associated with that scan queue
            BatchQuery query = new BatchQuery(this.Session);
            query.Type = BatchType.Scan;
            query.AddTypeModifier(queue.ID);

            BatchScanList normalbatches = new BatchScanList();
            CommittedBatchScanList committedbatches = new CommittedBatchScanList();
            using (IBatchResults normalbatchesResults = query.Execute())
            {
                while (normalbatchesResults.MoveNext())
                {
                    BatchScan scan = normalbatchesResults.CurrentBatch as BatchScan;
                    if (scan != null)
                    {
                        normalbatches.Add(scan);
                    }
                }
            }
            using (ICommittedBatchResults comittedbatchesResults = query.ExecuteCommitted())
            {
                while (comittedbatchesResults.MoveNext())
                {
                    CommittedBatchScan scan = comittedbatchesResults.CurrentBatch;
                    if (scan != null)
                    {
                        committedbatches.Add(scan);
                    }
                }
            }

            // 3.  Convert each entry in the list into an element, and add the whole list as the return parameter
            ElementList batches = BatchServiceModel.CreateElementList(normalbatches);
            ElementList comittedbatchesparameters = BatchServiceModel.CreateElementList(committedbatches);

            // Sort the Results
            SoaResponse.AddParameter("list", batches.Union(comittedbatchesparameters).OrderBy(batch => batch["ID"]).ToElementList());
        }

        private static ElementList CreateElementList(Session session, ScanQueueDocumentTypeList SQDTList)
        {
            ElementList el = new ElementList("ScanQueueDocumentType");

            foreach (ScanQueueDocumentType sqdt in SQDTList)
            {
                Element element = UnitySerializer.CreateElement(session, sqdt.DocumentType, true);
                el.Add(element);
            }

            return el;
        }
    
        private static ElementList CreateElementList(ScanQueueList SQList)
        {
            ElementList el = new ElementList("ScanQueueList");

            foreach(ScanQueue sq in SQList)
            {
                Element element = CreateElement(sq);
                el.Add(element);
            }

            return el;
        }

        private static Element CreateElement(ScanQueue sq)
        {
            Element el = new Element("ScanQueue");

            el["ID"] = sq.ID;
            el["Name"] = sq.Name;
            el["DocTypeID"] = sq.DefaultDocumentTypeID;
            el["IconID"] = sq.IconID;
            el["BitmapID"] = sq.BitmapID;

            return el;
        }
    }
}
