/*
 * Presents a core document result set as a single-pass enumerator of related work items for a
 * primary item. The constructor looks up the primary item's queue when a lifecycle is given, then
 * runs one internal move without locking to find the first usable document and parks it in
 * _firstDocument. The first MoveNext returns that parked document before reading further results.
 * Each move releases the previous lock, then skips the primary item where required. Non-display
 * queries also reject read-only-locked items and optionally lock the one returned. Current swaps
 * in a substitute item with the same ID, and Dispose releases any held lock and the underlying
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Data.Database;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    using Core = global::Meldanix.Core;

    internal class RelatedDocumentResults : IRelatedWorkItemResults
    {
        /// <summary>
        /// IDs of documents already returned; in non-display mode a result whose ID is here is
        /// passed over, so repeats in the underlying results are returned once.
        /// </summary>
        private readonly HashSet<long> _processedDocuments = new HashSet<long>();
        private readonly Core.Session _session;
        private readonly IWorkflowTrace _trace;

        private readonly IWorkItem _primaryItem;
        private readonly Core.DocumentResults _results;
        private readonly bool _hasDocuments;
        private readonly RelatedItemQueryOptions _options;
        private readonly ISupportRelatedDocumentQuery _supportRelQuery;

        /// <summary>
        /// Stays null when the lifecycle ID is 0 or no lifecycle is found; it is still passed to
        /// clearance creation.
        /// </summary>
        private readonly IQueue _primaryDocumentQueue;
        private readonly IEnumerable<IWorkItem> _substituteDocumentList;

        /// <summary>
        /// Null before the first match, after a failed move, and once the results are exhausted.
        /// </summary>
        private IWorkItem _currentDocument;
        /// <summary>
        /// Set only by the constructor and cleared by the first move that reads it, so it is
        /// consumed at most once.
        /// </summary>
        private IWorkItem _firstDocument;
        /// <summary>
        /// Holds the document only while this session holds its lock, so the next move or Dispose
        /// can release it.
        /// </summary>
        private IWorkItem _lockedDocument;
        private bool _isDisposed;

        public RelatedDocumentResults(Core.Session session, IWorkItem primaryItem, Core.DocumentResults results,
            RelatedItemQueryOptions options, IEnumerable<IWorkItem> substituteDocumentList,
            ISupportRelatedDocumentQuery supportRelQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(primaryItem);
            Guard.DoNotVerify(results);
            Guard.DoNotVerify(options);
            Guard.DoNotVerify(substituteDocumentList);
            Guard.DoNotVerify(supportRelQuery);

            _session = session;
            _trace = WorkflowTrace.GetWorkflowTrace(session);
            _primaryItem = primaryItem;
            _results = results;
            _supportRelQuery = supportRelQuery;
            _options = options;
            _substituteDocumentList = substituteDocumentList;
            _lockedDocument = null;

            // A lifecycle ID of 0 means no queue lookup, so the primary queue is never resolved.
            if (_options.LifeCycleID != 0)
            {
                ILifeCycle lifecycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>()
                    .GetLifeCycle(_session.DataSourceName, _options.LifeCycleID);
                _primaryDocumentQueue = lifecycle?.GetQueueContainingWorkItem(_session.DataSourceName, _primaryItem);
            }

            // Runs with checkLockKeys false, so this first pass never takes a lock; _hasDocuments
            // is still false here, which is why the fromConstructor flag is needed to enter the
            // search.
            _hasDocuments = InternalMoveNext(true);
            // The found document (or null) is parked so MoveNext can revisit it and lock it at
            // that point.
            _firstDocument = _currentDocument;
        }

        public IWorkItem Current
        {
            get
            {
                IWorkItem current = _currentDocument;

                if (_substituteDocumentList != null)
                {
                    // When several substitutes share the ID, FirstOrDefault picks the first; with
                    // no match the result document itself is returned.
                    IWorkItem result =
                        _substituteDocumentList.Where(o => o.ID == _currentDocument.ID).FirstOrDefault();
                    if (result != null)
                    {
                        current = result;
                    }
                }

                return current;
            }
        }

        public bool HasWorkItems
        {
            get { return _hasDocuments; }
        }

        /// <summary>
        /// Returns null when either the results or their display items are missing; otherwise each
        /// call builds a new wrapped list.
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get
            {
                if (_results == null)
                {
                    return null;
                }

                if (_results.DisplayItems == null)
                {
                    return null;
                }

                return new CoreObjectList<ICoreAbsQueryDisplayItem>(_results.DisplayItems
                    .Select(o => new CoreAbsQueryDisplayItem(o)));
            }
        }


        public bool MoveNext()
        {
            bool result = InternalMoveNext(false);
            // Only non-display queries trace each returned document.
            if (result && (_options.Display == false))
            {
                _trace.Write($"Current related document [{_currentDocument.ID}] {_currentDocument.Name}");
            }

            return result;
        }

        private bool InternalMoveNext(bool fromConstructor)
        {
            if (_isDisposed)
            {
                throw new InvalidOperationException("Related document results object has been disposed!");
            }

            bool moveOccurred = false;

            // We are always moving next, so unlock the locked document that we previously returned.
            _currentDocument = null;
            // The lock from the previous move is released before any new search, so at most one
            // document stays locked at a time.
            if ((_lockedDocument != null) && (_results != null))
            {
                Core.Session session = _results.Session;
                if (session != null)
                {
                    new Core.LockManager(session).TryUnlock(new Core.LockableItem(session, (Core.Document) _lockedDocument));
                    _lockedDocument = null;
                }
            }

            // Start the procedure of going through and either returning something or not.
            // Note: _hasDocuments will be false if we are in the constructor.
            if (_hasDocuments || fromConstructor)
            {
                bool canUseDoc = false;

                // Check the first document, which is only set if MoveNext is never called (as we're in MoveNext).
                if (_firstDocument != null)
                {
                    _currentDocument = _firstDocument;
                    _firstDocument = null;
                    bool skipPrimary = false;
                    // The primary item is skipped for every non-display query, but for display
                    // queries only when ExcludePrimaryItem is set.
                    if (_options.Display == false || _options.ExcludePrimaryItem)
                    {
                        // Display queries - Skip primary items if told to do so
                        if (_currentDocument.Equals(_primaryItem))
                        {
                            _trace.Write("Skipping primary " + _currentDocument.IdentificationStringLong);
                            skipPrimary = true;
                        }
                    }

                    if (skipPrimary == false)
                    {
                        if (_options.Display)
                        {
                            canUseDoc = true;
                        }
                        else
                        {
                            bool lockedByThis;
                            // If the parked document is now locked elsewhere, canUseDoc stays
                            // false and the loop below moves on to the next result.
                            if (CanUseDocument(_currentDocument, checkLockKeys: !fromConstructor, out bool _, out lockedByThis))
                            {
                                // A lock reported as not held by this session is not recorded, so
                                // it is never released here.
                                _lockedDocument = lockedByThis ? _currentDocument : null;
                                canUseDoc = true;
                            }
                        }
                    }
                }

                moveOccurred = canUseDoc;

                // The first document will not be set in the constructor
                if (canUseDoc == false && _results != null)
                {
                    // Keeps advancing the underlying results until one document passes every check
                    // or the results run out.
                    while (_results.MoveNext())
                    {
                        // We are modifying permissions on our new result document, so we must make a copy of it.
                        // This creates duplicates of the newly-made copied item, so keep track of them.
                        if (_options.Display || _processedDocuments.Contains(_results.Current.ID) == false)
                        {
                            _currentDocument = _results.Current;

                            // An item creates its own clearances during a decision based on the Document item itself.
                            // This only works if the clearance is created directly on top of the item in Workview.
                            // However, a document that is being copied to a new queue with 'Modify Rights' disabled,
                            // or when the orignal Document's keywords were used to make a queue assignment reult
                            // in an error when RevealDocument() is called.
                            // This occurs because the item does not have a clearance that allows RevealDocument() to
                            // be executed, and so Meldanix.Core.ClearanceException is thrown.
                            // Thus, the following is executed for Related Document Results only.
                            if (_options.OverrideModificationRights && _options.AllowSecurityOverrides)
                            {
                                WorkflowSecurityClearance.For(_session, _currentDocument, true)
                                    .CreateRelatedItemClearance(_primaryItem, _supportRelQuery, _options,
                                        _primaryDocumentQueue);
                            }

                            if (_options.Display == false || _options.ExcludePrimaryItem)
                            {
                                // Display queries - Skip primary items if told to do so
                                if (_currentDocument.Equals(_primaryItem))
                                {
                                    _trace.Write("Skipping primary " + _currentDocument.IdentificationStringLong);
                                    continue;
                                }
                            }

                            // Display queries accept the document without any read-only or lock
                            // check.
                            if (_options.Display)
                            {
                                moveOccurred = true;
                                _processedDocuments.Add(_results.Current.ID);
                                break; // Leave the while loop
                            }

                            bool lockedByThis;
                            // A document rejected here is not added to _processedDocuments, so a
                            // later copy with the same ID can still be tried.
                            if (CanUseDocument(_currentDocument, checkLockKeys: !fromConstructor, out bool _, out lockedByThis))
                            {
                                _lockedDocument = lockedByThis ? _currentDocument : null;
                                _currentDocument = _results.Current;
                                moveOccurred = true;
                                _processedDocuments.Add(_results.Current.ID);
                                break; // Leave the while loop
                            }
                        }
                    }
                }

                // A failed search leaves Current null rather than the last returned document.
                if (moveOccurred == false)
                {
                    _currentDocument = null;
                }
            }

            return moveOccurred;
        }

        /// <summary>
        /// Returns false when read-only keywords are excluded and the document carries an
        /// application, platform or read-only document lock. Locking is attempted only if LockItems
        /// is set and checkLockKeys is true; otherwise the document is accepted.
        /// </summary>
        private bool CanUseDocument(IWorkItem item, bool checkLockKeys, out bool lockedByOther, out bool lockedByThis)
        {
            Guard.DoNotVerify(item);
            lockedByOther = false;
            lockedByThis = false;

            if ((_options.IncludeItemsWithReadOnlyKeywords == false) &&
                ((Core.Document) item).IsLocked(LockTypes.DOCLOCK,
                                                DocLockLockTypes.APPLICATIONS |
                                                DocLockLockTypes.PLATFORM |
                                                DocLockLockTypes.READONLYLOCK))
            {
                return false;
            }

            if (_options.LockItems && checkLockKeys)
            {
                Core.Session session = _results.Session;
                lockedByOther = !TryLockDocument(session, _currentDocument, out lockedByThis);
                if (lockedByOther)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// After the first call every later call does nothing, and any move afterwards throws
        /// InvalidOperationException. With disposing false, the object is only marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing && _results != null)
                {
                    // The lock is released here only when LockItems is set.
                    if (_options.LockItems == true && _lockedDocument != null)
                    {
                        Core.Session session = _results.Session;
                        if (session != null)
                        {
                            new Core.LockManager(session)
                                .TryUnlock(new Core.LockableItem(session, (Core.Document) _lockedDocument));
                            _lockedDocument = null;
                        }
                    }

                    _results.Dispose();
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Returns the outcome of the workflow lock attempt. lockedByThis is true only when the
        /// lock is held by this session; a successful lock with another status returns true but
        /// leaves it false. On failure a trace line and a transaction log entry naming the action
        /// and item are written.
        /// </summary>
        public bool TryLockDocument(Core.Session session, IWorkItem document, out bool lockedByThis)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);

            lockedByThis = false;

            new Core.LockManager(session);
            Core.LockableItem lockedDoc;
            bool result = WorkflowUtils.TryLockWorkItem(session, document,
                Common.Core.LockType.DOCUMENT_MODIFY, out lockedDoc);
            if (result)
            {
                if (lockedDoc.LockStatus == Common.Core.LockStatus.LockedByThisSession)
                {
                    lockedByThis = true;
                    return result;
                }
            }
            else
            {
                string message =
                    $"Action #{_options.TaskID} '{_options.TaskName}' failed to execute on the Item {document.IdentificationStringShort} because it is locked by another session";
                _trace.Write(message);
                ServiceProvider.GetRequiredService<ITransactionLogService>()
                    .CreateEntry(session, _options.LifeCycleID, 0, document,
                        ObjectType.Document, _options.TaskID, _options.TaskName, 0,
                        0, 0, "STR_RC_ACTIONFAILEDDOCLOCKEDBYANOTHERSESSION", true);
            }

            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns this same object, so the items can be enumerated only once and every enumeration
        /// shares one position and lock.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Going back is not possible because the underlying results only move forward.
        /// </summary>
        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
            // The session must be a Core.Session, since it is cast before being passed on.
            _results.SaveDisplayColumns((Core.Session) session, sequenceNum, width, groupSequenceNum);
        }

        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            // Sorting is delegated to the underlying results using the wrapped core query display
            // item.
            _results.SortResults((Core.QueryDisplayItem) item.CoreObject, order);
        }
    }
}
