/*
 * Runs autofill, dataset and WorkView lookups inside the child AppDomain that EISDomainManager
 * creates, as a remote object the parent domain calls through a proxy. The static constructor sets
 * three provider directories beside the domain's base directory and then creates or empties them,
 * so dll files that handlers write start fresh in each new domain. EISDomainManager copies in the
 * parent's connection strings through AddConnectionStrings before it hands out the executor. Each
 * Get method wraps its inputs in handler-specific args, runs the handler, and returns the
 * ResultSet that the handler filled.
 */
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Internal class used to provide a well-known object accessible in the child AppDomain to the EIS Manager
    /// </summary>
    internal class EISDataServicesExecutor:MarshalByRefObject
    {
        #region static members

        private const string EIS_AUTOFILL_PATH = @"ExternalEISProviders\AutoFill";
        private const string EIS_DATASET_PATH = @"ExternalEISProviders\DataSet";
        private const string EIS_WORKVIEW_PATH = @"ExternalEISProviders\WorkView";
        private static string[] _eisProviderPaths;

        /// <summary>
        /// Order matters: RefreshEISDirectories iterates _eisProviderPaths, which only
        /// InitializeEISDirectories sets.
        /// </summary>
        static EISDataServicesExecutor()
        {
            InitializeEISDirectories();
            RefreshEISDirectories();
        }
        #endregion
        #region member data

        public static string EISAutoFillDir { get; private set; }
        public static string EISDataSetDir { get; private set; }
        public static string EISWorkViewDir { get; private set; }

        #endregion

        /// <summary>
        /// Connection strings arrive as SerializableConnectionString because they must cross the
        /// domain boundary; here they are rebuilt as ConnectionStringSettings and registered with
        /// DataSource in this domain.
        /// </summary>
        internal void AddConnectionStrings(List<SerializableConnectionString> serializedConnectionStrings)
        {
            Guard.VerifyArgumentNotNull(serializedConnectionStrings, "SerializedConnectionStrings");

            ConnectionStringSettingsCollection connections = new ConnectionStringSettingsCollection();

            foreach (SerializableConnectionString serializedConnectionString in serializedConnectionStrings)
            {
                connections.Add(new ConnectionStringSettings(serializedConnectionString.Name, serializedConnectionString.ConnectionString, serializedConnectionString.Provider));
            }
            Meldanix.Core.DataSource.AddConnectionStrings(connections);
        }

        /// <summary>
        /// Calls the AutoFill handler to request the keyset data.
        /// </summary>
        internal List<Dictionary<long, string>> GetKeysetData(string datasourceName, long keysetId, string primaryValue, string primaryKeywordName, long primaryKeytypeId)
        {
            IEISDataServiceHandler handler = new AutoFillKeysetHandler();
            AutoFillKeysetHandlerArgs arguments = new AutoFillKeysetHandlerArgs(keysetId, primaryValue, primaryKeywordName, primaryKeytypeId);
            handler.ExecuteDataService(datasourceName, arguments);
            // ResultSet starts as an empty list in the args constructor, so this returns that
            // empty list if the handler does not replace it.
            return arguments.ResultSet;
        }

        /// <summary>
        /// Calls the DataSet handler to request DataSet values.
        /// </summary>
        internal string[] GetExternalDataSetValues(string datasourceName, long keytypeId, string searchValue, double cleanupInterval)
        {
            IEISDataServiceHandler handler = new KeywordDatasetHandler(cleanupInterval);
            KeywordDatasetHandlerArgs arguments = new KeywordDatasetHandlerArgs(keytypeId, searchValue);
            handler.ExecuteDataService(datasourceName, arguments);
            // Unlike the autofill args, KeywordDatasetHandlerArgs leaves ResultSet unset, so this
            // returns null if the handler does not assign it.
            return arguments.ResultSet;
        }

        /// <summary>
        /// Calls the WorkView handler to request WorkView Class Filter values.
        /// </summary>
        internal ElementList GetWorkViewExternalClassesFilterValues(string datasourceName, long filterId, ElementList wvConstraints)
        {
            IEISDataServiceHandler handler = new WorkViewExternalClassHandler();
            WorkViewExternalClassHandlerArgs arguments = new WorkViewExternalClassHandlerArgs(filterId, wvConstraints);
            handler.ExecuteDataService(datasourceName, arguments);
            return arguments.ResultSet;
        }

        /// <summary>
        /// Prevent auto leasing
        /// </summary>
        /// <returns>null, so the object is never released by its lease.</returns>
        public override object  InitializeLifetimeService()
        {
            return null;
        }

        #region private helpers

        private static void InitializeEISDirectories()
        {
            DirectoryInfo currdir = System.IO.Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            // Example: if GetParent yields C:\Svc, the autofill directory is
            // C:\Svc\ExternalEISProviders\AutoFill.
            EISAutoFillDir = string.Format(@"{0}\{1}", currdir.FullName, EIS_AUTOFILL_PATH);
            EISDataSetDir = string.Format(@"{0}\{1}", currdir.FullName, EIS_DATASET_PATH);
            EISWorkViewDir = string.Format(@"{0}\{1}", currdir.FullName, EIS_WORKVIEW_PATH);
            _eisProviderPaths = new string[] { EISAutoFillDir, EISDataSetDir, EISWorkViewDir };
        }

        private static void RefreshEISDirectories()
        {
            // One try block covers the whole loop, so the first exception ends the pass and any
            // later directories are neither created nor emptied.
            try
            {
                foreach (string path in _eisProviderPaths)
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        // Only top-level files are deleted; subdirectories and their contents are
                        // left in place.
                        foreach (string file in Directory.GetFiles(path))
                        {
                            File.Delete(file);
                        }
                    }
                }
            }
            catch
            {
                //could not delete some files, proceeding.
            }
        }
        #endregion
   }
}
