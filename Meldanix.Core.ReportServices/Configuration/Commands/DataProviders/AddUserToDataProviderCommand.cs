/*
 * Grants or updates user access rows on a single data provider. The constructor reads the provider
 * id from "ID" and parses each "data" element into an rptdataproviderxuser row. PreExecute
 * requires FullControl on that provider and rejects the batch if any row names a different
 * provider number, so the permission check covers every row Execute writes. Execute upserts each
 * row keyed on provider, user type and user number, and audits the grant and each of its columns.
 * It then updates the provider's modification date and returns the provider serialized with its
 * user rows.
 */
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.ReportingDashboards;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
    [CommandHandler( CommandType.AddUserToDataProvider )]
    class AddUserToDataProviderCommand : CommandHandler
    {
        private readonly List<rptdataproviderxuser> _dbObjects;
        /// <summary>
        /// Provider id taken from the request; every row must carry this same number.
        /// </summary>
        private readonly long _dataProviderID;

        public AddUserToDataProviderCommand( Element cmdData )
            : base( cmdData )
        {
            RequireLockScope = false;

            // Convert.ToInt64 throws on a non-numeric "ID", so a bad request fails at
            // construction.
            _dataProviderID = Convert.ToInt64( cmdData[ "ID" ] );
            ElementList users = (ElementList)cmdData[ "data" ];
            _dbObjects = new List<rptdataproviderxuser>();

            foreach ( Element xuser in users )
            {
                _dbObjects.Add( xuser.ToDataObject<rptdataproviderxuser>() );
            }
        }

        internal override void PreExecute( ExecuteCommandArgs args )
        {
            // The rows are written by their own provider numbers, which must be the provider the
            // user has full control of.
            if ( !ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().CheckUserPermissions( args.Session, _dataProviderID, DataProviderXUserFlags.FullControl )
                || _dbObjects.Any( dbObj => dbObj.rptprovidernum != _dataProviderID ) )
            {
                // A row for provider 12 inside a request whose "ID" is 11 trips this check even
                // when the user has full control of 11.
                throw new InsufficientPrivilegeError( Strings.GetString( "STR_RS_NO_PRIV_TO_DATA_PROVIDER" ) );
            }
        }

        internal override void Execute( ExecuteCommandArgs args )
        {
            foreach ( rptdataproviderxuser dbObj in _dbObjects )
            {
                WhereClause whereClause = new WhereClause();
                whereClause.Add( rptdataproviderxuser.Columns.RPTPROVIDERNUM, dbObj.rptprovidernum );
                whereClause.Add( rptdataproviderxuser.Columns.USERTYPE, dbObj.usertype );
                whereClause.Add( rptdataproviderxuser.Columns.USERNUM, dbObj.usernum );
                args.DataAccess.InsertOrUpdate( dbObj, whereClause );

                // This first entry has a null column and value and records the grant itself; the
                // loop below adds one entry per column.
                var argsAccessGranted = new DataProviderAccessGrantedArgs(_dataProviderID, dbObj.usernum, dbObj.usertype, null, null);
                DataProviderLogAuditEntry.Log(args.Session, argsAccessGranted, args.Context);

                // One audit entry per column in the row's ColumnValues, so a row with three
                // columns yields three column entries plus the grant entry.
                foreach ( ColumnValue columnValue in dbObj.ColumnValues )
                {
                    object newValue = columnValue.Value;
                    // The Flags value needs to be a typed enum for the Audit output.
                    if ( columnValue.ColumnName == dashboardxuser.Columns.FLAGS )
                    {
                        // The value is converted to Int64 and cast, so a stored 5 is logged as the
                        // DataProviderXUserFlags value 5 instead of a bare number.
                        newValue = (DataProviderXUserFlags)Convert.ToInt64( columnValue.Value );
                    }

                    var argsColumnChanged = new DataProviderAccessGrantedArgs( _dataProviderID, dbObj.usernum, dbObj.usertype, columnValue.ColumnName, newValue );
                    DataProviderLogAuditEntry.Log(args.Session, argsColumnChanged, args.Context);
                }
            }

            // Runs once after all rows have been written, not once per row.
            args.DataAccess.UpdateDataProviderModificationDate_Old(_dataProviderID);

            args.Result.SetResponse( this, ConfigurationSerializer.SerializeDataProvider( args.Session, args.DataAccess, _dataProviderID, new[] { "rptdataproviderxuser" } ) );
        }
    }
}
