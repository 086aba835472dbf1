using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Linq;
using Meldanix.Unity.Common;
using Meldanix.Common.Core.Utility;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// One instance per data source caches handler, assembly and configuration lookups. The locks
    /// are static and shared by every instance, so lookups for different data sources also wait on
    /// each other.
    /// </summary>
    internal class AssemblyCache
    {
        string _datasource;
        private static object _handlerLock = new object();
        private static object _assemblyInfoLock = new object();
        private static object _assemblyLock = new object();
        private Dictionary<long, HandlerTypeInfo> _operationIdToHandlerTypeInfo = new Dictionary<long, HandlerTypeInfo>();
        private Dictionary<long, HandlerInfo> _operationIdToHandlerInfo = new Dictionary<long, HandlerInfo>();
        private Dictionary<string, List<HandlerInfo>> _interfaceNameToHandlerInfos = new Dictionary<string, List<HandlerInfo>>();
        private Dictionary<long, long> _assemblyIDToOperationId = new Dictionary<long, long>();
        private Dictionary<long, Assembly> _idToAssembly = new Dictionary<long, Assembly>();
        private Dictionary<long, AssemblyInfo> _idToAssemblyInfo = new Dictionary<long, AssemblyInfo>();
        private Dictionary<long, IEnumerable<UnityConfigurationItem>> _assemblyIdToConfigItemList = new Dictionary<long, IEnumerable<UnityConfigurationItem>>();
        /// <summary>
        /// Assembly content is stored in numbered chunks and must be joined in ascending
        /// SequenceNumber order.
        /// </summary>
        private static Comparison<AssemblyData> _dataSort = new Comparison<AssemblyData>(CompareAssemblyData);

        internal AssemblyCache(string datasource)
        {
            _datasource = datasource;
        }

        #region internal Assembly Methods

        /// <summary>
        /// Returns the Configuration Items scoped at a project level for a particular assembly -
        /// used to export a run time assembly
        /// </summary>
        /// <param name="assemblyID">UnityAssembly ID</param>
        /// <returns>list of scoped configuration items, or null if no items where found.</returns>
        public IEnumerable<UnityConfigurationItem> GetScopedConfigurationItems(long assemblyID)
        {
            // Configuration items share the handler lock because both caches are plain Dictionary
            // objects, which are not safe to use from several threads at once.
            lock (_handlerLock)
            {
                return GetScopedConfigurationItemsLockFirst(assemblyID);
            }
        }

        /// <summary>
        /// Returns HandlerInfo for a specific Operation from cache or db if not in cache
        /// already.
        /// </summary>
        /// <param name="operationId">operationld to find HandlerInfo for</param>
        /// <returns>HandlerInfo object for this operation</returns>
        internal HandlerInfo GetHandlerInfo(long operationId)
        {
            lock (_handlerLock)
            {
                return this.getHandlerInfoLockFirst(operationId);
            }
        }

        /// <summary>
        /// Returns HandlerInfo for an Assembly from cache or db if not in cache
        /// already.
        /// </summary>
        /// <param name="assemblyId">assemblyId to find HandlerInfo for</param>
        /// <returns>HandlerInfo object for this assembly</returns>
        internal HandlerInfo GetHandlerInfoByAssemblyID(long assemblyId)
        {
            lock (_handlerLock)
            {
                return this.getHandlerInfoByAssemblyIDLockFirst(assemblyId);
            }
        }

        /// <summary>
        /// Returns AssemblyInfo for a specific AssemblyId from cache or db if not in cache
        /// already.
        /// </summary>
        /// <param name="assemblyId">Assembly id for the assembly object being loaded</param>
        /// <returns>AssemblyInfo for this assembly</returns>
        internal AssemblyInfo GetAssemblyInfo(long assemblyId)
        {
            lock (_assemblyInfoLock)
            {
                return this.getAssemblyInfoLockFirst(assemblyId);
            }
        }

        /// <summary>
        /// Returns bytes for dll and the pdb associated with the assembly.
        /// Read the information as strings and converting it to bytes arrays took half the time, even though
        /// it violates self descriptive code by having 2 methods that do exaclty the same thing.
        /// </summary>
        /// <param name="info">Assembly info for the assembly object being loaded</param>
        /// <param name="dll">Holds dll content of the assembly</param>
        /// <param name="pdb">Holds pdb content of the assembly</param>
        internal void GetAssemblyBytes(AssemblyInfo info, out byte[] dll, out byte[] pdb)
        {
            // Byte and string reads share one lock; the byte path calls the string path's worker
            // directly so that it does not take the lock twice.
            lock (_assemblyLock)
            {
                this.getAssemblyBytesLockFirst(info, out dll, out pdb);
            }
        }

        /// <summary>
        /// Returns string contents for dll and the pdb associated with the assembly.
        /// </summary>
        /// <param name="info">Assembly info for the assembly object being loaded</param>
        /// <param name="dll">Holds dll content of the assembly</param>
        /// <param name="pdb">Holds pdb content of the assembly</param>
        internal void GetAssemblyStrings(AssemblyInfo info, out string dll, out string pdb)
        {
            lock (_assemblyLock)
            {
                this.getAssemblyStringsLockFirst(info, out dll, out pdb);
            }
        }
        #endregion

        /// <summary>
        /// The actual code which attempts to retreive the configuration items. Note that this method
        /// does the work required to do the Configuration lookups. The wrapper method GetScopedConfigurationItems
        /// handles the lock.
        /// </summary>
        /// <param name="assemblyId">UnityAssembly ID</param>
        /// <returns>list of scoped configuration items, or null if no items where found.</returns>
        private IEnumerable<UnityConfigurationItem> GetScopedConfigurationItemsLockFirst(long assemblyId)
        {
            IEnumerable<UnityConfigurationItem> items;
            // A null result is not cached, so an assembly with no items queries the database on
            // every call.
            if (_assemblyIdToConfigItemList.TryGetValue(assemblyId, out items))
            {
                return items;
            }

            var configItemDA = new ConfigurationItemDataAccess(_datasource);
            items = configItemDA.GetConfigurationItemsForScriptAssembly(assemblyId);
            if (items != null)
            {
                _assemblyIdToConfigItemList.Add(assemblyId, items);
            }
            return items;
        }

        /// <summary>
        /// Every call queries the database before looking in the cache, so a cache hit still pays
        /// for the query. Only the first row is used: either the cached entry or one newly built
        /// from that row.
        /// </summary>
        private HandlerInfo getHandlerInfoLockFirst(long operationId)
        {
            HandlerInfo hi = null;
            HandlerDataAccess hda = new HandlerDataAccess(_datasource);
            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> handlerInfos = hda.GetHandlerInfo(operationId);
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject resultAggDataObj in handlerInfos)
            {
                FenteLor.unityhandler uh = resultAggDataObj.GetDataObject<FenteLor.unityhandler>();
                FenteLor.unityhandlercat uhc = resultAggDataObj.GetDataObject<FenteLor.unityhandlercat>();
                FenteLor.unityscriptedoper ush = resultAggDataObj.GetDataObject<FenteLor.unityscriptedoper>();

                if (_operationIdToHandlerInfo.TryGetValue(operationId, out hi))
                {
                    break;
                }

                hi = new HandlerInfo();
                hi.AssemblyID = uh.unityassemblynum;
                hi.HandlerID = uh.unityhandlernum;
                hi.ClassName = uh.qualifyclassname;
                hi.OperationID = operationId;
                hi.DefaultDiagnosticLevel = ush.defaultdxlvl;
                // Only the first row's interface is recorded, even if the handler implements more
                // than one.
                hi.Interfaces.Add(uhc.interfacename);

                List<HandlerInfo> handlerInfoList;
                if (!_interfaceNameToHandlerInfos.TryGetValue(uhc.interfacename, out handlerInfoList))
                {
                    handlerInfoList = new List<HandlerInfo>();
                    _interfaceNameToHandlerInfos.Add(uhc.interfacename, handlerInfoList);
                }
                // Nothing in this class ever removes entries, so this list grows by one whenever
                // an operation's info is rebuilt.
                handlerInfoList.Add(hi);

                if (!_assemblyIDToOperationId.ContainsKey(uh.unityassemblynum))
                {
                    _assemblyIDToOperationId.Add(uh.unityassemblynum, operationId);
                }

                else
                {
                    // The latest operation looked up for an assembly replaces any earlier mapping.
                    _assemblyIDToOperationId[uh.unityassemblynum] = operationId;
                }
                // Add throws on a duplicate key; this is safe only because the cache was checked
                // above under the same lock.
                _operationIdToHandlerInfo.Add(operationId, hi);
                break;
            }

            // Returns null when the database yields no rows.
            return hi;
        }

        private HandlerInfo getHandlerInfoByAssemblyIDLockFirst(long assemblyId)
        {
            HandlerInfo hi = null;
            long operationId;

            if (_assemblyIDToOperationId.TryGetValue(assemblyId, out operationId))
            {
                if (_operationIdToHandlerInfo.TryGetValue(operationId, out hi))
                {
                    return hi;
                }
                else
                {
                    // A mapping whose operation is no longer cached is dropped, so it can be
                    // rebuilt from the database.
                    _assemblyIDToOperationId.Remove(assemblyId);
                }
            }

            HandlerDataAccess hda = new HandlerDataAccess(_datasource);

            IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> handlerInfos = hda.GetHandlerInfoByAssemblyID(assemblyId);
            foreach (Meldanix.Data.StaticQuery.AggregateDataObject resultAggDataObj in handlerInfos)
            {
                FenteLor.unityhandler uh = resultAggDataObj.GetDataObject<FenteLor.unityhandler>();
                FenteLor.unityhandlercat uhc = resultAggDataObj.GetDataObject<FenteLor.unityhandlercat>();
                FenteLor.unityscriptedoper ush = resultAggDataObj.GetDataObject<FenteLor.unityscriptedoper>();
                // The operation ID here comes from the row itself rather than from the caller,
                // unlike the lookup by operation.
                long opId = ush.unityopernum;

                if (_operationIdToHandlerInfo.TryGetValue(opId, out hi))
                {
                    break;
                }

                hi = new HandlerInfo();
                hi.AssemblyID = uh.unityassemblynum;
                hi.HandlerID = uh.unityhandlernum;
                hi.ClassName = uh.qualifyclassname;
                hi.OperationID = opId;
                hi.DefaultDiagnosticLevel = ush.defaultdxlvl;
                hi.Interfaces.Add(uhc.interfacename);

                List<HandlerInfo> handlerInfoList;
                if (!_interfaceNameToHandlerInfos.TryGetValue(uhc.interfacename, out handlerInfoList))
                {
                    handlerInfoList = new List<HandlerInfo>();
                    _interfaceNameToHandlerInfos.Add(uhc.interfacename, handlerInfoList);
                }
                handlerInfoList.Add(hi);

                if (!_assemblyIDToOperationId.ContainsKey(assemblyId))
                {
                    _assemblyIDToOperationId.Add(assemblyId, opId);
                }
                else
                {
                    _assemblyIDToOperationId[assemblyId] = opId;
                }
                _operationIdToHandlerInfo.Add(opId, hi);
                break;
            }

            return hi;
        }

        private AssemblyInfo getAssemblyInfoLockFirst(long assemblyId)
        {
            AssemblyInfo ai;
            if (_idToAssemblyInfo.TryGetValue(assemblyId, out ai))
            {
                return ai;
            }

            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(_datasource);
            ai = aida.GetAssemblyInfo(assemblyId);

            if (ai != null)
            {
                // Keyed by the ID the record returns, which is assumed to equal the requested ID;
                // otherwise later lookups miss the cache.
                _idToAssemblyInfo.Add(ai.ID, ai);
            }

            return ai;
        }

        private void getAssemblyBytesLockFirst(AssemblyInfo info, out byte[] dll, out byte[] pdb)
        {
            string dllString;
            string pdbString;

            this.getAssemblyStringsLockFirst(info, out dllString, out pdbString);
            // Each Base64 text is decoded as a whole after the chunks are joined; a single chunk
            // may not be valid Base64 on its own.
            dll = Convert.FromBase64String(dllString);
            pdb = Convert.FromBase64String(pdbString);            
        }

        private void getAssemblyStringsLockFirst(AssemblyInfo info, out string dll, out string pdb)
        {
            var assemblyDataDataAccess = new AssemblyDataDataAccess(_datasource);
            // The chunks are read from the database on every call and are never cached, unlike the
            // metadata.
            var dataList = assemblyDataDataAccess.GetAssemblyData(info.ID).ToList();
            dataList.Sort(_dataSort);

            // Sizing each builder to the sum of its chunk lengths avoids regrowing while
            // appending.
            var dllSB = new StringBuilder(dataList.Where(uad => uad.DataType == AssemblyContentType.Dll)
                .Sum(s => s.Data.Length));
            var pdbSB = new StringBuilder(dataList.Where(uad => uad.DataType == AssemblyContentType.Pdb)
                .Sum(s => s.Data.Length));
            foreach (var data in dataList)
            {
                switch (data.DataType)
                {
                    case AssemblyContentType.Dll:
                        dllSB.Append(data.Data);
                        break;
                    case AssemblyContentType.Pdb:
                        pdbSB.Append(data.Data);
                        break;
                    default:
                        // Any content type other than Dll or Pdb fails the whole load instead of
                        // being ignored.
                        throw new InvalidOperationException("Invalid Assembly Content Type: " + data.DataType);
                }
            }

            dll = dllSB.ToString();
            pdb = pdbSB.ToString();

            // The hash is checked after the text is built, so a mismatch throws before the caller
            // receives anything.
            this.verifyAssembly(info, dll);
        }
        private void verifyAssembly(AssemblyInfo info, string dll)
        {
            // AppletSupplement assemblies skip the hash check entirely.
            if (info.AssemblyType != AssemblyType.AppletSupplement)
            {
                byte[] hashes = Meldanix.Common.Core.Utility.HashingUtility.HashToSHA512(Convert.FromBase64String(dll));
                // A null hash becomes an empty string, which matches only if the stored HashCode
                // is also empty.
                string hashBase64 = hashes == null ? string.Empty : Convert.ToBase64String(hashes);
                // An ordinal comparison is used because Base64 text is case-sensitive.
                if (string.Compare(hashBase64, info.HashCode, StringComparison.Ordinal) != 0)
                {
                    throw new InvalidOperationException("Assembly is corrupt: " + info.AssemblyName);
                }
            }
        }

        private static int CompareAssemblyData(AssemblyData uad1, AssemblyData uad2)
        {
            return uad1.SequenceNumber.CompareTo(uad2.SequenceNumber);
        }
    }
}
