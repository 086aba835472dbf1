/*
 * Lists what a log event action depends on: its application and class item IDs, then any items
 * named by tokens in the event text. GetPropertyNames reads the same event text from the simple
 * XML config and returns the property names those tokens refer to, without using a repository. If
 * the XML does not load, the event text adds nothing to either result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent {

    class DependencyService : WVDependencyServiceBase {

		public DependencyService(ConfigurationModule module) : base(module) {}

		public override async Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation) {

			List<ItemID> ids = new List<ItemID>();

			ItemID id = null;
			// Application and class items are always listed first, each only when it is set.
			id = getApplicationID(configuration);

			if(id != null) {
				ids.Add(id);
			}

			id = getClassID(configuration);

			if(id != null) {
				ids.Add(id);
			}

			// If the XML does not load, the token step is skipped and the result holds at most the
			// two IDs.
			XMLSimpleConfig xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
            if (xmlConfig != null) {
                var eventText = xmlConfig.GetProperty("EventText");

                // Tokens are marked by "<<"; text without them adds no dependencies.
                if (eventText.Contains("<<")) {
                    // The repository is cast to the concrete Repository type, so an IRepository of
                    // any other type throws InvalidCastException here.
                    foreach (ItemID dep in await GetDependenciesFromWVTokensAsync((Meldanix.Configuration.Repository.Repository)repository, configuration, eventText, cancellation)) {
			            ids.Add(dep);
                    }
                }
            }
            return ids;
		}

		/// <summary>
		/// Uses the same "&lt;&lt;" check as GetDependenciesAsync, so the property names agree with
		/// the token dependencies.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration) {
            // This is an iterator method, so the XML is loaded only when the caller starts
            // enumerating the result, not when the method is called.
            XMLSimpleConfig xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(configuration);
            if (xmlConfig != null) {
                var eventText = xmlConfig.GetProperty("EventText");

                if (eventText.Contains("<<")) {
                    var props = GetPropertyNamesFromWVTokens(eventText);
                    foreach(var p in props) {
                        yield return p;
                    }
                }
            }
		}
	}
}
