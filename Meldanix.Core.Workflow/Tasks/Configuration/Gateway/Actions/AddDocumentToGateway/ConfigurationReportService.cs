/*
 * Builds the settings list shown in a configuration report for the add-document-to-gateway action.
 * It reads keys from the task configuration and resolves repository items to their names. Rows are
 * appended in a fixed order: the gateway source if one is set, then the rendition, then the
 * revision. Repository lookups are awaited one at a time. An item that cannot be found is left out
 * of the list or reported as an empty name, and the report does not fail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
	/// <summary>
	/// Task Configuration Report Service for AddDocumentToGateway.
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		/// <summary>
		/// Constructs the <see cref="ConfigurationReportService"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="ConfigurationReportService" />.</param>
		/// <param name="taskTypeService">The <see cref="ITaskTypeService"/> that has this <see cref="ConfigurationReportService" />.</param>
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		/// <inheritdoc/>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var resultList = new List<ConfigReportSetting>();

			long source = 0;
			// Without a GatewaySource value no gateway row is written. A value that matches none
			// of the three handled cases also writes nothing.
			if (args.Configuration.TryGetValue("GatewaySource", out source))
			{
				switch ((GatewaySourceEnum)source)
				{
					case GatewaySourceEnum.SpecificGateway:
						{
							ItemID[] selectedGateways = { };
							// The gateway row appears only when SelectedGateway exists. Ids that
							// no longer resolve are dropped, so three ids with one deleted item
							// give a list of two names.
							if (args.Configuration.TryGetValue("SelectedGateway", out selectedGateways))
							{
								var gatewayList = new List<Meldanix.Configuration.Repository.Items.RepositoryItem>();
								foreach (var gwItem in selectedGateways)
								{
									var gateway = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(gwItem);
									if (gateway != null)
									{
										gatewayList.Add(gateway);
									}
								}

                        resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingList(
                           Meldanix.Localization.Strings.GetString("STR_RC_GATEWAYS"),
 								await gatewayList.SelectAsync(o => o.GetNameAsync())));
							}
						}
						break;

					case GatewaySourceEnum.DocTypeMapping:
						{
                     resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
                        Meldanix.Localization.Strings.GetString("STR_RC_GATEWAYS"),
                        Meldanix.Localization.Strings.GetString("STR_USE_MAPPING_RULES_FOR_DOCTYPE")));
						}
						break;

					case GatewaySourceEnum.PropertyValue:
						{
							string propName;
							// The row below is written whether or not PropertyName is found. The
							// name read here is formatted into the localized text.
							args.Configuration.TryGetValue("PropertyName", out propName);

                     resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
                        Meldanix.Localization.Strings.GetString("STR_RC_GATEWAYS"),
                           Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", propName)));
						}
						break;
				}
			}

			//rendition
			bool useRendition = false;
			// Rendition and revision rows are written for every configuration, whatever the
			// gateway source.
			args.Configuration.TryGetValue("UseDefaultRendition", out useRendition);

			if (useRendition)
			{
            resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
               Meldanix.Localization.Strings.GetString("STR_RENDITION"),
               Meldanix.Localization.Strings.GetString("STR_DEFAULT_RENDITION")));
			}
			else
			{
				ItemID fileTypeID;
				Meldanix.Configuration.Repository.Items.RepositoryItem fileType = null;
				// If SelectedFileType is absent, or the lookup returns null, fileType stays null
				// and the rendition row gets an empty value.
				if (args.Configuration.TryGetValue("SelectedFileType", out fileTypeID))
				{
					 fileType = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(fileTypeID);
				}

            resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
               Meldanix.Localization.Strings.GetString("STR_RENDITION"),
               fileType == null ? string.Empty : await fileType.GetNameAsync()));
			}

			//revisions
			bool useLatestRevision = false;
			// Either way exactly one revision row is added.
			args.Configuration.TryGetValue("UseLatestRevision", out useLatestRevision);

			if (useLatestRevision)
			{
            resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
               Meldanix.Localization.Strings.GetString("STR_REVISION"),
               Meldanix.Localization.Strings.GetString("STR_LATEST_REVISION")));
			}
			else
			{
            resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
               Meldanix.Localization.Strings.GetString("STR_REVISION"),
               Meldanix.Localization.Strings.GetString("STR_ALL_REVISIONS")));
			}

			// The list is never null and always ends with one rendition row and one revision row.
			return resultList;
		}
	}
}
