/*
 * Syncs custom queries. The query parameter is resolved through the factory to one custom query
 * from the session's list, filtered by the OriginalDocumentQueryCustomQueryCallbackDelegate
 * callback. That query becomes a disconnected custom query carrying its name and icon ID. For
 * file-backed query types, its content stream is added to the stream pool and its ID attached. The
 * icon document and its pages are emitted beforehand as instance dependencies.
 */
using Meldanix.Types;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class CustomQuerySyncTypeProcessor
        : AbstractSyncTypeProcessor<Meldanix.Core.CustomQuery, Meldanix.Common.Disconnected.Core.CustomQuery>
    {
        public CustomQuerySyncTypeProcessor()
            : base(WrappedObjectType.CustomQuery)
        {
        }
        public override bool ShouldBeCached => true;

        protected override Meldanix.Common.Disconnected.Core.CustomQuery
            InnerBuildDisconnectedObject(SyncQuery query, Meldanix.Core.CustomQuery customQuery)
        {
            Meldanix.Common.Disconnected.Core.CustomQuery loMCustomQuery =
                new Meldanix.Common.Disconnected.Core.CustomQuery
            {
                LocalID = customQuery.ID
            };
            ((Meldanix.Disconnected.Core.DisconnectedObject)loMCustomQuery).Name = customQuery.Name;
            loMCustomQuery.RemoteIconID = customQuery.IconID;
            loMCustomQuery.IsHtml = false;

            // Only the three file-backed types attempt to load a stream, and every other type
            // keeps IsHtml false. Any exception while reading, pooling or tagging the stream is
            // swallowed and leaves IsHtml false.
            switch (customQuery.Type)
            {
                case CustomQueryType.FileReference:
                case CustomQueryType.DataContents:
                case CustomQueryType.FileAttachment:
                    try
                    {
                        StreamedFile sf = new Meldanix.Types.StreamedFile(customQuery.GetStream(Session));
                        Meldanix.Services.StreamService.AddStreamedFileToPool(sf);
                        TransmissionUtility.SetStreamId(loMCustomQuery, sf.Id);
                        loMCustomQuery.IsHtml = true;
                    }
                    catch
                    {
                        loMCustomQuery.IsHtml = false;
                    }
                    break;
            }
            return loMCustomQuery;
        }

        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, Meldanix.Core.CustomQuery item)
        {
            // IconID 0 means no icon, so nothing is yielded. item is null when the base's 'as'
            // conversion failed.
            if (item != null && item.IconID != 0)
            {

                Meldanix.Core.Document iconDoc = null;
                // The icon document comes from the factory's document cache. A null result makes
                // GetIconDocumentInfo yield nothing.
                iconDoc = Factory.GetCachedDocument(item.IconID);

                foreach (var d in Utility.GetIconDocumentInfo(iconDoc, Session, Factory))
                {
                    yield return d;
                }
            }
        }

        protected override IEnumerable<Meldanix.Core.CustomQuery> InnerExecuteQuery(SyncQuery query)
        {
            // Yields one value per query. If the lookup finds nothing and the value is null,
            // LoadDependencies skips it.
            yield return Factory.GetObjectFromQueryUsingParameter(Session, query, (s, id) =>
            {
                return Meldanix.Core.CustomQuery.GetCustomQueries(s,
                    new Meldanix.Core.CustomQuery.AllowCustomQueryInUICallbackDelegate(
                        Meldanix.Core.CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate)).Find(id);
            });
        }
    }
}
