/*
 * Finds what a task configuration depends on by reading its XML. LoadConfiguration parses the XML.
 * GetDependenciesAsync collects the repository keyword type IDs used by request headers, response
 * headers and the response keyword. GetPropertyNames yields the property names tied to the URI,
 * request body, headers and response. When the XML cannot be parsed, both methods get null and
 * return an empty result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SendWebRequest;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module) { }

        /// <summary>
        /// Builds the list synchronously and returns it as an already completed task. Duplicates
        /// are kept, so two headers mapped to the same keyword type give two entries.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var ret = new List<ItemID>();
            var config = LoadConfiguration(configuration.Xml);
            if (config != null)
            {
                // Gather up the Keyword Type dependencies
                foreach (var info in config.RequestHeaders)
                {
                    if (info.MappedToKeywordType)
                    {
                        ret.Add(new ItemID(RepositoryItemType.KeywordType, info.KeywordTypeID));
                    }
                }
                // ItemID.None marks an unset response keyword; the stored ID is added as it is,
                // while header IDs are wrapped with the KeywordType item type.
                if (config.ResponseKeywordTypeID != ItemID.None)
                {
                    ret.Add(config.ResponseKeywordTypeID);
                }
                foreach (var info in config.ResponseHeaders)
                {
                    if (info.MappedToKeywordType)
                    {
                        ret.Add(new ItemID(RepositoryItemType.KeywordType, info.KeywordTypeID));
                    }
                }
            }
            return Task.FromResult<IEnumerable<ItemID>>(ret);
        }

        /// <summary>
        /// This is an iterator, so the XML is parsed on first enumeration and again on every later
        /// enumeration. Names come out in this order: URI property, request property, request
        /// header properties, response property, response header properties.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var config = LoadConfiguration(configuration.Xml);
            if (config != null)
            {
                if (!config.UseURI)
                {
                    yield return config.PropertyURI;
                }

                if (config.RequestSettingType == TaskConfiguration.RequestSettingTypeEnum.Property)
                {
                    yield return config.RequestProperty;
                }
                foreach (var info in config.RequestHeaders)
                {
                    if(info.MappedToProperty)
                    {
                        yield return info.PropertyName;
                    }
                }

                if (config.ResponseProperty)
                {
                    yield return config.ResponsePropertyName;
                }
                foreach (var info in config.ResponseHeaders)
                {
                    if (info.MappedToProperty)
                    {
                        yield return info.PropertyName;
                    }
                }
            }
        }

        /// <summary>
        /// The empty catch takes every exception from loading or construction, so malformed or
        /// empty XML gives null instead of an exception; both callers check for null.
        /// </summary>
        internal static Config LoadConfiguration(string xml)
        {
            Config config = null;
            try
            {
                var doc = new XmlDocument();
                // With XmlResolver set to null, the document does not fetch external resources
                // such as DTDs while it loads.
                doc.XmlResolver = null;
                Meldanix.SecureXmlDocument.SecureLoadXml(doc, xml);
                config = new Config(doc);
            }
            catch { }
            return config;
        }
    }
}
