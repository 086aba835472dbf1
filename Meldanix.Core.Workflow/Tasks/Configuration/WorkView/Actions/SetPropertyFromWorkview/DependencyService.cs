/*
 * Lists the repository items a set-property-from-WorkView task depends on and the property names
 * it uses. Dependencies begin with the application and class IDs when present, then depend on
 * "SourceType". Attribute sources add each "DataAddress" component as a WorkView tests-and-actions
 * item. Template sources add the items referenced by WorkView tokens in the "Template" text.
 * Property names are the configured "PropertyName" plus, for template sources, names found in the
 * template tokens.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        ///<inheritdoc/>
        public override async Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();
            ItemID itemID = null;
  
            // We have to be mindful of the SourceType associated with this instance because property bag values can exist for all SourceTypes,
            // but can only ever be associated with one SourceType at any given time.

            itemID = getApplicationID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            // Only the attribute and template values add items beyond the application and class;
            // constant and work item property sources stop after those two.
            long srcType = 0;
            configuration.TryGetValue("SourceType", out srcType);

            if (srcType == (long)ConfigurationReportService.SetPropertySourceType.AttributeValue)
            {
                // Example: a "DataAddress" whose components come back as 12, 55 and 7 adds three
                // WVTestsAndActions items with those IDs.
                IEnumerable<long> attribIDs = getDataAddressComponentsFromProperty(configuration, "DataAddress");
                foreach (var attribID in attribIDs)
                {
                    dependencies.Add(new ItemID(RepositoryItemType.WVTestsAndActions, attribID));
                }
            }
            else if (srcType == (long)ConfigurationReportService.SetPropertySourceType.TemplateValue)
            {
                var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
                // When the simple XML configuration cannot be loaded, template dependencies are
                // skipped rather than failing.
                if (xmlConfig != null)
                {
                    var template = xmlConfig.GetProperty("Template");
                    // The repository is cast to the concrete Repository class, so another
                    // IRepository implementation throws InvalidCastException here.
                    IEnumerable<ItemID> wvDependencies = await GetDependenciesFromWVTokensAsync((Meldanix.Configuration.Repository.Repository)repository, configuration, template, cancellation);
                    foreach (var itemdepend in wvDependencies)
                    {
                        dependencies.Add(itemdepend);
                    }
                }
            }

            // Items are appended in order with no de-duplication.
            return dependencies;
        }

        ///<inheritdoc/>
        public
        override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // As an iterator, this runs only when the caller enumerates it. Names are yielded
            // lazily in the same order: the property name first, then the template names.
            string prop;
            
            // The property name is yielded only when the setting exists.
            if (configuration.TryGetValue("PropertyName", out prop))
            {
                yield return prop;
            }

            long srcType = 0;
            configuration.TryGetValue("SourceType", out srcType);

            // Only template sources contribute names beyond "PropertyName"; attribute addresses
            // add none.
            if (srcType == (long)ConfigurationReportService.SetPropertySourceType.TemplateValue)
            {
                var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
                if (xmlConfig != null)
                {
                    var template = xmlConfig.GetProperty("Template");
                    foreach (var prop1 in GetPropertyNamesFromWVTokens(template))
                    {
                        yield return prop1;
                    }
                }
            }
        }
    }
}
