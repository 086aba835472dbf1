/*
 * Yields one ECommerceStoreElement location per store that uses the script, keyed by store number
 * and name.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ECommerceScriptStrategy : ScriptLookupStrategy
    {
        public ECommerceScriptStrategy(Session session) : base(session) 
        {}

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<FenteLor.ecstore> stores = GetStores(scriptID);
            foreach (FenteLor.ecstore store in stores)
            {
                yield return new ScriptLocation(LocationType.ECommerceStoreElement, store.ecstorenum, store.ecstorename);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply stores; this version queries through a new data-access
        /// object built from the session's data source name on each call.
        /// </summary>
        protected virtual IEnumerable<FenteLor.ecstore> GetStores(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetECommerceStoresUsingScript(scriptID);
        }
    }
}
