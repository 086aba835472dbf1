using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access route for provider and proxy assignments.
    /// </summary>
    internal class ProviderXProxyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="ProviderXProxyDataAccess"/>.
        /// </summary>
        /// <param name="datasource">Datasource name</param>
        /// <example>New data access call</example>
        internal ProviderXProxyDataAccess(string datasource) : base(datasource) { }

        /// <summary>
        /// Creates a new instance of <see cref="ProviderXProxyDataAccess"/>.
        /// </summary>
        /// <param name="session"><see cref="Session"/> object.</param>
        /// <example>New data access call</example>
        internal ProviderXProxyDataAccess(Session session) : base(session.DataSourceName) => _session = session;

        /// <summary>
        /// Stays null for instances built from a datasource name; then no session is attached for
        /// logging.
        /// </summary>
        private Session _session;
        protected Session Session => _session;
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // for PHI logging purposes
            if (_session != null)
                obj.SessionObject = _session;
        }

        /// <summary>
        /// Gets the providers for one proxy user
        /// </summary>
        internal ProviderXProxyList GetProvidersForProxy(long proxyUserID)
        {
            // Returns every provider assignment whose proxy is the given user; no matches give an
            // empty list.
            return _getProvidersForProxy
                .ExecuteListAs<ProviderXProxyList>(NewDataOperation(), proxyUserID);
        }

        private static IQuery _getProvidersForProxy = Select
            .From<providerxproxy>()
            .Where.Column(providerxproxy.Columns.PROXYUSERNUM).Equals.Value
            .EndQuery;
    }
}
