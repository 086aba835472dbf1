/*
 * Builds the configuration report for the set-message-item-response action as a lazy sequence. It
 * yields a row for the response type, then a row for the container item name or the message text
 * depending on that type, then one section for each configured header.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			// The key must hold a boxed long or the cast fails. Because this method is an
			// iterator, that failure happens when the caller enumerates the result, not when the
			// method is called.
			long cfgValue = (long) args.Configuration["messageitemresponsetype"];
			MessageItemResponseType itemResponseType = (MessageItemResponseType) cfgValue;
			// The report shows the enum name returned by ToString, not a localized label.
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_MSGITEM_RESPONSETYPE"), itemResponseType.ToString());
			if (itemResponseType == MessageItemResponseType.ContainerItemByName)
			{
				string value = (string)args.Configuration["containeritemname"];
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CONTAINER_ITEM_NAME"), value);
			}
			else if (itemResponseType == MessageItemResponseType.MessageText) 
			{
				string value = (string)args.Configuration["messagetext"];
				yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_MESSAGE_TEXT"), value);
			}

			// Headers are stored as a single XML string; if it is missing or empty, no sections
			// are produced.
			if (args.Configuration.TryGetValue("hdrCollection", out string headersCfg)
				&& !string.IsNullOrEmpty(headersCfg))
			{
				var headerItems = XmlSerializerUtility.Deserialize<HeaderInfoCollection>(headersCfg);
				// Headers are sorted by the numeric order of HeaderType and then by name, so the
				// report order does not depend on the order in which the headers were saved.
				foreach (var header in headerItems.Headers
					.OrderBy(o => o.HeaderType)
					.ThenBy(o => o.HeaderName))
				{
					var section = new ConfigReportSettingSection(Strings.GetString("STR_OS_PROPERTY"));
					section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), header.HeaderName));
					// Any combination other than StatusCode or Header with Property or Constant
					// adds no value row, which leaves the section with only its name row.
					switch (header.HeaderType)
					{
						case MessageItemResponseHeaderType.StatusCode:
							switch (header.ValueType)
							{
								case MessageItemResponseValueType.Property:
									section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUSCODE_PROPERTY"), header.HeaderValue));
									break;

								case MessageItemResponseValueType.Constant:
									section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_STATUSCODE_CONSTANT"), header.HeaderValue));
									break;
							}
							break;

						case MessageItemResponseHeaderType.Header:
							switch (header.ValueType)
							{
								case MessageItemResponseValueType.Property:
									section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HEADER_PROPERTY"), header.HeaderValue));
									break;

								case MessageItemResponseValueType.Constant:
									section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HEADER_CONSTANT"), header.HeaderValue));
									break;
							}
							break;
					}
					// Only status-code headers get an enabled or disabled row; ordinary headers
					// show no status, even though they also carry an Enabled flag.
					if (header.HeaderType == MessageItemResponseHeaderType.StatusCode)
					{
						if (header.Enabled)
						{
							section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_STATUS"), Strings.GetString("STR_RC_ENABLED")));
						}
						else
						{
							section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_STATUS"), Strings.GetString("STR_RC_DISABLED")));
						}
					}
					yield return section;
				}
			}
		}
	}
}
