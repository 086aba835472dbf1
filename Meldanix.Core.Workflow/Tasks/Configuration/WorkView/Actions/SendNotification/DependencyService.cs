/*
 * Lists the repository items that a notification configuration depends on, and the property names
 * its message fields refer to. Both methods scan the same six XML properties, From through
 * Message, for WorkView tokens through base-class helpers.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// The result is a List, so an item referenced by several fields appears once per
        /// reference. The order is application, class, notification, then token matches field by
        /// field.
        /// </summary>
        public override async Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            var retVal = new List<ItemID>();
            ItemID itemID = null;

            itemID = getApplicationID(configuration);
            if (itemID != null)
            {
                retVal.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                retVal.Add(itemID);
            }

            if (configuration.TryGetValue(PropertyNames.NotificationID, out itemID))
            {
                retVal.Add(itemID);
            }

            var xmlProperties = new string[] { "From", "To", "Cc", "Bcc", "Subject", "Message" };
            var XMLConfiguration = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
            // When no XML configuration loads, only the ID dependencies are returned.
            if (XMLConfiguration != null)
            {
                // This cast to the concrete Repository type throws InvalidCastException for any
                // other IRepository implementation.
                var configurationRepository = (Meldanix.Configuration.Repository.Repository)repository;
                foreach (var property in xmlProperties)
                {
                    var data = XMLConfiguration.GetProperty(property);
                    foreach (var item in await GetDependenciesFromWVTokensAsync(configurationRepository, configuration, data, cancellation))
                    {
                        retVal.Add(item);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// An iterator: the XML is loaded only when the caller enumerates it, and loaded again on
        /// each new enumeration.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var xmlProperties = new string[] { "From", "To", "Cc", "Bcc", "Subject", "Message" };
            var XMLConfiguration = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
            if (XMLConfiguration != null)
            {
                foreach (var property in xmlProperties)
                {
                    var data = XMLConfiguration.GetProperty(property);
                    foreach (var item in GetPropertyNamesFromWVTokens(data))
                    {
                        yield return item;
                    }
                }
            }
        }
    }
}
