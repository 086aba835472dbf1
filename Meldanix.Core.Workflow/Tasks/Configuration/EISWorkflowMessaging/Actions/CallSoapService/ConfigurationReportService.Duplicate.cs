/*
 * Builds the configuration report rows for the SOAP call action as localized label and value
 * pairs. It reads the persisted configuration into a Configuration and resolves the off-ramp and
 * the two message types to repository items for their display names. It then appends the rows in a
 * fixed order. Optional settings add a row only when the item is found or the text is not blank.
 * The two break flags and both timeout settings are always reported.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Configuration;

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService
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

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
			ConfigurationArgs args)
		{
			var config = new Configuration();
			await config.ReadAsync(args.SerializationContext, args.PersistedConfiguration);

			var results = new List<ConfigReportSetting>();

			// The lookup goes through args and the helper's property name, not through
			// config.OffRampID, and a null result leaves the row out.
			var offRampItem 
				= await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.EisOffRamp>(
					args, 
					CallSoapServiceHelper.OffRampIDPropertyName);
			if (offRampItem != null)
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_SOAP_OFFRAMP"),
						await offRampItem.GetDisplayNameAsync()
					)
				);
			}

			if (!String.IsNullOrWhiteSpace(config.OperationName))
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_OS_OPERATION"),
						config.OperationName
					)
				);
			}

			// The request type is resolved as VersionlessDocumentType, while the response type
			// below uses DocumentType.
			var requestMessageTypeItem
				= await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.VersionlessDocumentType>(
					args,
					CallSoapServiceHelper.RequestMessageItemTypeIDPropertyName);
			if (requestMessageTypeItem != null)
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_REQUEST_MESSAGE"),
						await requestMessageTypeItem.GetDisplayNameAsync()
					)
				);
			}

			var responseMessageTypeItem
				= await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.DocumentType>(
					args,
					CallSoapServiceHelper.ResponseMessageItemTypeIDPropertyName);
			if (responseMessageTypeItem != null)
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_RESPONSE_MESSAGE"),
						await responseMessageTypeItem.GetDisplayNameAsync()
					)
				);
			}
			// Only a true flag adds this row, so its value always reads "True". The container row
			// is nested so that it appears only while the response is set active.
			if (config.SetResponseMessageActive)
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_SOAP_RESPONSE_ACTIVE"),
						config.SetResponseMessageActive.ToString()
					)
				);

				if (!String.IsNullOrWhiteSpace(config.ReceiveContainerName))
				{
					results.Add(
						new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
							Strings.GetString("STR_RC_SOAP_RESPONSE_CONTAINER"),
							config.ReceiveContainerName
						)
					);
				}
			}

			if (!String.IsNullOrWhiteSpace(config.ErrorMessageProperty))
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_SOAP_ERROR_MESSAGE"),
						config.ErrorMessageProperty
					)
				);
			}

			if (!String.IsNullOrWhiteSpace(config.HTTPStatusProperty))
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_SOAP_HTTP_MESSAGE_PROPERTY"),
						config.HTTPStatusProperty
					)
				);
			}

			if (!String.IsNullOrWhiteSpace(config.MessageStatusProperty))
			{
				results.Add(
					new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_SOAP_MESSAGE_PROPERTY"),
						config.MessageStatusProperty
					)
				);
			}

			// From here on the rows are unconditional, so the report shows the timeout even when
			// timeouts are off, for example UseTimeout "False" next to a timeout of "30".
			results.Add(
				new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_BREAK_PROCESSING_ON_EXCEPTION"),
					config.BreakOnException.ToString()
				)
			);

			results.Add(
				new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAULT"),
					config.BreakOnFault.ToString()
				)
			);

			results.Add(
				new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_USE_REQUEST_TIMEOUT"),
					config.UseTimeout.ToString()
				)
			);

			results.Add(
				new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_REQUEST_TIMEOUT_SECONDS"),
					config.RequestTimeoutSeconds.ToString()
				)
			);
			// The list keeps the order in which the rows were appended.
			return results;
		}
	}
}
