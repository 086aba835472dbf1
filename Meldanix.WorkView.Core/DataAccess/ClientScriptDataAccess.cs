/*
 * Fetches rmclientscript rows and turns them into ClientScript objects by handing query execution
 * to the injected command data access, supplying the query, its parameter value and a factory that
 * wraps each row. It offers three lookups: all scripts in a data source, scripts for a screen with
 * no view, and scripts for a view. It keeps no prepared query; the filtered queries are built anew
 * on every call.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ClientScriptDataAccess : IClientScriptDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;

        private readonly IDBCommandDataAccess _dbCommandDataAccess;

        public ClientScriptDataAccess(
            IDataObjectHelper dataObjectHelper,
            IDBCommandDataAccess dbCommandDataAccess
        )
            : base()
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            Guard.VerifyArgumentNotNull(dbCommandDataAccess, "dbCommandDataAccess");
            _dataObjectHelper = dataObjectHelper;
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        /// <summary>
        /// Shared factory for all three lookups; the ClientScript is built from the row's
        /// rmclientscript data object alone.
        /// </summary>
        private ClientScript CreateClientScript(string dataSourceName, AggregateDataObject aggObj)
        {
            return new ClientScript(aggObj.GetDataObject<rmclientscript>());
        }

        public ICoreObjectList<IClientScript> GetClientScripts(string dataSourceName)
        {
            Func<AggregateDataObject, IClientScript> getClientScript = (AggregateDataObject aggObj) => this.CreateClientScript(dataSourceName, aggObj);
            return _dbCommandDataAccess.GetDataObjects<IClientScript, rmclientscript>(
                dataSourceName,
                getClientScript
            );
        }

        public ICoreObjectList<IClientScript> GetClientScriptsForScreen(string dataSourceName, long screenId)
        {
            // VIEWID is fixed to the constant 0 and SCREENID takes the single bound value, so
            // screenId 42 returns only rows with VIEWID 0 and SCREENID 42, leaving out rows of
            // screen 42 whose VIEWID is set.
            IQuery getClientScriptsForScreenQuery = Select.From<rmclientscript>().
                Where.Column(rmclientscript.Columns.VIEWID).Equals.ConstantValue(0).And.Column(rmclientscript.Columns.SCREENID).Equals.Value.EndQuery;

            Func<AggregateDataObject, ClientScript> getClientScriptForId = (AggregateDataObject aggObj) => CreateClientScript(dataSourceName, aggObj);
            return _dbCommandDataAccess.GetDataObjects<IClientScript>(
                dataSourceName,
                getClientScriptsForScreenQuery,
                getClientScriptForId,
                screenId
            );
        }



        public ICoreObjectList<IClientScript> GetClientScriptsForView(string dataSourceName, long viewId)
        {
            // Only VIEWID is filtered, bound to viewId, so the screen column plays no part, and
            // this query sets no ordering.
            IQuery getClientScriptsForViewQuery = Select.From<rmclientscript>().
                Where.Column(rmclientscript.Columns.VIEWID).Equals.Value.EndQuery;

            Func<AggregateDataObject, ClientScript> getClientScriptForId = (AggregateDataObject aggObj) => CreateClientScript(dataSourceName, aggObj);

            return _dbCommandDataAccess.GetDataObjects<IClientScript>(
                dataSourceName,
                getClientScriptsForViewQuery,
                getClientScriptForId,
                viewId
            );
        }
    }
}
