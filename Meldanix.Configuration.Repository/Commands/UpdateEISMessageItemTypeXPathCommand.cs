/*
 * Serializes an update of an EIS message item type XPath by comparing its pending expression with
 * its current one and sending only the difference. A blank pending expression over a non-empty
 * current one becomes a removal flag. A pending expression that differs becomes a blob, and an
 * equal one adds nothing.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    ///     A repository command that updates an EIS message item type XPath.
    /// </summary>
    public class UpdateEISMessageItemTypeXPathCommand : UpdateCommandBase<EISMessageItemTypeXPath>
    {
        private EISMessageItemTypeXPath _eisMessageItemTypeXPath;
        /// <summary>
        /// These are the property names under which the new expression blob and the removal flag
        /// are sent.
        /// </summary>
        private const string ExpressionPropName = "_newExpressionData";
        private const string IsExpressionRemovedPropName = "_isExpressionRemoved";

        /// <summary>
        ///     Updates an EIS message item type XPath.
        /// </summary>
        /// <param name="messageItemTypeXPath">
        ///     The EIS message item type XPath to update. 
        /// </param>
        public UpdateEISMessageItemTypeXPathCommand(EISMessageItemTypeXPath messageItemTypeXPath)
            : base(RepositoryCommandType.UpdateEIMsgCommandExpression, messageItemTypeXPath, true)
        {
            _eisMessageItemTypeXPath = messageItemTypeXPath;
        }

        /// <inheritdoc cref="UpdateCommandBase{T}.SerializeOverrideAsync"/>
        protected override Task SerializeOverrideAsync(RepositoryCommandData command, EISMessageItemTypeXPath repositoryItem, CancellationToken cancelation)
        {
            var clientData = command as ClientRepositoryCommandData;

            // For example, current "/a" with pending "" sets _isExpressionRemoved, while current
            // and pending both empty send nothing.
            if (string.IsNullOrWhiteSpace(repositoryItem.PendingExpression))
            {
                if (!string.IsNullOrEmpty(repositoryItem.CurrentExpression))
                {
                    clientData.SetProperty(IsExpressionRemovedPropName, true);
                }
            }
            else if (
                !string.Equals(repositoryItem.CurrentExpression, repositoryItem.PendingExpression,
                    System.StringComparison.InvariantCulture))
            {
                // Reached only when the pending text is non-blank and differs from the current one
                // under invariant-culture comparison, for example current "/a" and pending "/b".
                using (Stream stream = Utility.StreamFromString(repositoryItem.PendingExpression))
                {
                    clientData.AddBlob(ExpressionPropName, stream);
                }
            }

            return Task.CompletedTask;
        }
    }
}
