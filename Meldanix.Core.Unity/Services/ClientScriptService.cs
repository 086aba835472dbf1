/*
 * Serves client-script requests for a session: listing client scripts, returning handler and
 * assembly records, streaming assembly binaries, tracking documents changed while a script runs,
 * handing out a shared assembly cache key, merging execution statistics and returning
 * configuration items. Every service method first requires a session, and the handler and
 * assembly-data methods also require an automation context and check the user's script rights
 * through the interfaces a handler implements. Assembly bytes are written into pooled streamed
 * files, which are then reopened as readable streams through a UnityServiceModel. AttachListeners
 * hands back an ID that DetachListeners must later receive to collect the changed document IDs and
 * release the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Services;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity.Common;
using System.Reflection;
using Meldanix.Public;
using Meldanix.Services.Common;
using Meldanix.Data;
using Meldanix.Core.UserCommands;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "ClientScript")]
    internal class ClientScriptService : ServiceClassBase
    {
        /// <summary>
        /// Interfaces whose scripts may run only when a user command visible to the session points
        /// at the operation; see userHasScriptRights. All three names also appear in
        /// _clientSideScriptInterfaces, and this set is checked first, so the stricter rule wins
        /// for them.
        /// </summary>
        private static HashSet<string> _scriptInterfacesRequiredClientSideSettings = new HashSet<string>(new string[]
        {
            typeof(Meldanix.Unity.IClientScript).FullName,
            typeof(Meldanix.Unity.IGlobalClientScript).FullName,
            typeof(Meldanix.Unity.IScanQueueIndexAdHocEventScript).FullName
        });
        /// <summary>
        /// Full names of every interface treated as a client-side script type. An interface listed
        /// here but not in the set above grants run rights by membership alone. Matching is by
        /// Type.FullName strings, so handler interface names must be full names to match.
        /// </summary>
        private static HashSet<string> _clientSideScriptInterfaces = new HashSet<string>(new string[]
        {
            typeof(Meldanix.Unity.IClientScript).FullName,
            typeof(Meldanix.Unity.IGlobalClientScript).FullName,
            typeof(Meldanix.Unity.IClientWorkflowScript).FullName,
            typeof(Meldanix.Unity.IDocumentAddModifyKeywordsEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentCrossReferenceEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentFileImportPostArchiveAsRevisionEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentFileImportPostArchiveEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentFileImportPreArchiveEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentReindexPostArchiveEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentReindexPreArchiveEventScript).FullName,
            typeof(Meldanix.Unity.IDocumentSendToCreateNewDocumentEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueBarcodeProcessingEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueIndexAdHocEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueIndexDocumentIntoExistingEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueIndexDocumentTypeChangeEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueKeywordBlurEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueKeywordFocusEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePointAndShootIndexingEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePostIndexEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePostReindexEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePostScanEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePostSecondaryIndexEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePostSweepEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePreIndexEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueuePreScanEventScript).FullName,
            typeof(Meldanix.Unity.IScanQueueProcessInputFileListEventScript).FullName,
            typeof(Meldanix.Unity.ApplicationEnabler.IApplicationEnablerScrapeEventScript).FullName
        });

        /// <summary>
        /// Returns the static set itself, so any change a caller makes to it affects rights checks
        /// for every instance.
        /// </summary>
        internal static HashSet<string> ClientSideScriptInterfaces => _clientSideScriptInterfaces;

        /// <summary>
        /// Builds a new model bound to the current request and response on each call;
        /// createReadableStreams uses it to turn streamed files into streams.
        /// </summary>
        private UnityServiceModel getServiceModelInstance()
        {
            return new UnityServiceModel(this, SoaRequest, SoaResponse);
        }

        [ServiceMethod("GetScriptedOperations")]
        [ServiceParameter("ScriptedOperations", true, ServiceParameterDirection.Out)]
        private void getScriptedOperations()
        {
            ServiceUtility.RequireSession(Session);
            // The select is an identity projection. IClientScript operations come first and
            // IGlobalClientScript operations are appended after them, so the response keeps that
            // order. No per-script rights check is made here.
            List<ScriptedOperation> list = (from o in ScriptedOperation.GetScriptedOperations<Meldanix.Unity.IClientScript>(Session.DataSourceName)
                                            select o).ToList<ScriptedOperation>();
            list.AddRange(ScriptedOperation.GetScriptedOperations<Meldanix.Unity.IGlobalClientScript>(Session.DataSourceName));
            global::Meldanix.Types.ElementList elementList = new global::Meldanix.Types.ElementList("Scripts");
            foreach (ScriptedOperation scriptedOperation in list)
            {
                // Each Script element carries only ID, Name and HandlerID; the client uses
                // HandlerID to look up the full handler record.
                global::Meldanix.Types.Element element = new global::Meldanix.Types.Element("Script");
                element["ID"] = scriptedOperation.ID;
                element["Name"] = scriptedOperation.Name;
                element["HandlerID"] = scriptedOperation.HandlerID;
                elementList.Add(element);
            }
            SoaResponse.AddParameter("ScriptedOperations", elementList);
        }

        [ServiceMethod("GetEventHandlerRecord")]
        [ServiceParameter("OperationID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ClassName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("AssemblyName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("DefaultDiagnosticLevel", true, ServiceParameterDirection.Out)]
        [ServiceParameter("ConfigItems", true, ServiceParameterDirection.Out)]
        private void getEventHanderRecord()
        {
            ServiceUtility.RequireSession(Session);
            // The session check is repeated inside checkSessionAndVerifyAutomationContext, which
            // also rejects requests that are not in an automation context.
            checkSessionAndVerifyAutomationContext();
            // A missing OperationID becomes 0 and goes through the same lookup as any other ID.
            long requestProperty = GetRequestProperty("OperationID", 0L);
            AssemblyCache assemblyCache = new AssemblyCache(Session.DataSourceName);
            HandlerInfo handlerInfo = assemblyCache.GetHandlerInfo(requestProperty);
            if (handlerInfo == null)
            {
                throw new Exception(string.Format("Could not find handler with ID {0}.", requestProperty));
            }
            // Rights are checked before the assembly lookup, so a user without rights gets the
            // privilege error even when the assembly record is also missing.
            if (!hasRightsToRunScript(handlerInfo))
            {
                throw new Exception(string.Format("User does not have privileges to access script {0}.", requestProperty));
            }
            AssemblyInfo assemblyInfo = assemblyCache.GetAssemblyInfo(handlerInfo.AssemblyID);
            if (assemblyInfo == null)
            {
                throw new Exception(string.Format("Could not find assembly with ID {0}.", handlerInfo.AssemblyID));
            }
            // Only configuration items scoped to the handler's assembly are returned, converted to
            // Name/Value elements by ToElementList.
            IList<UnityConfigurationItem> scopedConfigurationItems = (from o in assemblyCache.GetScopedConfigurationItems(handlerInfo.AssemblyID)
                                                                      select o).ToList<UnityConfigurationItem>();
            SoaResponse.AddParameter("ClassName", handlerInfo.ClassName);
            SoaResponse.AddParameter("AssemblyName", assemblyInfo.AssemblyName);
            // The stored diagnostic level is converted from its database form before it is
            // returned.
            SoaResponse.AddParameter("DefaultDiagnosticLevel", (ScriptedOperationUtility.ConvertFromDatabaseValue(handlerInfo.DefaultDiagnosticLevel)));
            SoaResponse.AddParameter("ConfigItems", ToElementList(scopedConfigurationItems));
        }

        [ServiceMethod("GetAssemblyRecord")]
        [ServiceParameter("AssemblyName", true, ServiceParameterDirection.In)]
        [ServiceParameter("ID", true, ServiceParameterDirection.Out)]
        [ServiceParameter("IsGacAssembly", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Dependencies", false, ServiceParameterDirection.Out)]
        private void getAssemblyRecord()
        {
            // Unlike the handler and assembly-data methods, this one needs no automation context
            // and makes no rights check.
            ServiceUtility.RequireSession(Session);
            string requestProperty = GetRequestProperty("AssemblyName", (string)null);
            AssemblyInfoDataAccess assemblyInfoDataAccess = new AssemblyInfoDataAccess(Session.DataSourceName);
            // A null or empty name skips the lookup. Whether no name is given or no record is
            // found, the response carries only ID 0, and IsGacAssembly and Dependencies are left
            // out.
            AssemblyInfo assemblyInfo = requestProperty != null && !string.IsNullOrEmpty(requestProperty) ? assemblyInfoDataAccess.GetAssemblyInfo(requestProperty) : null;
            if (assemblyInfo == null)
            {
                SoaResponse.AddParameter("ID", 0L);
                return;
            }
            SoaResponse.AddParameter("ID", assemblyInfo.ID);
            SoaResponse.AddParameter("IsGacAssembly", assemblyInfo.AssemblyType == AssemblyType.GlobalAssemblyCache);
            global::Meldanix.Types.ElementList elementList = new global::Meldanix.Types.ElementList("Dependencies");
            // Each referenced assembly becomes an element named by its full assembly name and is
            // added with AddFast.
            foreach (AssemblyInfo assemblyInfo2 in assemblyInfo.GetReferences(Session))
            {
                // The stored name is parsed as an assembly display name, so a malformed stored
                // name throws here.
                AssemblyName assemblyName = new AssemblyName(assemblyInfo2.AssemblyName);
                global::Meldanix.Types.Element element = new global::Meldanix.Types.Element(assemblyName.FullName);
                element["AssemblyName"] = assemblyName.FullName;
                elementList.AddFast(element);
            }
            SoaResponse.AddParameter("Dependencies", elementList);
        }

        [ServiceMethod("GetAssemblyData")]
        [ServiceParameter("AssemblyID", true, ServiceParameterDirection.In)]
        [ServiceParameter("AssemblyData", true, ServiceParameterDirection.Out)]
        private void getAssemblyData()
        {
            ServiceUtility.RequireSession(Session);
            // The automation context is required here as well.
            checkSessionAndVerifyAutomationContext();
            long requestProperty = GetRequestProperty("AssemblyID", 0L);
            AssemblyCache assemblyCache = new AssemblyCache(Session.DataSourceName);
            AssemblyInfo assemblyInfo = assemblyCache.GetAssemblyInfo(requestProperty);
            if (assemblyInfo == null)
            {
                // Both this check and the rights check below use the same message, so the response
                // does not show whether the ID exists.
                throw new InvalidOperationException(string.Format("Assembly with ID {0} does not exist, or the user does not have sufficient privileges to access it.", requestProperty));
            }
            HandlerInfo handlerInfoByAssemblyID = assemblyCache.GetHandlerInfoByAssemblyID(requestProperty);
            // Rights are checked only when a handler is tied to the assembly; an assembly with no
            // handler, such as a plain library, is returned to any caller that passes the checks
            // above.
            if (handlerInfoByAssemblyID != null && !hasRightsToRunScript(handlerInfoByAssemblyID))
            {
                throw new InvalidOperationException(string.Format("Assembly with ID {0} does not exist, or the user does not have sufficient privileges to access it.", requestProperty));
            }
            StreamedFileList streamedFiles = new StreamedFileList();
            // The element is built first and writes the bytes into pooled streams.
            // createReadableStreams must run after it, because it needs the filled list of
            // streamed files.
            SoaResponse.AddParameter("AssemblyData", getAssemblyDataElement(streamedFiles, assemblyInfo, assemblyCache));
            createReadableStreams(streamedFiles);
        }

        [ServiceMethod("GetAssemblyHash")]
        [ServiceParameter("AssemblyID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Hash", true, ServiceParameterDirection.Out)]
        private void getAssemblyHash()
        {
            // This method needs no automation context and makes no rights check; it only reports
            // the stored hash of an existing assembly.
            ServiceUtility.RequireSession(Session);
            long requestProperty = GetRequestProperty("AssemblyID", 0L);
            AssemblyCache assemblyCache = new AssemblyCache(Session.DataSourceName);
            AssemblyInfo assemblyInfo = assemblyCache.GetAssemblyInfo(requestProperty);
            if (assemblyInfo == null)
            {
                throw new Exception(string.Format("Could not find an assembly with ID {0}.", requestProperty));
            }
            // The hash is set through the response indexer rather than AddParameter.
            SoaResponse["Hash"] = assemblyInfo.HashCode;
        }

        [ServiceMethod("AttachListeners")]
        [ServiceParameter("DocumentEventID", true, ServiceParameterDirection.Out)]
        private void attachDocumentListener()
        {
            ServiceUtility.RequireSession(Session);
            // A new GUID per call identifies this listener, so one session can keep several
            // listeners at once.
            string text = Guid.NewGuid().ToString();
            SoaResponse.AddParameter("DocumentEventID", text);
            
            CacheMap cacheMap;
            // All listeners of a session live in one CacheMap in the session cache, keyed by GUID;
            // the map is created on the first attach.
            if (!Session.Cache.TryGetItem(CacheKey.ClientScriptDocEventListeners, out cacheMap))
            {
                cacheMap = new CacheMap();
                try
                {
                    Session.Cache.AddItem(CacheKey.ClientScriptDocEventListeners, cacheMap);
                }
                catch
                {
                    // If the map cannot be stored in the cache, it is disposed before the
                    // exception is rethrown, so it does not stay alive unreferenced.
                    cacheMap.Dispose();
                    throw;
                }
            }

            // The listener starts collecting the IDs of documents that raise events for this
            // session until DetachListeners disposes it.
            var docChangeListener = new ClientScriptSessionDocumentChangeListener(Session);
            cacheMap.Add(text, docChangeListener);
        }


        [ServiceMethod("DetachListeners")]
        [ServiceParameter("DocumentEventID", true, ServiceParameterDirection.In)]
        [ServiceParameter("DocumentIDs", true, ServiceParameterDirection.Out)]
        private void detachListeners()
        {
            ServiceUtility.RequireSession(Session);
            // A missing ID becomes an empty string, which matches no listener.
            string requestProperty = GetRequestProperty("DocumentEventID", string.Empty);
            CacheMap cacheMap = null;
            if (Session.Cache.TryGetItem(CacheKey.ClientScriptDocEventListeners, out cacheMap))
            {
                ClientScriptService.ClientScriptSessionDocumentChangeListener clientScriptSessionDocumentChangeListener;
                // When the ID is found, the collected IDs are returned as one string, then the
                // listener is disposed and removed. When the map exists but the ID is unknown, no
                // DocumentIDs parameter is added.
                if (cacheMap.TryGetValue<ClientScriptService.ClientScriptSessionDocumentChangeListener>(requestProperty, out clientScriptSessionDocumentChangeListener))
                {
                    SoaResponse.AddParameter("DocumentIDs", Utility.ListToString(clientScriptSessionDocumentChangeListener.DocIdsModified));
                    clientScriptSessionDocumentChangeListener.Dispose();
                    cacheMap.Remove(requestProperty);
                }
                // Once the last listener is gone, the whole map is taken out of the session cache,
                // so the next attach creates a new one.
                if (cacheMap.Count == 0)
                {
                    Session.Cache.RemoveItem(CacheKey.ClientScriptDocEventListeners, true);
                    return;
                }
            }
            else
            {
                // With no map at all, an empty DocumentIDs value is returned.
                SoaResponse.AddParameter("DocumentIDs", string.Empty);
            }
        }

        [ServiceMethod("CheckAssemblyCacheKey")]
        [ServiceParameter("CacheKey", true, ServiceParameterDirection.Out)]
        private void checkAssemblyCacheKey()
        {
            ServiceUtility.RequireSession(Session);
            // The cache is per data source, not per session, so every session on the same data
            // source shares the key.
            var ic = DataSource.GetCache(Session.DataSourceName);
            Guid newGuid = Guid.NewGuid();
            Guid cacheValue;
            // Only the first caller stores its GUID; later callers get the stored value. Example:
            // call one stores G1 and returns G1; call two makes G2, TryAddItem fails and returns
            // G1 instead, so the response is G1.
            if (ic.TryAddItem<Guid>(CacheKey.UnityAPIClientAssemblyCacheKey, () => newGuid, out cacheValue))
                SoaResponse.AddParameter("CacheKey", newGuid.ToString());
            else
                SoaResponse.AddParameter("CacheKey", cacheValue.ToString());
        }

        [ServiceMethod("UpdateProjectStats")]
        [ServiceParameter("ExecutionInfoList", true, ServiceParameterDirection.In)]
        private void updateProjectStats()
        {
            ServiceUtility.RequireSession(Session);
            // Each element must hold OperationID, ExecutionCount, AverageExecutionDuration and
            // ExceptionCount. Convert.ToInt64 turns a null into 0 and throws on text that is not
            // numeric.
            foreach (Meldanix.Types.Element element in GetRequestElementList("ExecutionInfoList"))
            {
                long operationID = Convert.ToInt64(element["OperationID"]);
                ProjectVersion projectVersionByOperationID = Project.GetProjectVersionByOperationID(Session, operationID);
                // Operations with no project version are skipped without error.
                if (projectVersionByOperationID != null)
                {
                    Meldanix.Core.Unity.Metrics.ProjectStats statsForProjectVersion = Meldanix.Core.Unity.Metrics.ProjectStats.GetStatsForProjectVersion(Session, projectVersionByOperationID);
                    // The batch's counts and average duration are merged into the stored stats
                    // rather than replacing them.
                    statsForProjectVersion.MergeExecutions(Convert.ToInt64(element["ExecutionCount"]), Convert.ToInt64(element["AverageExecutionDuration"]));
                    statsForProjectVersion.MergeExceptionCounts(Convert.ToInt64(element["ExceptionCount"]));
                    // Stats are saved per element, so if a later element throws, the earlier
                    // elements stay saved.
                    statsForProjectVersion.Save();
                }
            }
        }

        [ServiceMethod("GetAllConfigurationItems")]
        [ServiceParameter("configItems", true, ServiceParameterDirection.Out)]
        private void getAllConfigurationItems()
        {
            ServiceUtility.RequireSession(Session);
            // Only global items are returned here, unlike the assembly-scoped items in
            // GetEventHandlerRecord.
            IList<UnityConfigurationItem> list = UnityConfigurationItem.GetGlobalItems(Session).ToList<UnityConfigurationItem>();
            SoaResponse.AddParameter("configItems", ToElementList(list));
        }

        /// <summary>
        /// Builds an unnamed list with one Name/Value element per item; an empty input gives an
        /// empty list.
        /// </summary>
        private global::Meldanix.Types.ElementList ToElementList(IList<UnityConfigurationItem> list)
        {
            global::Meldanix.Types.ElementList elementList = new global::Meldanix.Types.ElementList();
            foreach (UnityConfigurationItem unityConfigurationItem in list)
            {
                elementList.Add(new global::Meldanix.Types.Element
                {
                    ["Name"] = unityConfigurationItem.Name,
                    ["Value"] = unityConfigurationItem.Value
                });
            }
            return elementList;
        }

        private void checkSessionAndVerifyAutomationContext()
        {
            // Throws unless a session exists and the current context is automation.
            if (!(Session != null && UnityContext.IsAutomation))
            {
                throw new InvalidOperationException("Request is not in appropriate license context.");
            }
        }

        /// <summary>
        /// One interface with rights is enough, and the loop stops at the first match. A handler
        /// with no interfaces gets false.
        /// </summary>
        private bool hasRightsToRunScript(HandlerInfo handlerInfo)
        {
            bool result = false;
            foreach (string interfaceName in handlerInfo.Interfaces)
            {
                if (userHasScriptRights(handlerInfo.OperationID, interfaceName))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private bool userHasScriptRights(long operationID, string interfaceName)
        {
            // Interfaces in the required-settings set need a user command for this operation.
            // Example: an IClientScript handler passes only if a command lists its operation ID;
            // an IClientWorkflowScript handler passes by set membership; an interface in neither
            // set fails.
            if (_scriptInterfacesRequiredClientSideSettings.Contains(interfaceName))
            {
                //need to check all client-side, onfly-app-configured events\operations
                var scriptCommands = global::Meldanix.Core.UserCommands.UserCommandDisplayInfo.GetUnityScriptCommandsByType(Session, new string[] { interfaceName });
                var scriptCommandForCurrentScript = scriptCommands.Find(o => o.ScriptedOperationID == operationID);
                return scriptCommandForCurrentScript != null;
            }

            return ClientSideScriptInterfaces.Contains(interfaceName);
        }

        /// <summary>
        /// Produces one Type element per interface, holding its assembly-qualified name. The list
        /// is built under the static _lock, which is shared by all instances.
        /// </summary>
        private global::Meldanix.Types.ElementList getInterfaceTypesElementList(List<Type> interfaceTypes)
        {
            global::Meldanix.Types.ElementList elementList = new global::Meldanix.Types.ElementList("InterfaceTypes");
            lock (_lock)
            {
                foreach (Type type in interfaceTypes)
                {
                    global::Meldanix.Types.Element element = new global::Meldanix.Types.Element("Type");
                    element["AssemblyQualifiedName"] = type.AssemblyQualifiedName;
                    elementList.Add(element);
                }
            }
            return elementList;
        }

        /// <summary>
        /// Gets the dll and pdb bytes from the cache and records their stream IDs and lengths on a
        /// new AssemblyData element.
        /// </summary>
        private global::Meldanix.Types.Element getAssemblyDataElement(StreamedFileList streamedFiles, AssemblyInfo assemblyInfo, AssemblyCache assemblyCache)
        {
            byte[] dllBytes;
            byte[] pdbBytes;
            assemblyCache.GetAssemblyBytes(assemblyInfo, out dllBytes, out pdbBytes);
            global::Meldanix.Types.Element element = new global::Meldanix.Types.Element("AssemblyData");
            writeToStreams(streamedFiles, dllBytes, pdbBytes, element);
            return element;
        }

        /// <summary>
        /// Produces one Reference element per ID, holding its ID and name. Only ProjectSource,
        /// Binary and BinarySoaOverride assemblies also carry AssemblyData with streamed bytes;
        /// other types, such as GAC assemblies, carry only ID and Name.
        /// </summary>
        private global::Meldanix.Types.ElementList getDependencyElementList(StreamedFileList streamedFiles, List<long> assemblyReferenceIDs, AssemblyCache assemblyCache)
        {
            global::Meldanix.Types.ElementList elementList = new global::Meldanix.Types.ElementList("References");
            // The static _dependencyLock makes concurrent calls to this method run one at a time
            // across all instances.
            lock (ClientScriptService._dependencyLock)
            {
                foreach (long num in assemblyReferenceIDs)
                {
                    global::Meldanix.Types.Element element = new global::Meldanix.Types.Element("Reference");
                    element["ID"] = num;
                    AssemblyInfo assemblyInfo = assemblyCache.GetAssemblyInfo(num);
                    element["Name"] = assemblyInfo.AssemblyName;
                    if (assemblyInfo.AssemblyType == AssemblyType.ProjectSource || assemblyInfo.AssemblyType == AssemblyType.Binary || assemblyInfo.AssemblyType == AssemblyType.BinarySoaOverride)
                    {
                        element["AssemblyData"] = getAssemblyDataElement(streamedFiles, assemblyInfo, assemblyCache);
                    }
                    elementList.Add(element);
                }
            }
            return elementList;
        }

        /// <summary>
        /// Each byte array that is not null gets its own streamed file, registered in the pool and
        /// filled with the bytes. Its ID and length go into the dll/dllLength or pdb/pdbLength
        /// keys. A null pdb means the pdb keys are left out.
        /// </summary>
        private void writeToStreams(StreamedFileList streamedFiles, byte[] dllBytes, byte[] pdbBytes, global::Meldanix.Types.Element assemblyDataElement)
        {
            if (dllBytes != null)
            {
                StreamedFile streamedFile = new StreamedFile(StreamingType.ByteStreamToServer);
                // The file joins the caller's list before it is pooled and written, so
                // createReadableStreams later reopens it together with the others.
                streamedFiles.Add(streamedFile);
                StreamService.AddStreamedFileToPool(streamedFile);
                StreamService.GetStreamFromPool(streamedFile.Id.ToString(), StreamService.StreamingMode.Write).Write(dllBytes, 0, dllBytes.Length);
                assemblyDataElement["dll"] = streamedFile.Id;
                assemblyDataElement["dllLength"] = dllBytes.Length;
            }
            if (pdbBytes != null)
            {
                StreamedFile streamedFile2 = new StreamedFile(StreamingType.ByteStreamToServer);
                streamedFiles.Add(streamedFile2);
                StreamService.AddStreamedFileToPool(streamedFile2);
                StreamService.GetStreamFromPool(streamedFile2.Id.ToString(), StreamService.StreamingMode.Write).Write(pdbBytes, 0, pdbBytes.Length);
                assemblyDataElement["pdb"] = streamedFile2.Id;
                assemblyDataElement["pdbLength"] = pdbBytes.Length;
            }
        }

        /// <summary>
        /// Pairs streams with files by index, so it relies on GetStreams returning streams in the
        /// same order as streamedFiles and at least as many as there are files.
        /// </summary>
        private void createReadableStreams(StreamedFileList streamedFiles)
        {
            List<System.IO.Stream> streams = getServiceModelInstance().GetStreams(streamedFiles);
            for (int i = 0; i < streamedFiles.Count; i++)
            {
                (streamedFiles[i] as StreamedFile).Stream = streams[i];
            }
        }

        /// <summary>
        /// Static lock shared by all instances; getInterfaceTypesElementList takes it.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Separate static lock held by getDependencyElementList while it builds the reference
        /// list.
        /// </summary>
        private static object _dependencyLock = new object();

        /// <summary>
        /// Holds a script's ID, name, image IDs and help text. Everything is set in the
        /// constructor; afterwards only Name can be changed from inside the assembly, and ID only
        /// from derived types.
        /// </summary>
        private class ClientScriptInfo
        {
            public virtual long ID { get; protected set; }

            public virtual string Name { get; internal set; }

            public long ImageID { get; private set; }

            public long SmallImageID { get; private set; }

            public string HelpText { get; private set; }

            public ClientScriptInfo(long id, string name, long imageID, long smallImageID, string helpText)
            {
                ID = id;
                Name = name;
                ImageID = imageID;
                SmallImageID = smallImageID;
                HelpText = helpText;
            }
        }

        /// <summary>
        /// Records the ID of every document whose event reaches this listener into the base class's
        /// _documentIdsModified, which DetachListeners reads through DocIdsModified.
        /// </summary>
        private class ClientScriptSessionDocumentChangeListener : SessionDocumentChangeListener
        {
            public ClientScriptSessionDocumentChangeListener(Session session) : base(session) { }

            protected override void OnDocumentEventImpl(global::Meldanix.Core.Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
            {
                // Every event type, flag set and property set is recorded the same way; only the
                // document ID is kept.
                base._documentIdsModified.Add(document.ID);
            }
        }
    }
}
