/*
 * Supplies the Create Form configuration service: it seeds a default legacy keyword value and
 * filters the inherited configuration pages by caption, workflow content types and image form
 * licensing.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public override bool SupportsPropertyBags => true;

		/// <inheritdoc cref="ConfigurationServiceBase" />
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) :
			base(module, taskTypeService)
		{
		}

		/// <inheritdoc cref="ConfigurationServiceBase" />
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// The key matches the legacy keyword type used by CreateFormWithKeywordCollection.
			// Because its value is ItemID.None, loadValues skips the legacy entry for a new
			// configuration.
			args.Configuration.Set("UnityFormKeytypeID", ItemID.None);
		}

		/// <inheritdoc cref="ConfigurationServiceBase" />
		public override IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
		{
			// Pages are matched against localized captions. General is always kept, Inherit
			// Keywords only when Document is among the content types, and Image Form only under an
			// image forms license. Any other base page is dropped.
			foreach (ITaskTypeConfigurationPage item in base.GetPages(args))
			{
				if (item.Caption == Strings.GetString("STR_RC_GENERAL"))
				{
					yield return item;
				}
				else if (args.Context.ContentTypes.Contains(WorkItemType.Document) &&
					item.Caption == Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"))
				{
					yield return item;
				}
				else if (UnityFormsCommon.IsImageFormsLicensed((Meldanix.Configuration.Repository.Repository)args.Repository) &&
					item.Caption == Strings.GetString("STR_RC_WF_IMAGE_FORM"))
				{
					yield return item;
				}
			}
		}
	}
}
