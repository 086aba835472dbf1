/*
 * Wraps one gateway web project row, holds the web services linked to it, and supplies the
 * per-data-source list of all projects. GetEISWebProjects hands a static loader and a cache key to
 * CoreUtility.GetDatasourceCollection; the loader's function, loadWebProjectDetails, reads the
 * full project graph through DataAccess. On production systems only, it then removes services
 * published at the lowest security level. Each removal is reported to the WSP logger, the error
 * viewer, the trace log and the Windows event log.
 */
using System.Data.SqlClient;

using Meldanix.Configuration.Repository;
using Meldanix.WorkView;
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Core.Audit.EnterpriseIntegrationServer;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Common;

using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

using DataAccess = Meldanix.Integrations.Server.DataAccess;
using EISGatewayWebService = Meldanix.Integrations.Server.EISGatewayWebService;
using EISGatewayWebServiceList = Meldanix.Integrations.Server.EISGatewayWebServiceList;
using Schema = FenteLor;
using Microsoft.Extensions.Logging;


namespace Meldanix.Integrations.Server
{
    #region EISGatewayWebProject class definition
    public class EISGatewayWebProject : DataObjectContainer<Schema.eisgwwebproject>, IDataIndexed
    {
        /// <summary>
        /// Static and shared by all projects, with loadWebProjectDetails as the function that
        /// builds the list.
        /// </summary>
        private static DatasourceLoader<EISGatewayWebProjectList> eisWebprojectLoader = new DatasourceLoader<EISGatewayWebProjectList>(loadWebProjectDetails);

        private EISGatewayWebServiceList _webServices = null;

        #region public properties

        public long ID
        {
            get { return base.dataObject.webserviceprojnum; }
        }

        public string Name
        {
            get { return base.dataObject.webprojectname; }
        }

        public string Namespace
        {            
            get { return base.dataObject.eisgwnamespace; }
        }

        public string VirtualDirectoryName
        {
            get { return base.dataObject.virtualdirname; }
        }

        public EISGatewayWebServiceList WebServices
        {
            get { return _webServices; }
        }

        public bool IsPublished
        {
            get { return base.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_Published); }
        }

        public bool IsPublishedToApplicationServer
        {
            get { return base.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_PublishedToAppServer); }
        }
        #endregion


        #region CacheKey management
        public static EISGatewayWebProjectList GetEISWebProjects(Session session)
        {
            return CoreUtility.GetDatasourceCollection<EISGatewayWebProjectList>(session.DataSourceName, eisWebprojectLoader, EISCacheKeys.EISWebProjects);
        }

        private static EISGatewayWebProjectList loadWebProjectDetails(string dataSourceName)
        {
            DataAccess dt = new DataAccess(dataSourceName);

            EISGatewayWebProjectList eisWebprojectDetails = dt.GetEISWebprojectDetails();

            var systemProps = SystemProperties.GetSystemProperties(dataSourceName);
            // Outside production the graph is returned as DataAccess built it, lowest-security
            // services included.
            if (systemProps.SystemType == SystemType.Production)
            {
                foreach (var webProject in eisWebprojectDetails)
                {
                    var filteredWebServices = new EISGatewayWebServiceList();
                    foreach (var webService in webProject.WebServices)
                    {
                        // Only the single Lowest level is blocked; services at every other level
                        // are kept.
                        var isLowestSecurityLevel = webService.SecurityLevel == SecurityLevel.Lowest;
                        if (isLowestSecurityLevel)
                        {
                            WspLogger.LogLowestSecurityServiceBlocked(dataSourceName, webProject.Name, webService.Name);
                            var message = string.Format("The WSP service '{0}/{1}' is running at Lowest security, " +
                                "which is no longer supported in Production environments. Please republish the project at a higher security level.", webProject.Name, webService.Name);

                            ErrorViewerWriter.WriteMessage(message);
                            var writer = new ContextualTraceLogWriter("None", "Web Services Publishing");
                            writer.WriteWarning(message);
                            // EventLog.WriteEntry can throw, and the failure is swallowed so that
                            // one service's warning does not stop the project list from loading.
                            try
                            {
                                System.Diagnostics.EventLog.WriteEntry("Meldanix Application Server", message, System.Diagnostics.EventLogEntryType.Warning);
                            }
                            catch (System.Exception)
                            {
                                // The message has already gone to the error viewer and the trace log.
                            }
                        }
                        else
                        {
                            filteredWebServices.Add(webService);
                        }
                    }

                    // The filtered list replaces the one DataAccess attached, so a project whose
                    // services were all blocked stays in the result with an empty service list.
                    webProject.SetWebServices(filteredWebServices);
                }
            }

            return eisWebprojectDetails;
        }
        #endregion

        /// <summary>
        /// Internal, so only code in this assembly, such as DataAccess and the loader above, can
        /// replace the service list.
        /// </summary>
        internal void SetWebServices(EISGatewayWebServiceList webservices)
        {
            _webServices = webservices;
        }
    }
    #endregion

    #region EISGatewayWebProjectList
    public class EISGatewayWebProjectList : DataObjectList<EISGatewayWebProject> { }
    #endregion
}
