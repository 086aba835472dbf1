/*
 * Manages the full-text catalogs (indexes) of one data source. It reads index definitions and
 * caches them per data source, and resolves which index a document type writes to or searches. It
 * creates, updates and deletes catalogs across the search engine, the database and the disk, and
 * arbitrates index locks between workstations. Long-running work runs on a new thread while the
 * caller gets a GUID token at once; the thread writes progress between 0 and 1 into the session's
 * progress CacheMap under that token. UpdateIndexes and DeleteIndexes end by calling
 * InvalidateIndexCache so that the next read reloads both cached lists.
 */
using dtSearch.Engine;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.FullText;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Data;
using static Meldanix.EnumerableUtils;
using Meldanix.FullText.Indexing;
using Meldanix.FullText.Models;
using Meldanix.Impersonation;
using Meldanix.Logging;
using FenteLor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Index = Meldanix.FullText.Models.Index;


namespace Meldanix.FullText
{
    using Server = Meldanix.FullText.Models.Server;
    using Guard = Meldanix.Common.Guard;
    using DataSource = Meldanix.Core.DataSource;

    /// <summary>
    /// Concrete implementation of <see cref="IFullTextRepository"/>.
    /// </summary>
    /// <seealso cref="IFullTextRepository" />
    public class FullTextRepository : IFullTextRepository
    {
        /// <summary>
        /// Server-side search engine; in this class it is used only by CreateIndex, to build the
        /// physical index before the database row is written.
        /// </summary>
        private IFullTextEngine _engine;
        /// <summary>
        /// Supplies the data source name that scopes every cache lookup and invalidation here, and
        /// a data-access object through Get(), which is called again for each operation.
        /// </summary>
        private IFullTextDataAccessProvider _dataAccessFactory;
        /// <summary>
        /// Created once per repository; its Impersonate() scope wraps the engine and file-system
        /// work in CreateIndex, DeleteIndexes, GetStatuses and GetIndexStats.
        /// </summary>
        private WindowsIdentityImpersonationHelper _impersonator;

        /// <summary>
        /// Lookup from document type ID to that type's indexes, built from GetIndexes by grouping
        /// and cached under its own key. It has to be invalidated together with the IndexList key
        /// or it goes stale.
        /// </summary>
        private Dictionary<long, IndexList> IndexesByDocTypeID
        {
            get
            {
                return CoreUtility.GetDatasourceCollection(_dataAccessFactory.DataSourceName, dsn =>
                {
                    return GetIndexes()
                        .GroupBy(idx => idx.DocumentTypeID)
                        .ToDictionary(grp => grp.Key, grp => new IndexList(grp.ToList()));
                }, CacheKey.IndexesByDocTypeID);
            }
        }

        /// <summary>
        /// Creates a new <see cref="FullTextRepository"/> instance using the specified parameters.
        /// </summary>
        /// <param name="engine"><see cref="IFullTextEngine"/> object used for full-text operations.</param>
        /// <param name="fullTextDataAccessFactory"><see cref="IFullTextDataAccessProvider"/> object to use for data access.</param>
        /// <exception cref="System.ArgumentNullException">engine or fullTextDataAccessFactory is null.</exception>
        public FullTextRepository(IFullTextEngine engine, IFullTextDataAccessProvider fullTextDataAccessFactory)
        {
            // Both dependencies are required because nearly every member dereferences them without
            // further checks.
            Guard.VerifyArgumentNotNull(engine, nameof(engine));
            Guard.VerifyArgumentNotNull(fullTextDataAccessFactory, nameof(fullTextDataAccessFactory));

            _engine = engine;
            _dataAccessFactory = fullTextDataAccessFactory;
            _impersonator = WindowsIdentityImpersonationHelper.Create();
        }

        /// <inheritdoc/>
        public string MigrateDocuments(ISession session, DocumentMigrationJob job)
        {
            Session s = session as Session;

            //Token can be used at a later point in time to retrieve the progress from the cache
            CacheMap progressMap = null;
            // TryAddItem creates the progress map when the session cache has none, so this method
            // works on a fresh cache, whereas RequeueFailedDocuments and DeleteIndexes only look
            // the map up.
            s.Cache.TryAddItem<CacheMap>(CacheKey.ProcessMap, () => new CacheMap(), out progressMap);
            // The token entry is set to 0 before the thread starts, so a poll made right after
            // this method returns already finds a value.
            string workToken = Guid.NewGuid().ToString();
            progressMap[workToken] = 0.0;

            //grab some objects before kicking of the thread
            string datasource = s.DataSourceName;
            DocumentTypeList docTypes = DocumentType.GetDocumentTypes(s);
            long userId = session.User.ID;

            Thread move = new Thread(() =>
            {
                try
                {
                    // The extra 1 keeps in-loop progress below 1 until the final assignment. With
                    // 3 types, numTypes is 4 and progress goes 0.25, 0.5, 0.75, then 1.00 after
                    // the loop.
                    long numTypes = job.TypeIDs.Count + 1;
                    long processed = 0;

                    foreach (long typeID in job.TypeIDs)
                    {
                        // confirm the user has access to the document types
                        if (docTypes.Find(typeID) != null)
                        {
                            // find the document indexing index
                            Index idx = GetIndexingIndex(datasource, typeID);
                            // A type the user can see but which has no default indexing index is
                            // skipped silently, yet it still counts toward progress.
                            if (idx != null)
                            {
                                // call admin proc to move documents out of the index
                                if (job.Remove || job.FailedOnly)
                                {
                                    // Remove and FailedOnly both take the status-update path; only
                                    // a job with neither flag adds documents to the index.
                                    _dataAccessFactory.Get().UpdateStatusThroughMigrationJob(job, idx);
                                }
                                else
                                {
                                    _dataAccessFactory.Get().AddDocumentsToIndex(job, idx);
                                }
                            }
                        }
                        else
                        {
                            // Denied types are logged and audited rather than thrown, so the
                            // remaining types in the job are still processed.
                            Log.WriteError("User {0} does not have access to DocumentType ID '{1}'.", userId, typeID);
                            Log.AuditFailure(string.Format("User {0} attempted to full-text process document type {1} without permission to the document type", userId, typeID));
                        }
                        
                        // update progress
                        Interlocked.Increment(ref processed);
                        // Progress is the fraction of types handled so far, whether each was
                        // processed, skipped or denied.
                        progressMap[workToken] = (double)processed / (double)numTypes;
                    }

                    // show status for all types queued
                    progressMap[workToken] = 1.00;
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    // On failure the token is removed instead of being set to 1, so it no longer
                    // resolves to a progress value.
                    progressMap?.TryRemove(workToken, out _);
                }
            });
            move.Start();

            return workToken;
        } //MigrateDocuments

        /// <inheritdoc/>
        public string RequeueFailedDocuments(ISession session)
        {
            try
            {
                // Any ISession that is not a concrete Session gets null and no work is started.
                if (!(session is Session s))
                {
                    return null;
                }

                // When no progress map exists, progressMap is null and the next line throws; the
                // outer catch then logs the error and returns null.
                s.Cache.TryGetCacheMap(CacheKey.ProcessMap, out var progressMap);
                string workToken = Guid.NewGuid().ToString();
                progressMap[workToken] = 0.0;

                Thread move = new Thread(() =>
                {
                    try
                    {
                        // The total is read once, before any batch runs, and is used only as the
                        // progress denominator.
                        long totalCount = _dataAccessFactory.Get().GetFailedDocumentCount();
                        Log.WriteDebug("Discovered {0} failed documents to update", totalCount);
                        long updateResult = 0;
                        long totalUpdated = 0;
                        // Each call requeues one batch and returns how many rows it changed; the
                        // loop keeps going until a call reports 0.
                        while ((updateResult = _dataAccessFactory.Get().RequeueFailedDocuments()) > 0)
                        {
                            totalUpdated += updateResult;
                            double progress = (double)totalUpdated / (double)totalCount;
                            // Progress is capped at 0.99 so that only the final assignment reports
                            // completion. With 200 failed documents in batches of 100, progress
                            // goes 0.5, then 0.99 (1.0 capped), then the loop ends. A total of 0
                            // makes the division infinite, which the cap also turns into 0.99.
                            progressMap[workToken] = Math.Min(progress, 0.99);
                        }
                        Log.WriteDebug("Finished updating {0} failed documents", totalUpdated);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(ex);
                        progressMap?.Remove(workToken);
                        // Returning here skips the final 1.00 assignment, so a failed run never
                        // reports completion.
                        return;
                    }

                    //go ahead and update 100% here
                    progressMap[workToken] = 1.00;
                });
                move.Start();

                return workToken;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return null;
            }
        }

        /// <inheritdoc/>
        public IndexList GetConfigurableIndexes(ISession session)
        {
            // Returns one or more entries for every document type the session can see: that type's
            // existing indexes, or a new unsaved Index when the type has none.
            IndexList indexes = new IndexList();

            foreach (DocumentType docType in DocumentType.GetDocumentTypes(session as Session))
            {
                if (IndexesByDocTypeID.TryGetValue(docType.ID, out var docIndexes))
                {
                    // Existing indexes get the type's localized name as their display name before
                    // they are added.
                    docIndexes.Action(idx => idx.DisplayName = docType.NameLocalized);
                    indexes.AddRange(docIndexes);
                    continue;
                }

                // This Index carries only its display name, provider and type; it has no location
                // and has not been saved.
                Index index = new Index(session.DataSourceName)
                {
                    DisplayName = docType.NameLocalized,
                    Provider = ProviderType.FullText,
                    DocumentTypeID = docType.ID,
                };
                indexes.Add(index);
            }

            return indexes;
        }

        /// <inheritdoc/>
        public IndexList GetIndexes()
        {
            // Loaded from the data-access layer through the data source cache under
            // CacheKey.IndexList; InvalidateIndexCache removes this key.
            return CoreUtility.GetDatasourceCollection(_dataAccessFactory.DataSourceName, dsn =>
            {
                return _dataAccessFactory.Get().GetAllIndexes();
            }, CacheKey.IndexList);
        }

        /// <inheritdoc />
        public IndexList GetActiveIndexes()
        {
            // Builds a new filtered list on every call; the result itself is not cached.
            return new IndexList(GetIndexes().Where(i => i.IsActive));
        }

        /// <inheritdoc/>
        public Index GetIndex(ISession session, long indexID)
        {
            Index index = GetIndexes().Find(indexID);
            if (index == null)
            {
                return null;
            }

            // user has perm to doctype?
            DocumentType docType = DocumentType.FromID(session.DataSourceName, index.DocumentTypeID);
            if (docType == null)
            {
                return null; // user does not have perm to doctype.
            }
            return index;
        }

        /// <inheritdoc/>
        public Index GetIndexingIndex_SkipCache(ISession session, long docTypeID)
        {
            // Reads straight from the data-access layer and bypasses both cached lists, so it sees
            // indexes created since the last cache load.
            Index index = _dataAccessFactory.Get().GetIndexingIndex(docTypeID);
            if (index == null)
            {
                return null;
            }

            // user has perm to doctype?
            DocumentType docType = DocumentType.FromID(session.DataSourceName, index.DocumentTypeID);
            if (docType == null)
            {
                return null; // user does not have perm to doctype.
            }
            return index;
        }

        /// <inheritdoc/>
        public IndexList GetIndexesByTypeID(ISession session, long typeID)
        {
            // The session is not consulted here; the list is filtered only by document type, from
            // the cached index list.
            IndexList indexes = new IndexList(GetIndexes().FindAll(i => { return i.DocumentTypeID == typeID; }));
            return indexes;
        }

        /// <inheritdoc/>
        public Index GetIndexingIndex(ISession session, long docTypeID)
        {
            // Session overload: access to the type is checked against the session's user before
            // the cached lookup is used.
            if (DocumentType.FromID(session as Session, docTypeID) != null)
            {
                if (IndexesByDocTypeID.TryGetValue(docTypeID, out var idxs))
                {
                    // The indexing index is the first of the type's indexes whose flags include
                    // every Default bit; other indexes of the type are ignored here.
                    return idxs.Find(idx => (idx.Flags & CatalogFlags.Default) == CatalogFlags.Default);
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public Index GetIndexingIndex(string datasource, long docTypeID)
        {
            // Data-source overload for callers without a session, such as the MigrateDocuments
            // worker thread, which captures only the data source name.
            if (DocumentType.FromID(datasource, docTypeID) != null)
            {
                if (IndexesByDocTypeID.TryGetValue(docTypeID, out var idxs))
                {
                    return idxs.Find(idx => (idx.Flags & CatalogFlags.Default) == CatalogFlags.Default);
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public IndexList GetSearchableIndexes(ISession session, long docTypeID)
        {
            // Searchable indexes are the type's indexes without the IsReadOnly flag.
            if (DocumentType.FromID(session as Session, docTypeID) != null)
            {
                if (IndexesByDocTypeID.TryGetValue(docTypeID, out var idxs))
                {
                    return new IndexList(idxs.Where(idx => (idx.Flags & CatalogFlags.IsReadOnly) != CatalogFlags.IsReadOnly));
                }

                // Reached when the type is accessible but has no indexes grouped for it; idxs then
                // holds null from the failed TryGetValue, so the caller gets null as in the
                // no-access case.
                return idxs;
            }

            return null;
        }

        /// <inheritdoc/>
        public IndexList GetIndexesForSearchingByTypeID(long docTypeID)
        {
            // No permission check is made here; a type with no indexes yields null from the failed
            // TryGetValue.
            if (IndexesByDocTypeID.TryGetValue(docTypeID, out var idxs))
            {
                return new IndexList(idxs.Where(idx => (idx.Flags & CatalogFlags.IsReadOnly) != CatalogFlags.IsReadOnly));
            }

            return idxs;
        }

        /// <inheritdoc/>
        public List<long> GetIndexIDsWithWork(bool isBackfile)
        {
            // isBackfile is passed straight to the data-access call, which selects the index IDs.
            return _dataAccessFactory.Get().GetIndexIDsWithWork(isBackfile);
        }

        /// <inheritdoc/>
        public bool AcquireIndexLock(ISession session, Index index)
        {
            LockManager lm = new LockManager(session as Session);
            LockableItem lckItem = new LockableItem(session as Session, new LockableIndex(index, session.DataSourceName));
            LockableItem resultItem = null;
            // When the lock is already held, resultItem describes the current holder; the code
            // below uses its WorkstationID and KeyID.
            if (lm.TryLock(lckItem, true, out resultItem))
            {
                return true; // got the lock
            }

            if (resultItem != null)
            {
                Workstation w = Workstation.GetWorkstation(session.DataSourceName, resultItem.WorkstationID);
                // The holder's workstation last pulse is read from the database and compared with
                // the data source's UTC clock, not the local clock.
                DateTime pulse = _dataAccessFactory.Get().CheckForPulse(w.ID);
                // A lock is stale when the owner's pulse is more than five minutes old. A pulse at
                // 10:00 checked at 10:06 is stale; one checked at 10:04 is not.
                if (DataSource.GetUTCDataSourceTime(session.DataSourceName) - pulse > new TimeSpan(0, 5, 0))
                {
                    //clean up after ourselves
                    if (lm.RemoveDeadlock(lckItem))
                    {
                        Log.WriteInfo("Lock {0}, owned by Workstation ID {1} was last active on {2}.  It is now {3}.  The lock has been released due to inactivity.",
                                resultItem.KeyID, w.Name, pulse, DateTime.Now);
                        // After a stale lock is removed, the method calls itself so that the fresh
                        // attempt goes through the same checks.
                        return AcquireIndexLock(session, index); //try once more
                    }
                    else
                    {
                        Log.WriteError("Unable to unlock deadlock {0}. It is owned by Workstation ID {1}. If this problem continues, a manual release of the lock may be required.",
                                    resultItem.KeyID, w.Name);
                    }
                }
            }
            else
            {
                // A failed lock with no holder information is logged only at debug level, and the
                // method returns false.
                Log.WriteDebug(string.Format("Unable to lock index {0}", index.ID));
            }
            return false;
        }

        /// <inheritdoc/>
        public void ReleaseIndexLock(ISession session, Index index)
        {
            // Builds the same lock key as AcquireIndexLock (session plus LockableIndex), so the
            // item unlocked here matches the one locked there.
            LockManager lm = new LockManager(session as Session);
            LockableItem lckItem = new LockableItem(session as Session, new LockableIndex(index, session.DataSourceName));

            LockableItem resultItem = null;
            if (lm.IsLocked(lckItem, out resultItem))
            {
                //only release locks that we own
                if (resultItem.LockStatus == LockStatus.WorkstationOnly || resultItem.LockStatus == LockStatus.TimeLimited)
                {
                    // Any other lock status leaves the lock in place.
                    lm.Unlock(lckItem);
                }
            }
        }

        /// <inheritdoc/>
        public long CreateIndex(string datasource, Index index)
        {
            // The whole creation runs under impersonation because the engine builds files at the
            // index location.
            using (_impersonator.Impersonate())
            {
                // An index whose ID already exists in the cached list is returned unchanged, which
                // makes repeated calls with the same saved index harmless.
                if (index.ID > 0 && GetIndexes().Find(index.ID) != null)
                {
                    return index.ID;
                }

                // Only one index per document type is allowed; a second one for the same type
                // throws.
                if (GetIndexes().Find(i => i.DocumentTypeID == index.DocumentTypeID) != null)
                {
                    throw new ApplicationException("Duplicate Index");
                }

                // The catalog name is the document type ID as text, and the handler type and
                // provider are always forced to fixed values.
                index.CatalogName = index.DocumentTypeID.ToString();
                index.HandlerType = HandlerType.WordAll;
                index.Provider = ProviderType.FullText;
                // The internal name joins the provider's numeric value and the document type ID
                // with a hyphen; updateIndex rebuilds it the same way.
                index.InternalName = string.Format("{0}-{1}", (int)index.Provider, index.DocumentTypeID);
                if (index.ID == 0)
                {
                    // A new key is generated only when no ID was supplied, so a caller may
                    // pre-assign an ID that is not yet stored.
                    index.ID = KeyGenerator.GenerateLegacyKey(datasource, LegacyKeys.Catalog);
                }

                // Location must not be null here, since Trim is called on it directly.
                index.Location = index.Location.Trim();

                // The folder layout is location\internal name\ID. For document type 12 and ID 500,
                // a location of D:\Idx becomes D:\Idx\ followed by the internal name, a backslash
                // and 500. A location that already ends with that path is left alone.
                string path = index.InternalName + "\\" + index.ID;
                //add path to location
                if (!index.Location.EndsWith(path))
                {
                    // Appending a separator only when one is missing avoids a doubled backslash
                    // when the caller's location already ends with one.
                    if (!index.Location.EndsWith("\\"))
                    {
                        index.Location += "\\";
                    }

                    index.Location += path;
                }

                //Server Side Engine
                _engine.CreateIndex(index);

                //Database
                if (!_dataAccessFactory.Get().CreateIndex(index))
                {
                    // This is thrown after the engine has already created its index, and the
                    // cached index list is not refreshed here.
                    throw new ApplicationException("Failed to create index");
                }
                // Logged with the index ID attached, so the entry can be tied to this catalog.
                Log.WriteExtra(LogLevel.Information, string.Format("Created catalog {0} for document type {1} at '{2}'", index.ID, index.DocumentTypeID, index.Location), index.ID);

                // The cache is not invalidated here; UpdateIndexes does that once after its whole
                // batch.
                return index.ID;
            }
        }

        /// <summary>
        /// Updates an existing catalog's database row only; the engine and the files on disk are
        /// not touched.
        /// </summary>
        private void updateIndex(Index index)
        {
            // An ID that is not in the cached list is ignored without error.
            Index originalIndex = GetIndexes().Find(index.ID);
            if (originalIndex == null)
            {
                return;
            }

            //Database
            index.Provider = ProviderType.FullText;
            // The internal name is rebuilt from the stored document type rather than the incoming
            // one, so the folder path stays tied to the type the catalog was created for.
            index.InternalName = string.Format("{0}-{1}", (int)index.Provider, originalIndex.DocumentTypeID);

            index.Location = index.Location.Trim();
            string path = index.InternalName + "\\" + index.ID;

            //add path to location
            if (!index.Location.EndsWith(path))
            {
                if (!index.Location.EndsWith("\\"))
                {
                    index.Location += "\\";
                }

                index.Location += path;
            }

            // Location is re-normalized above with the same append rule as CreateIndex before the
            // row is saved.
            _dataAccessFactory.Get().UpdateIndex(index);

            Log.WriteExtra(LogLevel.Information, string.Format("Updated catalog {0}", index.ID), index.ID);
        }

        /// <inheritdoc />
        public string UpdateIndexes(ISession iSession, IndexList indexes)
        {
            // The incoming list is edited in place: entries that fail the permission checks are
            // removed from the caller's IndexList.
            Session session = iSession as Session;

            //clean up the list so that it only contains indexes which are safe to update
            foreach (Index item in new IndexList(indexes))
            {
                // check if user has permission to specific doctype id
                if (DocumentType.FromID(session, item.DocumentTypeID) == null)
                {
                    Log.WriteError(string.Format("User {0} attempted to update catalog for document type {1} without permission to document type.", session.User.ID, item.DocumentTypeID));
                    Log.AuditFailure(string.Format("User {0} attempted to update catalog for document type {1} without permission to document type.", session.User.ID, item.DocumentTypeID));
                    // Removing from indexes is safe here because the loop enumerates a copy made
                    // by new IndexList(indexes).
                    indexes.Remove(item);
                    continue; // no permission so skip
                }

                // does the user have permission to existing doc type?
                Index index = GetIndex(session, item.ID);
                // Second check: the index already stored under this ID must also belong to a type
                // the user can see.
                if (index != null && DocumentType.FromID(session, index.DocumentTypeID) == null)
                {
                    Log.WriteError(string.Format("User {0} attempted to update catalog for document type {1} without permission to document type.", session.User.ID, item.DocumentTypeID));
                    Log.AuditFailure(string.Format("User {0} attempted to update catalog for document type {1} without permission to document type.", session.User.ID, item.DocumentTypeID));
                    indexes.Remove(item);
                    continue; // no permission to original doc type so skip
                }
            }

            // breakup the provided indexes into the appropriate categories (create/update)
            List<Index> toCreate = new List<Index>();
            List<Index> toUpdate = new List<Index>();
            foreach (Index index in new IndexList(indexes))
            {
                // GetIndex returns null both for unknown IDs and for inaccessible ones; every
                // entry that reaches this point takes the create path in that case.
                if (GetIndex(session, index.ID) != null)
                {
                    toUpdate.Add(index);
                }
                else
                {
                    toCreate.Add(index);

                    // The creation audit entry is saved now, while sorting, before the worker
                    // thread has created anything.
                    LogAdminItem.FullTextCatalogCreatedLogEntry entry = AuditEntry.NewEntry<LogAdminItem.FullTextCatalogCreatedLogEntry>(session);
                    entry.DocTypeID = index.DocumentTypeID;
                    entry.Save();
                }
            }

            //Token can be used at a later point in time to retrieve the progress from the cache
            string datasource = session.DataSourceName;
            CacheMap progressMap = null;
            // Same create-if-absent progress map as MigrateDocuments.
            session.Cache.TryAddItem(CacheKey.ProcessMap, () => new CacheMap(), out progressMap);
            string workToken = Guid.NewGuid().ToString();
            progressMap[workToken] = 0.0;

            Thread move = new Thread(() =>
            {
                try
                {
                    long count = 0;
                    // The extra 1 keeps progress below 1 until the cache is invalidated. For 2
                    // creates and 1 update, total is 4 and progress goes 0.25, 0.5, 0.75, then
                    // 1.00.
                    long total = toCreate.Count + toUpdate.Count + 1;

                    foreach (Index index in toCreate)
                    {
                        // CreateIndex throws for a duplicate document type; the exception ends the
                        // thread before the remaining indexes and the cache invalidation.
                        CreateIndex(datasource, index);
                        progressMap[workToken] = (double)(++count) / (double)total;
                    }

                    foreach (Index index in toUpdate)
                    {
                        updateIndex(index);
                        progressMap[workToken] = (double)(++count) / (double)total;
                    }

                    // Both cached lists are dropped so the next read includes the new and changed
                    // catalogs.
                    InvalidateIndexCache();

                    progressMap[workToken] = 1.00;
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    // The token is removed on failure, so it never reports completion.
                    progressMap?.TryRemove(workToken, out _);
                }
            });
            move.Start();

            return workToken;
        }

        /// <inheritdoc />
        public string DeleteIndexes(ISession session, IEnumerable<long> indexIDs)
        {
            // A concrete Session is required here for the cache, the permission checks and the
            // audit entries.
            if (!(session is Session sess))
            {
                throw new ArgumentException("Could not map ISession to a Session");
            }

            //load the indexes to be deleted into a list for processing
            List<Index> indexes = new List<Index>();
            foreach (long id in indexIDs)
            {
                // Unknown or inaccessible IDs are logged, audited and skipped; the rest are still
                // deleted.
                Index index = GetIndex(session, id);
                if (index is null)
                {
                    Log.WriteError(string.Format("User {0} attempted to delete catalog {1} but catalog is missing or invalid permissions.", session.User.ID, id));
                    Log.AuditFailure(string.Format("User {0} attempted to delete catalog {1} but catalog is missing or invalid permissions.", session.User.ID, id));
                    continue;
                }

                // doctype permission check
                if (DocumentType.FromID(sess, index.DocumentTypeID) == null)
                {
                    Log.WriteError(string.Format("User {0} attempted to delete catalog {1} for document type {2} but does not have permission to the document type.", session.User.ID, id, index.DocumentTypeID));
                    Log.AuditFailure(string.Format("User {0} attempted to delete catalog {1} for document type {2} but does not have permission to the document type.", session.User.ID, id, index.DocumentTypeID));
                    continue;
                }

                // Only indexes that passed both checks are handed to the worker thread.
                indexes.Add(index);
            }

            // Token can be used at a later point in time to retrieve the progress from the cache
            string progressToken = Guid.NewGuid().ToString();
            // Unlike UpdateIndexes, this does not create the progress map; a missing map throws
            // before any deletion starts.
            if (!sess.Cache.TryGetCacheMap(CacheKey.ProcessMap, out var progressMap))
            {
                throw new Exception("Could not get CacheMap from Cache");
            }
            progressMap[progressToken] = 0;

            Thread move = new Thread(() =>
            {
                try
                {
                    int processed = 0;
                    // Held as a double so the division below is not integer division. With 4
                    // indexes, progress goes 0.25, 0.5, 0.75, 1.
                    double todo = indexes.Count;
                    // One data-access object is reused for every index in the batch.
                    IFullTextDataAccess data = _dataAccessFactory.Get();

                    // The directory deletion needs the impersonated identity, so the whole loop
                    // runs inside this scope.
                    using (_impersonator.Impersonate())
                    {
                        foreach (Index index in indexes)
                        {
                            Log.WriteExtra(LogLevel.Information, string.Format("Attempting to delete catalog {0}", index.ID), index.ID);
                            // Location ends in the internal name and ID folders, so this path
                            // names the internal-name folder above the ID folder, and that whole
                            // folder is removed.
                            string dir = index.Location + "\\..\\";

                            // capture for audit logging below. once the records are deleted from database we lose access.
                            long typeId = index.DocumentTypeID;

                            // The index is deactivated first, then its documents are deleted, then
                            // its files, then its row; the row is removed last, once nothing else
                            // depends on it.
                            data.DeactivateIndexForDeletion(index.ID);

                            data.DeleteAllDocuments(index.ID);

                            if (Directory.Exists(dir))
                            {
                                // The delete is recursive, so every file under the internal-name
                                // folder goes with it.
                                Directory.Delete(dir, true);
                            }

                            // From here on the index no longer exists in the database.
                            data.DeleteIndex(index.ID);
                            Log.WriteExtra(LogLevel.Information, string.Format("Deleted catalog {0} for document type {1} from '{2}'", index.ID, index.DocumentTypeID, index.Location), index.ID);

                            //Move Audit Entry after successful
                            LogAdminItem.FullTextCatalogDeletedLogEntry entry = AuditEntry.NewEntry<LogAdminItem.FullTextCatalogDeletedLogEntry>(sess);
                            entry.DocTypeID = typeId;
                            entry.Save();

                            // Progress advances once per index that was fully deleted.
                            progressMap[progressToken] = ++processed / todo;
                        }

                        // When nothing passed the checks, the loop is skipped and progress goes
                        // straight to 1.
                        progressMap[progressToken] = 1;
                        InvalidateIndexCache();
                    }
                }
                catch (Exception ex)
                {
                    // Some indexes may already be deleted when this runs; the progress token is
                    // then removed instead of being completed.
                    Log.WriteError(ex, "Encountered exception while deleting catalogs.");
                    progressMap?.Remove(progressToken);
                    // The cache is still invalidated on failure, because earlier iterations may
                    // have removed indexes.
                    InvalidateIndexCache();
                }
            });
            move.Start();

            return progressToken;
        }

        /// <inheritdoc/>
        public void InvalidateIndexCache()
        {
            // Both keys are removed together because the by-type lookup is built from the index
            // list.
            var cache = DataSource.GetCache(_dataAccessFactory.DataSourceName);
            try
            {
                // Any exception from the cache removals is swallowed, so invalidation never fails
                // its caller.
                cache.RemoveItem(CacheKey.IndexesByDocTypeID);
                cache.RemoveItem(CacheKey.IndexList);
            }
            catch
            {
                // cache might not be there so ignore
            }
        }

        /// <inheritdoc/>
        public void InvalidateServerCache()
        {
            // Only the ServerList key is removed; nothing in this class itself reads that key.
            var cache = DataSource.GetCache(_dataAccessFactory.DataSourceName);
            try
            {
                cache.RemoveItem(CacheKey.ServerList);
            }
            catch
            {
                // cache might not be there so ignore
            }
        }

        /// <inheritdoc />
        public void UpdateServer(Server server)
        {
            // The server methods below pass straight through to the data-access layer without
            // caching or permission checks.
            _dataAccessFactory.Get().UpdateServer(server);
        }

        /// <inheritdoc />
        public ServerList GetServers()
        {
            return _dataAccessFactory.Get().GetServers();
        }

        /// <inheritdoc />
        public Server GetServer(long id)
        {
            return _dataAccessFactory.Get().GetServer(id);
        }

        /// <inheritdoc/>
        public string GetStatuses(ISession session)
        {
            // Returns null for a non-Session or when the session has no progress map; no work is
            // started then.
            Session s = session as Session;
            if (s == null)
                return null;

            // Token can be used at a later point in time to retrieve the progress from the cache

            string token = Guid.NewGuid().ToString();
            // The map is only looked up, not created.
            s.Cache.TryGetCacheMap(CacheKey.ProcessMap, out var progressMap);
            if (progressMap == null)
            {
                return null;
            }

            // A null entry marks the request as pending; it becomes a StatusCounts object when the
            // thread finishes.
            progressMap[token] = null;

            Thread retrieve = new Thread(() =>
            {
                try
                {
                    using (_impersonator.Impersonate())
                    {
                        StatusCounts counts = _dataAccessFactory.Get().GetStatusCounts();
                        // Counts are stored as the token's value rather than as a progress
                        // fraction.
                        progressMap[token] = counts;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    // On failure the token is removed, so a pending null never turns into counts.
                    progressMap.Remove(token);
                }
            });
            retrieve.Start();

            return token;
        }

        /// <inheritdoc/>
        public AsyncList<IndexStats> GetIndexStats(ISession session)
        {
            // A non-Session caller gets an empty list, not null.
            Session s = session as Session;
            AsyncList<IndexStats> idxStats = new AsyncList<IndexStats>();   // Use this list to check on the number of pending calculations
            if (s == null)
            {
                return idxStats;
            }

            IndexList indexes = GetIndexes();
            // ExpectedItems comes from the cached index list, so a caller can compare it with
            // Items.Count while work is running.
            idxStats.ExpectedItems = indexes.Count;

            // Token can be used at a later point in time to retrieve the progress from the cache
            string token = Guid.NewGuid().ToString();
            idxStats.Token = token;
            // The list is registered under its token before the thread starts, so it can be found
            // in the cache immediately.
            s.Cache.AddOrReplaceInCacheMap(CacheKey.ProcessMap, idxStats.Token, idxStats);
            idxStats.Complete = false;

            Thread retrieve = new Thread(() =>
            {
                try
                {
                    using (_impersonator.Impersonate())
                    {
                        foreach (Index index in indexes)
                        {
                            // Index statistics are read from the engine's files at the index
                            // location, under the impersonated identity.
                            IndexInfo idxInfo = IndexJob.GetIndexInfo(index.Location);

                            // WordCount is 0 for an empty index. PercentObsolete is the obsolete
                            // share of all documents: 25 obsolete and 75 current gives 25 / (25 +
                            // 75) = 0.25.
                            idxStats.Items.Add(new IndexStats
                            {
                                IndexID = index.ID,
                                DocumentCount = idxInfo.DocCount,
                                WordCount = idxInfo.DocCount > 0 ? idxInfo.WordCount : 0,
                                Fragmentation = idxInfo.Fragmentation,
                                PercentObsolete = idxInfo.ObsoleteCount > 0 ? (double)idxInfo.ObsoleteCount / (double)(idxInfo.ObsoleteCount + idxInfo.DocCount) : 0.00
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);

                }
                finally
                {
                    // Complete is set in finally, so a failure ends the work with Complete true
                    // and Items possibly shorter than ExpectedItems.
                    if (idxStats != null)
                    {
                        idxStats.Complete = true;
                    }
                }
            });

            retrieve.Start();

            return idxStats;
        }

        /// <inheritdoc />
        public List<long> GetAllIDOLDocTypes()
        {
            return _dataAccessFactory.Get().GetAllIDOLDocTypes();
        }

        public ServerStatusList GetServerStatuses()
        {
            // Each server returned by GetServers is passed to the ServerStatusList constructor.
            return new ServerStatusList(GetServers());
        }

        public ServerStatus GetServerStatus(long id)
        {
            // An unknown ID yields null rather than an empty ServerStatus.
            Server s = _dataAccessFactory.Get().GetServer(id);
            if (s == null)
                return null;
            return new ServerStatus(s);
        }
    }
}
