/*
 * Checks a URL step's configuration and collects every problem into one result rather than
 * stopping at the first. The URL source is checked by mode: a property name when
 * GetUrlFromProperty is set, otherwise the stored URL text, which must also parse. Each Parameter
 * element is then checked for a name and a mapping. Keyword mappings are looked up in the
 * repository, and that lookup is the only step that awaits. A missing URL source or parameter name
 * is an error, while mapping problems are warnings.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayURL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
            
        }

        /// <summary>
        /// Blank configuration is checked as the default skeleton, so it fails only for the missing
        /// URL.
        /// </summary>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Each check adds its issues to this one object, and it is returned at the end even
            // when nothing was added.
            var result = Create<IValidationResult>();
            var xmlConfig = args.Configuration.Xml;
            // Only null or empty text is replaced, so whitespace-only text goes to the loader
            // unchanged.
            if (String.IsNullOrEmpty(xmlConfig))
                xmlConfig = ConfigurationService.GetDefaultXml();

            var xmlDoc = new XmlDocument { XmlResolver = null };
            // Any exception thrown while loading is not caught here, so it leaves ValidateAsync
            // instead of becoming an issue.
            xmlDoc.SecureLoadXml(xmlConfig);

            bool urlFromProp = false;
            // The URL text is checked whenever this flag is not read as true.
            args.Configuration.TryGetValue("GetUrlFromProperty", out urlFromProp);

            if (urlFromProp)
            {
                var urlPropName = String.Empty;
                args.Configuration.TryGetValue("UrlPropertyName", out urlPropName);
                // Assumes TryGetValue leaves a non-null string; a null value would reach this
                // extension call.
                if (urlPropName.IsNullOrWhitespace())
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WFPROP_NOT_SPECIFIED"), ValidationIssueSeverity.Error, "UrlPropertyName");
                }
            }
            else
            {
                // This node is read only in URL mode, so a stored URL left behind in property mode
                // is neither checked nor reported.
                XmlNode xUrl = xmlDoc.SelectSingleNode("/Config/Settings/URL");
                if (xUrl == null || xUrl.InnerText.IsNullOrWhitespace())
                {
                    // A missing node and blank text give the same issue, tied to the URL field.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_URL_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "URL");
                }
                else
                {
                    try
                    {
                        // Used only as a parse check; a string UriBuilder rejects becomes an
                        // error, and a missing scheme is tolerated.
                        new UriBuilder(xUrl.InnerText);
                    }
                    catch
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_INVALID_URL_SPECIFIED"), ValidationIssueSeverity.Error, "URL");
                    }
                }
            }
            
            // The path is evaluated from the document node, so only Parameter elements under a
            // root Config match, and i follows document order. For example, with three parameters
            // where the second has no mapping, the message gets index 1.
            var xmlParameters = xmlDoc.SelectNodes("Config/Settings/Parameters/Parameter").Cast<XmlElement>().ToArray();
            for (var i = 0; i < xmlParameters.Length; ++i)
            {
                var xParam = xmlParameters[i];

                var xName = xParam.SelectSingleNode("@name");
                // A missing or blank name is an error, but a missing mapping below is only a
                // warning.
                if (xName == null || String.IsNullOrWhiteSpace(xName.InnerText))
                {
                    // This issue names no field, and checking goes on, so one parameter can add
                    // both this error and a mapping warning.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_VALUE_IN_MAPPING_FOR_URL_PARAM_IS_INVALID"), ValidationIssueSeverity.Error);
                }

                // Same Value, Property, Keyword precedence as DisplayURLParameter, so report and
                // validation agree on which mapping counts.
                var xMapping = xParam.SelectSingleNode("Mapping/Value") ?? xParam.SelectSingleNode("Mapping/Property") ?? xParam.SelectSingleNode("Mapping/Keyword");
                if (xMapping == null)
                {
                    // The index passed is zero-based.
                    var message = Strings.GetString("STR_RC_MAPPING_VALUE_FOR_PARAM_NOT_SPECIFIED", i);
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, message, ValidationIssueSeverity.Warning);
                }
                else
                {
                    // The node was found under one of these three names, so exactly one case runs.
                    switch (xMapping.Name)
                    {
                        case "Keyword":
                            Meldanix.Common.Core.Repository.Items.IRepositoryItem keywordType = null;
                            var keywordTypeId = 0L;
                            // Non-numeric text and IDs with no repository item give the same
                            // warning.
                            if (Int64.TryParse(xMapping.InnerText, out keywordTypeId))
                            {
                                var keywordTypeItemId = new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.KeywordType, keywordTypeId);
                                // The repository is cast to its concrete class to make this lookup
                                // with the cancellation token.
                                keywordType = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(keywordTypeItemId, cancellation).ConfigureAwait(false);

                            }
                            if (keywordType == null)
                                result.AddIssue(new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Warning));

                            break;
                        case "Property":
                            // Whitespace-only text counts as empty for both Property and Value
                            // mappings.
                            if (String.IsNullOrWhiteSpace(xMapping.InnerText))
                                result.AddIssue(new PropertyNotConfiguredIssue(ValidationIssueSeverity.Warning));
                            break;
                        case "Value":
                            if (String.IsNullOrWhiteSpace(xMapping.InnerText))
                                result.AddIssue(new ConstValueNotConfiguredIssue(ValidationIssueSeverity.Warning));
                            break;
                    }
                }
            }

            return result;
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Only user suspension is reported for this step.
            return Task.FromResult(EnumerableUtils.AsEnumerable(SuspendedTaskType.User));
        }
    }
}
