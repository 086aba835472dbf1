/*
 * Supplies the defaults for a new publish action: message type 0, the "<message_id>" holder name,
 * and every include flag off except including the current document, which follows the task's
 * content types.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    internal class ConfigurationService
        : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// Same text as the send-to-broker action's default message-ID name, but kept as a separate
        /// constant.
        /// </summary>
        private const string DEFAULTPROPERTYNAME = "<message_id>";

        public ConfigurationService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Returning true declares that this action uses property bags.
        /// </summary>
        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set("eismsgtypenum", 0L);
            args.Configuration.Set(Common.MessageIDHolderPropName, DEFAULTPROPERTYNAME);
            args.Configuration.Set(Common.IncludeWorkflowProperties, false);
            // True only when the content types include Document. Example: a Folder-only task
            // starts with false, a Document task with true.
            args.Configuration.Set(Common.IncludeCurrentDocument, args.Context.ContentTypes.Contains(WorkItemType.Document));
            args.Configuration.Set(Common.IncludeCurrentDocPop, false);
            args.Configuration.Set(Common.IncludeCurrentBase64, false);
            args.Configuration.Set(Common.IncludeRelatedDocuments, false);
            args.Configuration.Set(Common.IncludeRelatedDocPop, false);
            args.Configuration.Set(Common.IncludeRelatedBase64, false);
            args.Configuration.Set(Common.IgnoreMissingKeywordTypesOnDocument, false);
        }
    }
}
