/*
 * Lists which repository items a set-portfolio-and-template action depends on when it is exported,
 * and remaps its stored item IDs on import. Export follows the same FromKeyword switch as the
 * report. In keyword mode, the keyword type is exported in place of the folder template.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate
{
	internal class ImportExportService : ImportExportServiceBase
	{
		public ImportExportService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Yields at most two IDs, and any key holding ItemID.None is skipped. For example, with a
		/// portfolio type set and FromKeyword true, the portfolio type and keyword type IDs are
		/// yielded and the folder template is not.
		/// </summary>
		public override global::System.Collections.Generic.IEnumerable<global::Meldanix.Common.Core.Configuration.ItemID> GetAdditionalItemsForExport(string dataSourceName, global::Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
            ItemID portfolioTypeID;
			TaskConfigurationExtensionMethods.TryGetValue(configuration, "PortfolioTypeID", out portfolioTypeID);
			if (portfolioTypeID != ItemID.None)
			{
				yield return portfolioTypeID;
			}
			bool fromKeyword;
			configuration.TryGetValue("FromKeyword", out fromKeyword);
			if (fromKeyword)
			{
				ItemID keywordTypeID;
				TaskConfigurationExtensionMethods.TryGetValue(configuration, "KeywordTypeID", out keywordTypeID);
				if (keywordTypeID != ItemID.None)
				{
					yield return keywordTypeID;
				}
				// Ends the sequence so that a folder template left in the configuration is not
				// exported while keyword mode is on.
				yield break;
			}
			ItemID folderTemplateID;
			TaskConfigurationExtensionMethods.TryGetValue(configuration, "FolderTemplateID", out folderTemplateID);
			if (folderTemplateID != ItemID.None)
			{
				yield return folderTemplateID;
			}
		}

		/// <summary>
		/// All three keys are remapped whatever the FromKeyword mode is, so IDs kept for the
		/// inactive mode are updated too.
		/// </summary>
		public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
		{
			UpdateConfiguration(configuration, mappings, updatedConfiguration, "PortfolioTypeID");
			UpdateConfiguration(configuration, mappings, updatedConfiguration, "KeywordTypeID");
			UpdateConfiguration(configuration, mappings, updatedConfiguration, "FolderTemplateID");
		}
	}
}
