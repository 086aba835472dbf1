/*
 * Finds what the chart-pop configuration depends on by reading its XML. Parameters with datatype 0
 * count as keyword references, and those with datatype 1 count as property names. Each method
 * parses the XML on its own and swallows any failure, returning whatever it gathered before the
 * failure. A malformed configuration therefore yields no or partial dependencies instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;
using System.Xml;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    internal class DependencyService : Tasks.Configuration.DependencyServiceBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns></returns>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var items = new List<ItemID>();

            // Any exception from loading, querying or converting lands in the empty catch below,
            // and items keeps what was added so far.
            try
            {
                var doc = new XmlDocument() { XmlResolver = null };
                Meldanix.SecureXmlDocument.SecureLoadXml(doc, configuration.Xml);

                // The //Parameter path matches Parameter elements at any depth. Each Value text
                // becomes a keyword ItemID through Utility.GetPropertyAsItemID.
                var nodeList = doc.SelectNodes("//Parameter[@datatype=0]/Value");
                foreach (XmlNode node in nodeList)
                {
                    items.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, node.InnerText));
                }
            }
            catch
            {
            }

            return Task.FromResult<IEnumerable<ItemID>>(items);
        }

        public override IEnumerable<String> GetPropertyNames(ITaskConfiguration configuration)
        {
            var items = new List<string>();

            try
            {
                var doc = new XmlDocument() { XmlResolver = null };
                Meldanix.SecureXmlDocument.SecureLoadXml(doc, configuration.Xml);

                // Value text is returned as it stands, without trimming and without skipping empty
                // values.
                var nodeList = doc.SelectNodes("//Parameter[@datatype=1]/Value");
                foreach (XmlNode node in nodeList)
                {
                    items.Add(node.InnerText);
                }
            }
            catch
            {
            }

            return items;
        }

        #endregion Public Methods
    }
}
