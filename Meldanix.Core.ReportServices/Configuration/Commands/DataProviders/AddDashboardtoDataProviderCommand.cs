/*
 * Links dashboards to data providers in one batch. The constructor turns each element of the
 * command's "data" list into an rptdashboardxprovider row. PreExecute checks rights and that every
 * referenced provider exists, throwing before anything is written, so one bad row means no row is
 * written. Execute writes the rows, audits each link from both sides and answers with the
 * refreshed dashboards. Dashboard-level rights are checked only when the session lacks the
 * ConfigurationSet product privilege, but the provider check runs for every session.
 */
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.ReportingDashboards;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
    /// <summary>
    /// Handles adding a dashboard to a data provider
    /// </summary>
    [CommandHandler( CommandType.AddDashboardToDataProvider )]
    class AddDashboardtoDataProviderCommand : CommandHandler
    {
        /// <summary>
        /// Parsed once in the constructor and read by both PreExecute and Execute, in the order the
        /// request sent them.
        /// </summary>
        private readonly List<rptdashboardxprovider> _dbObjects;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cmdData">Command data</param>
        public AddDashboardtoDataProviderCommand( Element cmdData )
            : base( cmdData )
        {
            RequireLockScope = false;

            // Anything other than an ElementList under "data" makes this cast throw, so a
            // malformed request fails at construction rather than during execution.
            ElementList dashboardxproviders = (ElementList)cmdData[ "data" ];

            _dbObjects = new List<rptdashboardxprovider>();

            foreach ( Element dbXprovider in dashboardxproviders )
            {
                _dbObjects.Add( dbXprovider.ToDataObject<rptdashboardxprovider>() );
            }
        }

        /// <summary>
        /// Perform actions prior to executing the command
        /// </summary>
        /// <param name="args">ExecuteCommandArgs</param>
        internal override void PreExecute( ExecuteCommandArgs args )
        {
            // Validate all dashboards meet validation rules before doing anything.
            if ( !Module.GetProductPrivilege( args.Session ).IsFlagSet(ProductPrivilegeFlags.ConfigurationSet) )
            {
                foreach ( rptdashboardxprovider dbXprovider in _dbObjects )
                {
                    // Each row is checked against its own dashboard, so a batch touching
                    // dashboards 7 and 9 needs write access and EditDataProviders rights on both;
                    // the first failure aborts with that dashboard's id.
                    long dashboardid = dbXprovider.dashboardnum;
                    if ( !Dashboard.CheckUserAccessLevel( args.Session, dashboardid, ItemAccessLevel.Write) || 
                        !Dashboard.CheckUserPermissions( args.Session, dashboardid, ItemXUserFlags.EditDataProviders ) )
                    {
                        throw new InsufficientPrivilegeError( ConfigLockType.Dashboard, dashboardid );
                    }
                }
            }

            // ExistsInsecure is called with the session's data source name and each row's provider
            // number; a missing provider stops the batch with an ItemNotFoundError for that
            // number.
            IDataProviderService dataProviderService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();

            foreach ( rptdashboardxprovider dbp in _dbObjects )
            {
                if ( !dataProviderService.ExistsInsecure(args.Session.DataSourceName, dbp.rptprovidernum) )
                {
                    throw new ItemNotFoundError( ConfigLockType.DataProvider, dbp.rptprovidernum );
                }
            }
        }

        /// <summary>
        /// Main method of command handler
        /// </summary>
        /// <param name="args">ExecuteCommandArgs</param>
        internal override void Execute( ExecuteCommandArgs args )
        {
            // Collects distinct dashboard numbers so each touched dashboard is serialized once;
            // rows (7,3) and (7,4) leave the single entry 7.
            HashSet<long> updatedDashboardIds = new HashSet<long>();

            foreach ( rptdashboardxprovider dbXprovider in _dbObjects )
            {
                // The dashboard and provider numbers together form the key InsertOrUpdate matches
                // the row on.
                WhereClause whereClause = new WhereClause();
                whereClause.Add( rptdashboardxprovider.Columns.DASHBOARDNUM, dbXprovider.dashboardnum );
                whereClause.Add( rptdashboardxprovider.Columns.RPTPROVIDERNUM, dbXprovider.rptprovidernum );
                args.DataAccess.InsertOrUpdate( dbXprovider, whereClause );

                // Two audit entries per row, one in the dashboard's log and one in the provider's
                // log, with the two numbers in opposite argument order.
                var dashboardArgs = new DashboardAddedDataProviderArgs( dbXprovider.dashboardnum, dbXprovider.rptprovidernum );
                DashboardLogAuditEntry.Log( args.Session, dashboardArgs, args.Context );

                var dataProviderArgs = new DataProviderAddedToDashboardArgs( dbXprovider.rptprovidernum, dbXprovider.dashboardnum );
                DataProviderLogAuditEntry.Log( args.Session, dataProviderArgs, args.Context );

                if ( !updatedDashboardIds.Contains( dbXprovider.dashboardnum ) )
                {
                    updatedDashboardIds.Add( dbXprovider.dashboardnum );
                }
            }

            ElementList dashboards = new ElementList();

            foreach ( long dashboardId in updatedDashboardIds )
            {
                // Serialization is limited to the "rptdashboardxprovider" part, and each result is
                // tagged with its dashboard number under "id".
                var dashboard = ConfigurationSerializer.SerializeDashboard( args.Session, args.DataAccess, dashboardId, new[] { "rptdashboardxprovider" } );
                dashboard[ "id" ] = dashboardId;
                dashboards.AddFast( dashboard );
            }

            // The response lists one element per distinct dashboard under "dashboards", in HashSet
            // iteration order rather than request order.
            Element resp = new Element();
            resp[ "dashboards" ] = dashboards;

            args.Result.SetResponse( this, resp );
        }
    }
}
