/*
 * Exposes an application server gateway row as a repository item, with appservgatewaynum as its ID
 * and appservgatewayname as its name. The class carries its item type in the attribute, and each
 * instance gets the same static getter and setter delegates through the base constructor.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.AppServerGateway)]
    public class AppServerGateway : GenericRepositoryItem<appservergateway>
    {
        /// <summary>
        /// The ID and name column constants must refer to the same fields that the delegates below
        /// read and write.
        /// </summary>
        public AppServerGateway(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repository, repositoryItemType, itemData, appservergateway.Columns.APPSERVGATEWAYNUM, appservergateway.Columns.APPSERVGATEWAYNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region

        /// <summary>
        /// The delegates are static, so one set serves all gateways, and they only touch the two
        /// fields of the row they are given.
        /// </summary>
        private static readonly System.Func<Schema.appservergateway, System.Int64> fnGetID = delegate (Schema.appservergateway o) { return o.appservgatewaynum; };
        private static readonly System.Action<Schema.appservergateway, System.Int64> fnSetID = delegate (Schema.appservergateway o, System.Int64 v) { o.appservgatewaynum = v; };

        private static readonly System.Func<Schema.appservergateway, System.String> fnGetName = delegate (Schema.appservergateway o) { return o.appservgatewayname; };
        private static readonly System.Action<Schema.appservergateway, System.String> fnSetName = delegate (Schema.appservergateway o, System.String v) { o.appservgatewayname = v; };

        #endregion
    }
}
