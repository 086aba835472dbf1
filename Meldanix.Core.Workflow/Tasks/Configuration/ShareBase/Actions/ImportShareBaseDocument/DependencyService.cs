/*
 * Lists the workflow properties the import action reads: the document-ID property name, then the
 * folder-ID property name. Each is yielded only when present and not blank, whether or not its
 * matching flag is set, so zero, one or two names come back.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string propertyName;
			if (configuration.TryGetValue("DocIDFromPropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}

			if (configuration.TryGetValue("FolderIDFromPropertyName", out propertyName) && !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}

		}
    }
}
