/*
 * Checks a web-service call task's XML configuration and collects localized issues instead of
 * throwing. ValidateAsync loads the stored XML, or the module's default XML when the stored text
 * is empty. It then checks the WSDL location, request timeout, proxy, authentication and endpoint
 * settings in turn, adding one issue for each gap it finds. Only the timeout issue is a Warning;
 * the others are Information. The work is synchronous, and the result comes back as an already
 * completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
   internal class ValidationService : ValidationServiceBase
   {
      public ValidationService(ConfigurationModule module)
         : base(module)
      {
      }

      /// <summary>
      /// The empty catch means any exception while loading or reading the XML silently ends the
      /// remaining checks, while issues already added stay in the result.
      /// </summary>
      public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
      {
         IValidationResult result = Create<IValidationResult>();
         // Set inside the try but tested after it, so a load failure still yields the missing-WSDL
         // issue, while a failure after the location was found does not.
         bool foundWsdlLocation = false;

         try
         {
            string xmlData = args.Configuration.Xml;
            if (string.IsNullOrEmpty(xmlData))
            {
               xmlData = ConfigurationService.GetDefaultXml();
            }

            // With no resolver, the document does not fetch external references while loading.
            XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(xmlDoc, xmlData);
            var xmlNode = xmlDoc.SelectSingleNode("/Config/WSDL/@location");
            if (xmlNode != null && !string.IsNullOrWhiteSpace(xmlNode.Value))
            {
               foundWsdlLocation = true;
            }

            // See if RequestTimeout is checked
            bool requestTimeoutChecked = false;
            xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/RequestTimeout");
            if (xmlNode != null)
            {
               // Only text that bool.TryParse reads as true ("true", in any case) enables the
               // timeout check; a missing element, "false" or other text leaves it off.
               if (!bool.TryParse(xmlNode.InnerText, out requestTimeoutChecked))
               {
                  requestTimeoutChecked = false;
               }
            }

            if (requestTimeoutChecked)
            {
               xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/RequestTimeout/@elapse");
               // The elapse attribute must exist and be a positive integer: elapse="0" or an
               // absent attribute adds the warning, and elapse="30" passes. Non-numeric text makes
               // Convert.ToInt64 throw, which lands in the empty catch.
               if (xmlNode == null || (xmlNode != null && Convert.ToInt64(xmlNode.Value) <= 0))
               {
                  result.AddIssue(
                     ValidationCategories.TaskConfigurationIssue,
                     Strings.GetString("STR_REQUEST_TIMEOUT_NOT_CONFIGURED"),
                     ValidationIssueSeverity.Warning,
                     "RequestTimeOut");
               }
            }

            XmlNode proxyNode = xmlDoc.SelectSingleNode("/Config/Settings/Proxy");
            if (proxyNode != null)
            {
               xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/Proxy/@server");
               if (xmlNode == null || (xmlNode != null && String.IsNullOrWhiteSpace(xmlNode.Value)))
               {
                  result.AddIssue(
                     ValidationCategories.TaskConfigurationIssue,
                     Strings.GetString("STR_PROXY_SERVER_NAME_NOT_CONFIGURED"),
                     ValidationIssueSeverity.Information,
                     "ProxyServerName");
               }
               // Unlike the server attribute, an absent userName is accepted; only one that is
               // present but blank is reported.
               xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/Proxy/@userName");
               if (xmlNode != null && String.IsNullOrWhiteSpace(xmlNode.Value))
               {
                  result.AddIssue(
                     ValidationCategories.TaskConfigurationIssue,
                     Strings.GetString("STR_PROXY_SERVER_USER_NAME_NOT_CONFIGURED"),
                     ValidationIssueSeverity.Information,
                     "ProxyUserName");
               }
            }

            XmlNode authNode = xmlDoc.SelectSingleNode("/Config/Settings/Authentication");
            if (authNode != null)
            {
               xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/Authentication/@userName");
               if (xmlNode == null || (xmlNode != null && String.IsNullOrWhiteSpace(xmlNode.Value)))
               {
                  result.AddIssue(
                     ValidationCategories.TaskConfigurationIssue,
                     Strings.GetString("STR_AUTH_USER_NAME_NOT_CONFIGURED"),
                     ValidationIssueSeverity.Information,
                     "AuthUserName");
               }
            }

            // Only an EndPointURL element that exists with blank text is reported; an absent
            // element adds no issue.
            XmlNode endPointNode = xmlDoc.SelectSingleNode("/Config/Settings/EndPointURL");
            if (endPointNode != null)
            {
               xmlNode = xmlDoc.SelectSingleNode("/Config/Settings/EndPointURL");
               if (xmlNode == null || (xmlNode != null && String.IsNullOrWhiteSpace(xmlNode.InnerText)))
               {
                  result.AddIssue(
                     ValidationCategories.TaskConfigurationIssue,
                     Strings.GetString("STR_END_POINT_NOT_CONFIGURED"),
                     ValidationIssueSeverity.Information,
                     "EndPointURL");
               }
            }
         }
         catch
         { }

         // Runs outside the try, so it applies even when the XML could not be parsed.
         if (!foundWsdlLocation)
         {
            result.AddIssue(
               ValidationCategories.TaskConfigurationIssue,
               Strings.GetString("STR_WSDL_WAS_NOT_CONFIGURED"),
               ValidationIssueSeverity.Information,
               "WsdlLocation");
         }
         return Task.FromResult(result);
      }
   }
}
