/*
 * Answers a WorkView external class filter request. It finds or writes the filter's assembly file
 * once per data source and filter id, passes the path to WorkViewExternalClassFilterEISDataSource
 * and stores the returned ElementList on the args. The path cache is static, case-insensitive and
 * guarded by _wvLock, so all handler instances share it.
 */
using System;
using System.Activities;
using System.ComponentModel.Design;
using System.Linq;
using System.IO;
using System.Configuration;
using Meldanix.Core;
using System.Collections.Generic;
using System.Diagnostics;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Integrations.Server
{
    internal class WorkViewExternalClassHandler : IEISDataServiceHandler
    {
        private static Dictionary<string, string> _wvFilterIdToPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private static Object _wvLock = new Object();

        #region IEISDataServiceHandler

        public void ExecuteDataService(string datasourceName, EventArgs args)
        {
            // Args of any other type are ignored and leave no result set.
            WorkViewExternalClassHandlerArgs eisArgs = args as WorkViewExternalClassHandlerArgs;
            if (eisArgs != null)
            {
                var userConstraints = eisArgs.UserConstraints;
                long filterId = eisArgs.FilterId;

                //Get the cache-key for the DataSourcekey
                string wvKey = datasourceName + filterId.ToString();

                // The key is the data source name followed by the filter id, so Prod and 42 give
                // Prod42; it keys both the path cache here and the type cache in the data source
                // class.
                string wvDllPath = GetWorkViewDllInfo(filterId, datasourceName, wvKey, EISDataServicesExecutor.EISWorkViewDir);
                WorkViewExternalClassFilterEISDataSource wvExternalClassFilterDataSource = new WorkViewExternalClassFilterEISDataSource();
                var wvAttributeList = wvExternalClassFilterDataSource.GetWVAttributesValuesFromWFDll(wvKey, userConstraints, wvDllPath, filterId);
                eisArgs.ResultSet = wvAttributeList;
            }
        }

        /// <summary>
        /// Get the Work View Info with respect to the Parameterized data source for the Filter
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="datasourceName"></param>
        /// <param name="wvKey"></param>
        /// <param name="eisWorkViewDir"></param>
        /// <returns></returns>
        private static string GetWorkViewDllInfo(long filterId, string datasourceName, string wvKey, string eisWorkViewDir)
        {
            string dllpath = string.Empty;
            bool found;
            // The cache is read under the lock, then checked again under a second lock before
            // fetching, so only one caller fetches and adds each key; Add would throw on a
            // duplicate.
            lock (_wvLock)
            {
                found = _wvFilterIdToPath.TryGetValue(wvKey, out dllpath);
            }
            if (!found)
            {
                //search in a thread safe way
                lock (_wvLock)
                {
                    if (!_wvFilterIdToPath.TryGetValue(wvKey, out dllpath))
                    {
                        //download the file
                        GetWorkViewExternalClassAssembly(filterId, datasourceName, eisWorkViewDir, out dllpath);

                        if (string.IsNullOrEmpty(dllpath))
                        {
                            throw new Exception(string.Format("Configuration error: Invalid or missing WorkView External Class Dll for Filter: {0}.", filterId));
                        }

                        //Log the successful discovery of the dll
                        _wvFilterIdToPath.Add(wvKey, dllpath);

                        // Logged only the first time a key is resolved in this process.
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, string.Format("Found Dll for WorkView External Class Filter {0}", filterId));
                    }
                }
            }
            return dllpath;
        }

        #endregion 

        /// <summary>
        /// Reads the workview filter dll from the table
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="datasourceName"></param>
        /// <param name="workViewDirectory"></param>
        /// <param name="dllpath"></param>
        private static void GetWorkViewExternalClassAssembly(long filterId, string datasourceName, string workViewDirectory, out string dllpath)
        {
            byte[] AssemblyContent = null;
            
            EISEventDataManager eisDataManager = new EISEventDataManager(datasourceName);
            eisDataManager.GetEISAssembly(EISEventDataManager.EISProviderType.WorkViewExternalClass, filterId, datasourceName, out AssemblyContent);

            if (AssemblyContent == null)
            {
                throw new Exception(string.Format("Cannot find assembly for the WorkView External Class Filter {0}", filterId));
            }
            
            // For directory D, data source Prod and filter 42 this gives
            // D\Prod_WorkViewExternalFilter42.dll.
            dllpath = string.Format(@"{0}\{1}_WorkViewExternalFilter{2}.dll", workViewDirectory, datasourceName, filterId);
            //write the file if required:
            if (!System.IO.File.Exists(dllpath))
            {
                // A file already at the path is reused as it is; only a missing file is written
                // from the fetched bytes.
                System.IO.File.WriteAllBytes(dllpath, AssemblyContent);
            }
        }
    }
}
