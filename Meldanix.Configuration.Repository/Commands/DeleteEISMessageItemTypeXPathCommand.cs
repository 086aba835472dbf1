using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     A repository command that deletes an EIS message item type XPath.
    /// </summary>
    public class DeleteEISMessageItemTypeXPathCommand : DeleteCommandBase<EISMessageItemTypeXPath>
    {
        private EISMessageItemTypeXPath _xpath;
        private EISMessageItemType _parentMsgItemType;

        /// <summary>
        ///     Deletes an EIS message item type XPath.
        /// </summary>
        /// <param name="xpath">
        ///     The EIS message item type XPath to delete.
        /// </param>
        public DeleteEISMessageItemTypeXPathCommand(EISMessageItemTypeXPath xpath)
            : base(RepositoryCommandType.DeleteEIMsgCommandExpression, string.Empty, xpath)
        {
            _xpath = xpath;
            // The parent is captured at construction so it is still reachable once the XPath is
            // deleted.
            _parentMsgItemType = xpath.EISMessageItemType;
        }

        /// <summary>
        ///     The item ID of the EIS message item type XPath to delete.
        /// </summary>
        public ItemID XPathID
        {
            get { return _xpath.ID; }
        }

        /// <summary>
        ///     The EIS message item type XPath to delete.
        /// </summary>
        public EISMessageItemTypeXPath XPath
        {
            get { return _xpath; }
        }

        /// <inheritdoc/>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only this XPath's ID is reported deleted; the parent is not.
            yield return _xpath.ID;
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The parent message item type and its ancestors are reported dirty because they lose
            // a child XPath.
            return ReturnItemAndParentsAsync(_parentMsgItemType, cancellation);
        }

        /// <inheritdoc/>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMessageItemTypeXPath xpath, CancellationToken cancellation)
        {
            // The repository argument is unused; deletion works from the XPath alone.
            return EISMessageItemTypeXPath.DeleteAsync(xpath);
        }

        /// <inheritdoc/>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemTypeXPath xpath, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(xpath);
        }
    }
}
