/*
 * Builds the configuration report for the Call WCF Service action by reading the stored properties
 * and yielding report rows in a fixed order: service location, metadata protocol, contract,
 * endpoint, method, an options section, an authentication section when enabled, then the parameter
 * mapping rows. GetSettingItems is an iterator, so nothing is read until the caller enumerates it,
 * and each enumeration reads the configuration again. Keys come from PropertyNames, and the
 * mapping XML is read with ConfigurationService.GetDefaultXml passed in as the default document.
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService;
using Meldanix.Localization;
using Meldanix.Server.Workflow.CallWCFServiceHelpers;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWCFService
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			//Service Location
			ItemID itemID;
			// Stays empty when no ServiceLocationID is stored at all, so the location row is still
			// emitted with a blank value.
			string serviceLocation = string.Empty;
			if (args.Configuration.TryGetValue(PropertyNames.PROP_ServiceLocationID, out itemID))
			{
				// ItemID.None means the location was typed in directly rather than picked from the
				// repository; for example, ID None with ServiceLocation set to a URL reports that
				// URL.
				if (itemID == ItemID.None)
				{
					// No repository item configured, so get the literal location
					args.Configuration.TryGetValue(PropertyNames.PROP_ServiceLocation, out serviceLocation);
				}
				else
				{
					Meldanix.Configuration.Repository.Items.WebServiceInfo serviceInfo;
					// If the repository item can't be found, the location stays empty instead of
					// failing the report.
					if (args.Repository.TryGetRepositoryItem(itemID, out serviceInfo))
					{
						serviceLocation = serviceInfo.WsdlLocation;
					}
				}
			}

			yield return new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_OS_SERVICE_LOCATION"),
				serviceLocation);

			//Protocol
			long intProtocol;
			args.Configuration.TryGetValue(PropertyNames.PROP_MetadataProtocol, out intProtocol);
			// The protocol is stored as a long and narrowed to int before the enum cast.
			var _protocol = (ServiceMetadataProtocol)((int)intProtocol);

			// The three pairs supply the display caption for each known protocol value.
			yield return new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingEnumNameValue<ServiceMetadataProtocol>(
				Strings.GetString("STR_RC_PROTOCOL"),
				_protocol,
				new KeyValuePair<ServiceMetadataProtocol, string>(ServiceMetadataProtocol.Disco, Strings.GetString("STR_OS_PROTOCOL_DISCO")),
				new KeyValuePair<ServiceMetadataProtocol, string>(ServiceMetadataProtocol.HttpGet, Strings.GetString("STR_OS_PROTOCOL_HTTPGET")),
				new KeyValuePair<ServiceMetadataProtocol, string>(ServiceMetadataProtocol.Mex, Strings.GetString("STR_OS_PROTOCOL_MEX"))
			);

			//Contract
			string contract;
			args.Configuration.TryGetValue(PropertyNames.PROP_ContractName, out contract);
			yield return new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_OS_CONTRACT"),
				contract);

			//Endpoint
			string endPoint;
			args.Configuration.TryGetValue(PropertyNames.PROP_EndPointName, out endPoint);
			yield return new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_OS_END_POINT"),
				endPoint);

			//Method
			string method;
			args.Configuration.TryGetValue(PropertyNames.PROP_MethodName, out method);

			yield return new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_METHOD"),
				method);

			//Options
			var settingsSection = new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection(
				Strings.GetString("STR_RC_OPTIONS"));

			bool optionFailBreak;
			args.Configuration.TryGetValue(PropertyNames.PROP_BreakProcessingOnFailure, out optionFailBreak);

			settingsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"),
				optionFailBreak
			));

			bool optionSvcFaultBreak;
			args.Configuration.TryGetValue(PropertyNames.PROP_BreakProcessingOnServiceFault, out optionSvcFaultBreak);

			settingsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingCheckBox(
				Strings.GetString("STR_OS_BRKPROCESSING_ON_SRVFAULT"),
				optionSvcFaultBreak
			));

			long optionTimeOut;
			args.Configuration.TryGetValue(PropertyNames.PROP_RequestTimeout, out optionTimeOut);

			// The timeout is reported as stored whether or not UseRequestTimeout is set; the
			// default configuration gives 0.
			settingsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_REQUEST_TIMEOUT_OBRACKET_SECONDS_CBRACKET"),
				Convert.ToString(optionTimeOut)
			));

			bool useCustomEndpoint;
			// The custom endpoint row is added only when the flag is stored and true; otherwise
			// the options section holds just the three rows above.
			if (args.Configuration.TryGetValue(PropertyNames.PROP_UseCustomEndPoint, out useCustomEndpoint))
			{
				if (useCustomEndpoint)
				{
					string customEndpoint;
					args.Configuration.TryGetValue(PropertyNames.PROP_CustomEndPoint, out customEndpoint);
					settingsSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_OS_USE_FLENDPOINT_LOC"),
						customEndpoint
					));
				}
			}

			// The section is yielded only after all its rows have been added, so the consumer sees
			// it complete.
			yield return settingsSection;

			//Authentication
			bool useAuthentication;
			// The section is left out entirely unless authentication is stored and enabled, and
			// only the user name is listed in it.
			if (args.Configuration.TryGetValue(PropertyNames.PROP_UseAuthentication, out useAuthentication))
			{
				if (useAuthentication)
				{
					var authSection = new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection(
						Strings.GetString("STR_AUTHENTICATION_SETTINGS"));

					string authUsername;
					args.Configuration.TryGetValue(PropertyNames.PROP_AuthUserName, out authUsername);
					authSection.Items.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
						Strings.GetString("STR_RC_USERNAMETBL"),
						authUsername));
					yield return authSection;
				}
			}

			// Mapping rows come from the task XML for the contract and method read above, so they
			// come last and depend on those two values.
			var items = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService.WebServiceMappingHelper
			.GetWcfMethodMappingInfo(
				args.Configuration.GetXmlDocument(ConfigurationService.GetDefaultXml()),
				contract,
				method)
			.GetConfigurationReportSettings();

			foreach (var item in items)
			{
				yield return item;
			}
		}
	}
}
