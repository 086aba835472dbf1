/*
 * Validates a send-web-request configuration by parsing its XML into a Config and checking that
 * each enabled option has its required value. Every failure adds an error issue tagged with the
 * field name, and several issues can be reported at once.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.SendWebRequest;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module) { }

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var result = Create<IValidationResult>();

			string xml = args.Configuration.Xml;
			// An empty configuration is checked against the default XML, so a new task reports
			// whatever the defaults leave unset.
			if (string.IsNullOrEmpty(xml))
			{
				xml = ConfigurationService.GetDefaultXml();
			}

			var doc = new System.Xml.XmlDocument { XmlResolver = null };
			doc.SecureLoadXml(xml);

			var config = new Config(doc);
			// The URI and the property URI are alternatives: only the one that UseURI selects is
			// required, so at most one of these two issues is added.
			if (config.UseURI && string.IsNullOrWhiteSpace(config.URI))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_URI_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "URI");
			}
			else if (!config.UseURI && string.IsNullOrWhiteSpace(config.PropertyURI))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_PROPERTY_URI_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "PropertyURI");
			}

			// Proxy settings are checked only when a specific proxy server is used, and the proxy
			// user name only when proxy credentials are also turned on.
			if (config.UseSpecificProxyServer)
			{
				if (string.IsNullOrWhiteSpace(config.ProxyServerName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROXY_SERVER_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "ProxyServerName");
				}

				if (config.UseProxyCredentials)
				{
					if (string.IsNullOrWhiteSpace(config.ProxyUserName))
					{
						result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROXY_SERVER_USER_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "ProxyUserName");
					}
				}
			}

			// Only basic authentication requires a user name here.
			if (config.AuthenticationType == TaskConfiguration.AuthType.Basic && string.IsNullOrWhiteSpace(config.AuthenticationUserName))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_AUTH_USER_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "AuthUserName");
			}

			return Task.FromResult(result);
		}
	}
}
