/*
 * Supplies the defaults for a new Generate Document Packet action and declares that the task type
 * supports property bags. The defaults leave the template and document type unset as ItemID.None,
 * turn off every override and the client display flag, and start with empty keyword ID and value
 * arrays, which ValidationService and the report later read.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// The ConfigurationService for the "Generate Document Packet" action task type.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor(s)

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion

        #region Public/Protected Methods

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set(
                "Template",
                ItemID.None);

            args.Configuration.Set(
                "DocTypeID",
                ItemID.None);

            args.Configuration.Set(
                "DocTypeOverride",
                false);

            args.Configuration.Set(
                "FileTypeOverride",
                false);

            args.Configuration.Set(
                "FileType",
                16L);

            args.Configuration.Set(
                "DisplayClientConfig",
                false);

            args.Configuration.Set(
                "DocHandleProp",
                string.Empty);

            // The keyword arrays start empty and of equal length (0 and 0), which keeps them
            // aligned for the index-by-index pairing in the report.
            args.Configuration.Set(
                "KeywordTypeIDs",
                new ItemID[0]);

            args.Configuration.Set(
                "KeywordValues",
                new string[0]);
        }
        #endregion
    }
}
