/*
 * Builds the configuration report rows for the create-document-from-REST-resource action. Unlike
 * the SOAP report, it reads values straight from args.Configuration by PropertyNames key instead
 * of through a configuration object. It resolves the off-ramp and the document type to repository
 * items for their display names. Text rows are added only when not blank. The staging location and
 * the file type option each pick one branch, so each adds at most one row.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using System;

using System.Collections.Generic;

using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	internal class ConfigurationReportService
		: ConfigurationReportServiceBase
	{
		public ConfigurationReportService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var results = new List<ConfigReportSetting>();

			// A null repository result means no off-ramp was resolved, and the row is omitted.
			var offRamp
				= await GetRepositoryItemFromConfigItemIDAsync<EisOffRamp>(
					args,
					PropertyNames.OffRampID);
			if (offRamp != null)
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_REST_OFFRAMP"),
						await offRamp.GetDisplayNameAsync()
					)
				);
			}

			var operationName = extractPropertyValue(args, PropertyNames.OperationName);
			if (!string.IsNullOrWhiteSpace(operationName))
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_OS_OPERATION"),
						operationName
					)
				);
			}

			var overrideLocationUri = extractPropertyValue(args, PropertyNames.OverrideLocationUriProperty);
			if(!string.IsNullOrWhiteSpace(overrideLocationUri))
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_OVERRIDE_LOCATION_URI"),
						overrideLocationUri
					)
				);
			}

			var documentType
				= await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.DocumentType>(
					args,
					PropertyNames.DocumentTypeItemID);
			if (documentType != null)
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_DOCUMENT_TYPE"),
						await documentType.GetDisplayNameAsync()
					)
				);
			}

			// The staging property row is used only when the key exists and holds true; a missing
			// key or false goes to the network location branch.
			bool useStagingLocationFromProperty = false;
			if (args.Configuration.TryGetValue(
				PropertyNames.UseStagingLocationFromProperty,
				out useStagingLocationFromProperty)
				&& useStagingLocationFromProperty)
			{
				var stagingLocationProperty
					= extractPropertyValue(args, PropertyNames.StagingLocationPropertyName);
				if (!string.IsNullOrWhiteSpace(stagingLocationProperty))
				{
					results.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_NETWORK_LOCATION_FROM_PROPERTY"),
							stagingLocationProperty
						)
					);
				}
			}
			else
			{
				var networkLocationName = extractPropertyValue(args, PropertyNames.NetworkLocationName);
				if (!string.IsNullOrWhiteSpace(networkLocationName))
				{
					results.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_SPECIFY_NETWORK_LOCATION"),
							networkLocationName
						)
					);
				}
			}

			// The option is stored as a long, which is how ConfigurationService seeds it, and is
			// cast to OverrideFileTypeOptions. Whatever TryGetValue leaves in the out argument
			// decides the branch, and a value matching none of the three options adds no row.
			long overrideFileTypeOption = (long)OverrideFileTypeOptions.DefaultDocTypeFileExtension;
			args.Configuration.TryGetValue(PropertyNames.OverrideFileTypeOption, out overrideFileTypeOption);

			if ((OverrideFileTypeOptions)overrideFileTypeOption == OverrideFileTypeOptions.Propertyvalue)
			{
				var fileExt = string.Empty;
				// This row needs only the key to exist, so a blank extension is still listed,
				// unlike the text rows elsewhere that skip blanks.
				if (args.Configuration.TryGetValue(PropertyNames.FileExtensionPropertyValue, out fileExt))
				{
					results.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_RC_FILE_EXTENSION_FROM_PROPERTY"),
							fileExt
						)
					);
				}
			}
			else if ((OverrideFileTypeOptions)overrideFileTypeOption == OverrideFileTypeOptions.Constantvalue)
			{
				var fileExt = string.Empty;
				if (args.Configuration.TryGetValue(PropertyNames.FileExtensionConstant, out fileExt))
				{
					results.Add(
						new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_RC_FILE_EXTENSION_CONSTANT_STRING"),
							fileExt
						)
					);
				}
			}
			else if ((OverrideFileTypeOptions)overrideFileTypeOption == OverrideFileTypeOptions.DefaultDocTypeFileExtension)
			{
				// The doc-type default adds a fixed "true" value instead of any stored text.
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_OS_IMPORT_FORMAT_FROM_DOCTYPE"),
						"true"
					)
				);
			}

			var errorMessage = extractPropertyValue(args, PropertyNames.ErrorMessageProperty);
			if (!string.IsNullOrWhiteSpace(errorMessage))
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"),
						errorMessage
					)
				);
			}

			var httpStatus = extractPropertyValue(args, PropertyNames.HTTPStatusProperty);
			if (!string.IsNullOrWhiteSpace(httpStatus))
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_PROP_HTTP_STATUS"),
						httpStatus
					)
				);
			}

			var documentHandle = extractPropertyValue(args, PropertyNames.DocumentHandleProperty);
			if (!string.IsNullOrWhiteSpace(documentHandle))
			{
				results.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_COPY_DOC_HANDLE_TO_PROP"),
						documentHandle
					)
				);
			}

			return results;
		}

		#region Private methods

		/// <summary>
		/// Returns what TryGetValue puts in the out argument and ignores its success flag; callers
		/// treat null, empty and whitespace alike as not set.
		/// </summary>
		private string extractPropertyValue(ConfigurationArgs args, string propertyName)
		{
			var value = (string)null;
			args.Configuration.TryGetValue(propertyName, out value);
			return value;
		}
		#endregion
	}
}
