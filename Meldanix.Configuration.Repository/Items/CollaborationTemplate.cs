/*
 * Treats a collaboration workspace template row as a repository item, with wkstemplatenum as the
 * item ID and wkstemplatename as the display name. The only behaviour is wiring: the constructor
 * passes both column names and the four static accessors to the generic base.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.CollaborationTemplate)]
    public class CollaborationTemplate : GenericRepositoryItem<cbwkstemplate>
    {
        /// <summary>
        /// The column names sent to the base match the fields that fnGetID/fnSetID and
        /// fnGetName/fnSetName use, and keeping that match is this class's only duty.
        /// </summary>
        public CollaborationTemplate(Repository repository, RepositoryItemType repositoryItemType, RepositoryItemData itemData) : base(repository, repositoryItemType, itemData, cbwkstemplate.Columns.WKSTEMPLATENUM, cbwkstemplate.Columns.WKSTEMPLATENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        #region Functions

        /// <summary>
        /// These are created once per type rather than per instance, and they are ready before the
        /// base constructor receives them.
        /// </summary>
        private static readonly System.Func<Schema.cbwkstemplate, System.Int64> fnGetID = delegate (Schema.cbwkstemplate o) { return o.wkstemplatenum; };
        private static readonly System.Action<Schema.cbwkstemplate, System.Int64> fnSetID = delegate (Schema.cbwkstemplate o, System.Int64 v) { o.wkstemplatenum = v; };

        private static readonly System.Func<Schema.cbwkstemplate, System.String> fnGetName = delegate (Schema.cbwkstemplate o) { return o.wkstemplatename; };
        private static readonly System.Action<Schema.cbwkstemplate, System.String> fnSetName = delegate (Schema.cbwkstemplate o, System.String v) { o.wkstemplatename = v; };

        #endregion
    }
}
