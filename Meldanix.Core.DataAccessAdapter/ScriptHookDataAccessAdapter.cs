namespace Meldanix.Core.DataAccessAdapter
{
    using System;
    using Meldanix;
    using Meldanix.Core;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;
    using Meldanix.Types;
    using core = Meldanix.Core;
    using data = Meldanix.Data;
    using dataLegacy = Meldanix.Data.Legacy;
    using schema = FenteLor;

    /// <summary>
    /// Class that implements the operations for Data Access.
    /// </summary>
    internal class ScriptHookDataAccessAdapter : IScriptHookDataAccess
    {
        private string _dataSourceName;
        private IScriptHookContext _context;

        /// <summary>
        /// Initializes a new instance of the ScriptHookDataAccessAdapter class.
        /// </summary>
        /// <param name="dataSourceName">The name of the database to connect to.</param>
        internal ScriptHookDataAccessAdapter(string dataSourceName, IScriptHookContext context)
        {
            this._dataSourceName = dataSourceName;
            this._context = context;
        }

        /// <summary>
        /// Gets all the scripts associated with an unity operation ID.
        /// </summary>
        /// <param name="id">Unity operation ID.</param>
        public ScriptHookList GetScriptHooksFromUnityOperationID(long id)
        {
            // IDs of zero or less are rejected before any query is run.
            if (id <= 0)
            {
                throw new ArgumentException($"Unity Operation ID must be greater than 0.", nameof(id));
            }

            // The conversion is given only the data source name, with no session.
            return this._context.GetScriptHooksFromUnityOperationID(id)
                .ConvertTo<vbscripthooks, ScriptHookList>(this._dataSourceName);
        }
    }
}
