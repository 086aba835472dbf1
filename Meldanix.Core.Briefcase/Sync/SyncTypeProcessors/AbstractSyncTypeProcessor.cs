/*
 * Turns connected objects of one type into disconnected objects and walks their dependencies
 * depth-first, so that each object's dependencies come out before the object itself. ExecuteQuery
 * enumerates the subclass's InnerExecuteQuery results and hands each one to LoadDependencies.
 * LoadDependencies picks the processor for the object's runtime type through the factory, gathers
 * configuration dependencies, instance dependencies or both according to the factory's
 * SyncOptions, recursively yields their disconnected objects, and then yields the parent's own.
 * Initialize must run with the factory before any member that reads Factory or Session.
 * CanSyncDocument separately applies the commitment, age and incremental-version filters to a
 * document.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Disconnected.Core.Sync;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal abstract class AbstractSyncTypeProcessor<TConnected, TDisconnected> : ISyncTypeProcessor
        where TConnected : class
        where TDisconnected : Meldanix.Disconnected.Core.DisconnectedObject
    {
        /// <summary>
        /// A static field of a generic class exists once per closed type, so each
        /// TConnected/TDisconnected pair has its own writer, and all of them use the same category
        /// names.
        /// </summary>
        protected static ContextualTraceLogWriter _canSyncWriter = new ContextualTraceLogWriter("Briefcase", "Sync", "DocumentFiltering");

        protected AbstractSyncTypeProcessor(
            Meldanix.Disconnected.Core.Sync.WrappedObjectType woot)
        {
            WrappedType = woot;
        }

        /// <summary>
        /// BuildDisconnectedObject casts the untyped item and forwards it here. A null return means
        /// LoadDependencies emits nothing for that parent.
        /// </summary>
        protected abstract TDisconnected InnerBuildDisconnectedObject(Meldanix.Disconnected.Core.Sync.SyncQuery query, TConnected item);

        /// <summary>
        /// Defaults to false; the currency format and custom query processors override it to true.
        /// </summary>
        public virtual bool ShouldBeCached => false;

        public Meldanix.Disconnected.Core.DisconnectedObject BuildDisconnectedObject(Meldanix.Disconnected.Core.Sync.SyncQuery query, object item)
        {
            // This is a direct cast, so an item of another type throws InvalidCastException.
            // Inside LoadDependencies that exception is caught and logged, and the parent is left
            // out of the output.
            return InnerBuildDisconnectedObject(query, (TConnected)item);
        }

        public IEnumerable<object> GetImmediateConfigurationDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, object item)
        {
            // Uses 'as' rather than a cast, so an item of the wrong type reaches the typed
            // overload as null instead of throwing. Overrides must therefore tolerate a null item,
            // as the custom query override does.
            return GetImmediateConfigurationDependencies(query, item as TConnected);
        }

        public IEnumerable<object> GetImmediateInstanceDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, object item)
        {
            return GetImmediateInstanceDependencies(query, item as TConnected);
        }

        public System.Type Type => typeof(TConnected);

        public WrappedObjectType WrappedType { get; private set; }

        /// <summary>
        /// Must be called before ExecuteQuery, LoadDependencies or CanSyncDocument, because all of
        /// them dereference Factory.
        /// </summary>
        public void Initialize(SyncTypeProcessorFactory factory)
        {
            Factory = factory;
        }

        protected Session Session => Factory.Session;

        internal SyncTypeProcessorFactory Factory { get; private set; }

        /// <summary>
        /// Null documents are never synced. When a field application is given, its
        /// uncommitted-document and age rules can reject the document. A document already known to
        /// the incremental sync is resent only if its current offline version is newer than the
        /// recorded one. Any other document passes.
        /// </summary>
        internal bool CanSyncDocument(FieldApplication fieldApp, Document document)
        {
            if (document == null)
            {
                return false;
            }

            if (fieldApp != null)
            {
                // Folios applications skip this check entirely, and a nonzero
                // AllowUncommittedDocumentSync value lets uncommitted documents through. Only the
                // combination of a non-Folios app, a setting of 0 and an uncommitted document
                // excludes it.
                bool shouldExcludeUncommittedDocument = !fieldApp.IsFolios &&
                    fieldApp.GetSetting(Session, Meldanix.Common.Core.Briefcase.FieldApplicationSettingType.AllowUncommittedDocumentSync).Intoption == 0 &&
                    !document.IsCommitted;
                if (shouldExcludeUncommittedDocument)
                {
                    _canSyncWriter.WriteDebug("Document ID={0} excluded from sync because this field application does not support the syncing of uncommitted documents", document.ID);
                    return false;
                }

                if (ShouldExcludeDocumentByAge(Session, fieldApp, document))
                {
                    _canSyncWriter.WriteDebug("Document ID={0} excluded from sync because it is too old.", document.ID);
                    return false;
                }
            }

            // The age filter only runs when fieldApp is non-null. The version comparison below
            // runs either way.
            Meldanix.Disconnected.Core.Sync.IncrementSyncItem incrementalDoc = Factory.FindDocumentExists(document.ID);

            if (incrementalDoc != null)
            {
                // A missing offline version counts as 0. For example, recorded version 3 against
                // no current version gives 3 < 0, which is false, so the document is skipped.
                // Recorded 3 against current 5 gives true, so it is resent.
                long docVersion = Meldanix.Core.Disconnected.OfflineDocumentUtility.GetOfflineDocumentVersion(Session, document, Factory.OfflineDatabaseId) ?? 0;
                if (incrementalDoc.Version < docVersion)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Collects both default-age settings and the field document type matching this document's
        /// type. Find may return null, and the core then declines to exclude.
        /// </summary>
        private static bool ShouldExcludeDocumentByAge(Session session, FieldApplication fieldApp, Document document)
        {
            FieldApplicationSetting isDefaultAgeDefined = fieldApp.GetSetting(
                session,
                Meldanix.Common.Core.Briefcase.FieldApplicationSettingType.DefaultMaximumAgeDefined);
            FieldApplicationSetting defaultAge = fieldApp.GetSetting(
                session,
                Meldanix.Common.Core.Briefcase.FieldApplicationSettingType.DefaultMaximumAgeInSeconds);

            FieldDocumentTypeList documentTypeList = fieldApp.GetDocumentTypes(session);
            FieldDocumentType fieldDocumentType = documentTypeList.Find(document.DocumentTypeID);

            return ShouldExcludeDocumentByAgeCore(document, fieldDocumentType, isDefaultAgeDefined, defaultAge);
        }

        /// <summary>
        /// Every missing input is logged and returns false, so missing data never excludes a
        /// document. The default limit applies only when the DefaultMaximumAgeDefined flag is set,
        /// a per-type limit replaces it, and a resulting limit of 0 or less disables age filtering.
        /// </summary>
        internal static bool ShouldExcludeDocumentByAgeCore(Document document, FieldDocumentType fieldDocumentType,
            FieldApplicationSetting isDefaultAgeDefined, FieldApplicationSetting defaultAge)
        {
            if (document == null)
            {
                _canSyncWriter.WriteDebug("No document was supplied for document age filtering.");
                return false;
            }

            if (fieldDocumentType == null)
            {
                _canSyncWriter.WriteError("No field document type specified for document {0} of type {1}",
                    document.ID,
                    document.DocumentType.Name);
                return false;
            }

            if (isDefaultAgeDefined == null)
            {
                _canSyncWriter.WriteError("No indicator of default document age specified.");
                return false;
            }

            if (defaultAge == null)
            {
                _canSyncWriter.WriteError("No default document age specified.");
                return false;
            }

            bool excludeDocumentBasedOnAge = false;
            long maximumAge = 0;

            _canSyncWriter.WriteDebug("Executing document age filter on document ID={0}.", document.ID);

            if (isDefaultAgeDefined.Booloption)
            {
                maximumAge = defaultAge.Intoption;
                _canSyncWriter.WriteDebug("Found a default document age filter of {0} seconds.", maximumAge);
            }

            // The per-type limit wins whether it is larger or smaller. For example, a default of
            // 86400 with a type limit of 3600 yields 3600.
            if (fieldDocumentType.HasDocumentMaximumAgeDefined)
            {
                maximumAge = fieldDocumentType.MaximumAgeInSeconds;
                _canSyncWriter.WriteDebug("Found a document age filter of {0} seconds for document type '{1} ({2})'.",
                    maximumAge,
                    document.DocumentType.Name,
                    document.DocumentType.ID);
            }

            if (maximumAge > 0)
            {
                // Age is local DateTime.Now minus DocumentDate. With a 3600-second limit, a
                // document dated two hours ago gives 7200 > 3600 and is excluded. The log shows
                // diff.Days, which is 0 here because it counts whole days only.
                TimeSpan diff = (DateTime.Now - document.DocumentDate);
                excludeDocumentBasedOnAge = diff.TotalSeconds > maximumAge;

                if (excludeDocumentBasedOnAge)
                {
                    _canSyncWriter.WriteDebug(@"Excluding document ID={0} because it was {1} days old.", document.ID, diff.Days);
                }
                else
                {
                    _canSyncWriter.WriteDebug(@"Document ID={0} will not be excluded by age", document.ID);
                }
            }
            else
            {
                _canSyncWriter.WriteDebug("No document age based exclusions found for document type '{0} ({1})'.",
                    document.DocumentType.Name,
                    document.DocumentType.ID);
            }

            return excludeDocumentBasedOnAge;
        }

        internal void CreateIncrementalDocumentChangeSet()
        {
        }

        protected virtual IEnumerable<object> GetImmediateInstanceDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, TConnected item)
        {
            yield break;
        }

        protected virtual IEnumerable<object> GetImmediateConfigurationDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, TConnected item)
        {
            yield break;
        }

        /// <summary>
        /// The default yields nothing, so ExecuteQuery on a processor that does not override this
        /// returns no objects.
        /// </summary>
        protected virtual IEnumerable<TConnected> InnerExecuteQuery(Meldanix.Disconnected.Core.Sync.SyncQuery query)
        {
            yield break;
        }

        /// <summary>
        /// Nothing runs until the caller enumerates. Each top-level result goes through
        /// LoadDependencies, so its dependencies appear before it in the output.
        /// </summary>
        public IEnumerable<Meldanix.Disconnected.Core.DisconnectedObject> ExecuteQuery(Meldanix.Disconnected.Core.Sync.SyncQuery query)
        {
            foreach (var packagedObject in InnerExecuteQuery(query))
            {
                foreach (var disconnectedObject in LoadDependencies(query, packagedObject))
                {
                    yield return disconnectedObject;
                }
            }

            yield break;
        }

        /// <summary>
        /// The processor comes from the parent's runtime type rather than this instance, so one
        /// walk can cross many types. AddToLoadedObjectCache is the only guard against revisiting
        /// an object during the recursion: when it returns false, nothing is yielded for that
        /// parent or its subtree.
        /// </summary>
        public IEnumerable<Meldanix.Disconnected.Core.DisconnectedObject> LoadDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, object parent)
        {
            if (parent == null)
            {
                yield break;
            }

            ISyncTypeProcessor processor = Factory.GetProcessor(parent.GetType());

            if (Factory.AddToLoadedObjectCache(parent))
            {
                // Starting empty means a SyncOptions value outside the three cases gathers no
                // children, but the parent is still built.
                IEnumerator<object> childObjects = Enumerable.Empty<object>().GetEnumerator();
                switch (Factory.SyncOptions)
                {
                    case SyncOptions.ConfigurationOnly:
                        childObjects = processor.GetImmediateConfigurationDependencies(query, parent).GetEnumerator();
                        break;

                    case SyncOptions.InstancesOnly:
                        childObjects = processor.GetImmediateInstanceDependencies(query, parent).GetEnumerator();
                        break;

                    // For Both, configuration dependencies are emitted first, followed by instance
                    // dependencies.
                    case SyncOptions.Both:
                        childObjects = processor.GetImmediateConfigurationDependencies(query, parent)
                                                .Concat(processor.GetImmediateInstanceDependencies(query, parent))
                                                .GetEnumerator();
                        break;
                }

                // Must process children before parent, so we know order of normal-instance objects
                while (true)
                {
                    // C# forbids yield return inside a try block that has a catch, so only
                    // MoveNext is guarded and the yield stays outside. A throwing dependency
                    // iterator stops the gathering of further children, but the parent is still
                    // built below.
                    try
                    {
                        if (!childObjects.MoveNext())
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _canSyncWriter.WriteError("Problem processing object '{0}'", parent);
                        _canSyncWriter.WriteError(ex.Message);
                        _canSyncWriter.WriteError(ex.StackTrace);
                        ErrorViewerWriter.Write(ex);
                        break;
                    }

                    object child = childObjects.Current;
                    // This recursion emits each child's whole subtree before the next child is
                    // fetched.
                    IEnumerator<Meldanix.Disconnected.Core.DisconnectedObject> childDObjs = LoadDependencies(query, child).GetEnumerator();

                    while (true)
                    {
                        try
                        {
                            // A failure deep in one child's subtree ends only that child's output.
                            // Later siblings and the parent still proceed.
                            if (!childDObjs.MoveNext())
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            _canSyncWriter.WriteError("Problem processing object '{0}'", child);
                            _canSyncWriter.WriteError(ex.Message);
                            _canSyncWriter.WriteError(ex.StackTrace);
                            ErrorViewerWriter.Write(ex);
                            break;
                        }

                        //Eliminate nulls and return non-nulls
                        Meldanix.Disconnected.Core.DisconnectedObject d = childDObjs.Current;
                        if (d != null)
                            yield return d;
                    }
                }

                // Now process the parent
                Meldanix.Disconnected.Core.DisconnectedObject dobj = null;

                // A build failure is logged and only the parent is omitted; its children have
                // already been yielded by this point.
                try
                {
                    dobj = processor.BuildDisconnectedObject(query, parent);
                }
                catch (Exception ex)
                {
                    _canSyncWriter.WriteError("Problem processing object '{0}'", parent);
                    _canSyncWriter.WriteError(ex.Message);
                    _canSyncWriter.WriteError(ex.StackTrace);
                    ErrorViewerWriter.Write(ex);
                }

                if (dobj != null)
                    yield return dobj;
            }
        }
    }
}
