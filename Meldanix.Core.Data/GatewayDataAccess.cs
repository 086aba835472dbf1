/*
 * Stores and queries gateway cache rows in asgdocs, and reads gateway rules from asgdoctypekeys
 * and asgdoctype. A cached rendition is identified by its document, revision, file type and
 * gateway numbers together, and the single-row methods build the same four-column where clause
 * from those values. QueueStaleRendition writes a stale entry inside a transaction.
 * GetStaleDocuments fetches one gateway's rows with cache status 1 or 2, oldest first, and
 * UpdateCacheStatus and RemoveDeletedDocument write back per-row results. Each method opens its
 * own data operation.
 */
using Meldanix.Core.Gateway;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	public class GatewayDataAccess : DataAccessBase, IGatewayDataAccess
	{
		public GatewayDataAccess(string datasourcename)
			: base(datasourcename)
		{
		}

		/// <inheritdoc/>
		public Core.Gateway.GatewayServerList GetGateways()
		{
			return NewDataOperation().SelectList<Core.Gateway.GatewayServerList>();
		}

		/// <inheritdoc/>
		public void QueueStaleRendition(long gatewayid, long documentid, long revisionid, long renditionid)
		{
			Core.Gateway.GatewayDocument gatewayrec = new Core.Gateway.GatewayDocument();
			gatewayrec.GatewayId = gatewayid;
			gatewayrec.DocumentId = documentid;
			gatewayrec.RevisionId = revisionid;
			gatewayrec.RenditionId = renditionid;
			// The modification time comes from the data source's clock rather than the local
			// machine, so the DATEMODIFIED ordering used in GetStaleDocuments compares times taken
			// from one clock.
			gatewayrec.DateModified = DataSource.GetDataSourceTime(DataSourceName);
			gatewayrec.Status = GatewayCacheStatus.Stale;

			// The existence check and the following insert or update share this transaction scope,
			// which is committed at the end of the block.
			using (TransactionScope scope = ObtainTransactionScope())
			{
				DataOperation create = NewDataOperation();
				// check if this entry is currently present, if it is, then update it
				WhereClause pk = new WhereClause();
				pk.Add(asgdocs.Columns.ITEMNUM, documentid);
				pk.Add(asgdocs.Columns.DOCREVNUM, revisionid);
				pk.Add(asgdocs.Columns.FILETYPENUM, renditionid);
				pk.Add(asgdocs.Columns.APPSERVGATEWAYNUM, gatewayid);

				// A count above zero means a row already exists for this four-column key, so it is
				// updated in place instead of being inserted again.
				long count = create.SelectCount<Core.Gateway.GatewayDocument>(pk);

				if (count > 0)
				{
					create.Update(gatewayrec, pk);
				}
				else
				{
					create.Insert(gatewayrec); // this does not do a select before it inserts; the insert happens first, then the count is verified.
																		 // this is still not perfect because there is usually no guarantee that the object is not going to be inserted by a different thread after the insert, select.
					if (create.SelectCount<Core.Gateway.GatewayDocument>(pk) > 1)
					{// if this happens for sure, then we can rollback the insert, since otherwise there will be duplicate entries
						scope.Rollback();
					}
				}
				scope.Commit();
			}
		}

		/// <inheritdoc/>
		public Core.Gateway.GatewayDocumentList GetLocationsForThisDocument(long docid)
		{
			DataOperation dataOperation = NewDataOperation();
			WhereClause where = new WhereClause();
			where.Add(asgdocs.Columns.ITEMNUM, docid);

			Core.Gateway.GatewayDocumentList doc = dataOperation.SelectList<Core.Gateway.GatewayDocumentList>(where);

			return doc;
		}

		/// <inheritdoc/>
		public Core.Gateway.GatewayDocumentList GetStaleDocuments(long batchsize, long serverid)
		{
			DataOperation dataoperation = NewDataOperation();
			WhereClause wc = new WhereClause();
			wc.Add(asgdocs.Columns.APPSERVGATEWAYNUM, serverid);
			WhereClause subWc = new WhereClause();
			// These two Or-connected conditions form a sub-clause, so the filter reads gateway
			// equals serverid AND (status 1 OR status 2).
			subWc.Add(asgdocs.Columns.CACHESTATUS, 1L, Connector.Or);
			subWc.Add(asgdocs.Columns.CACHESTATUS, 2L, Connector.Or);
			wc.Add(subWc);
			OrderClause oc = new OrderClause();
			// just to keep track of which is the oldest one.
			oc.Add(asgdocs.Columns.DATEMODIFIED, OrderType.Ascending);
			return dataoperation.SelectList<Core.Gateway.GatewayDocumentList>(wc, oc, batchsize);
		}
		/// <inheritdoc/>

		public Core.Gateway.GatewayDocument GetDocument(long docid, long revisionid, long filetypeid, long targetgatewayid)
		{
			DataOperation dataOperation = NewDataOperation();

			WhereClause where = new WhereClause();
			where.Add(asgdocs.Columns.ITEMNUM, docid);
			where.Add(asgdocs.Columns.DOCREVNUM, revisionid);
			where.Add(asgdocs.Columns.FILETYPENUM, filetypeid);
			where.Add(asgdocs.Columns.APPSERVGATEWAYNUM, targetgatewayid);

			Core.Gateway.GatewayDocument gatewayDoc = dataOperation.Select<Core.Gateway.GatewayDocument>(where);

			return gatewayDoc;
		}
		/// <inheritdoc/>

		public void UpdateCacheStatus(Core.Gateway.GatewayDocument doc)
		{
			DataOperation dataOperation = NewDataOperation();
			WhereClause where = new WhereClause();
			where.Add(asgdocs.Columns.ITEMNUM, doc.DocumentId);
			where.Add(asgdocs.Columns.DOCREVNUM, doc.RevisionId);
			where.Add(asgdocs.Columns.FILETYPENUM, doc.RenditionId);
			where.Add(asgdocs.Columns.APPSERVGATEWAYNUM, doc.GatewayId);

			// The where clause comes from doc's own key values, so the row updated is the one
			// those values name at the time of the call, and the whole doc object is written to
			// it.
			dataOperation.Update(doc, where);
		}
		/// <inheritdoc/>

		public void RemoveDeletedDocument(Core.Gateway.GatewayDocument doc)
		{
			DataOperation dataOperation = NewDataOperation();
			WhereClause where = new WhereClause();
			where.Add(asgdocs.Columns.ITEMNUM, doc.DocumentId);
			where.Add(asgdocs.Columns.DOCREVNUM, doc.RevisionId);
			where.Add(asgdocs.Columns.FILETYPENUM, doc.RenditionId);
			where.Add(asgdocs.Columns.APPSERVGATEWAYNUM, doc.GatewayId);
			where.Add(asgdocs.Columns.CACHESTATUS, GatewayCacheStatus.Removed);

			dataOperation.Delete(doc, where);
		}
		/// <inheritdoc/>

		public GatewayRuleList GetRules(long doctypeid)
		{
			// Keyword rules are added first and document type rules after them, both filtered by
			// the same document type number, and each mapping row becomes one rule.
			Core.Gateway.GatewayRuleList ruleMappings = new Core.Gateway.GatewayRuleList();

			DataOperation dataOperation = NewDataOperation();

			WhereClause mapping = new WhereClause();
			mapping.Add(asgdoctypekeys.Columns.ITEMTYPENUM, doctypeid);

			foreach (Core.Gateway.GatewayKeywordMapping keywordmapping in
				dataOperation.SelectList<Core.Gateway.GatewayKeywordMappingList>(mapping))
			{
				Core.Gateway.GatewayRule rule =
					new Core.Gateway.GatewayKeywordRule(keywordmapping);
				ruleMappings.Add(rule);
			}

			DataOperation dataOperation2 = NewDataOperation();

			WhereClause mapping2 = new WhereClause();
			mapping2.Add(asgdoctype.Columns.ITEMTYPENUM, doctypeid);

			foreach (Core.Gateway.GatewayDocumentTypeMapping doctypemapping in
				dataOperation2.SelectList<Core.Gateway.GatewayDocumentTypeMappingList>(mapping2))
			{
				Core.Gateway.GatewayRule rule = new GatewayDocumentTypeRule(doctypemapping);
				ruleMappings.Add(rule);
			}
			return ruleMappings;
		}

		/// <inheritdoc/>
		public bool IsExcluded(long doctypeid, long gatewayId)
		{
			DataOperation dataOperation = NewDataOperation();
			WhereClause mapping = new WhereClause();
			mapping.Add(asgdoctype.Columns.ITEMTYPENUM, doctypeid);
			// The query already restricts EXCLUSIONTYPE to 1. The loop then returns true on the
			// first mapping whose ExclusionType is Exclued, and an empty result returns false.
			mapping.Add(asgdoctype.Columns.EXCLUSIONTYPE, 1L);
			mapping.Add(asgdoctype.Columns.APPSERVGATEWAYNUM, gatewayId);
			foreach (GatewayDocumentTypeMapping doctypemapping in
				dataOperation.SelectList<GatewayDocumentTypeMappingList>(mapping))
			{
				if (doctypemapping.ExclusionType == GatewayExclusionType.Exclued)
				{
					return true;
				}
			}
			return false;
		}

		/// <inheritdoc/>
		public bool Insert(GatewayDocument gatewayDocument)
		{
			// This is a plain insert with no existence check, unlike QueueStaleRendition; the
			// returned bool comes straight from DataOperation.Insert.
			return NewDataOperation().Insert(gatewayDocument);
		}
	}
}
