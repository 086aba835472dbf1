using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	/// <summary>
	/// Configuration service for WorkView rule "DataSetContains".
	/// </summary>
	internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		/// <param name="taskTypeService">The <see cref="ITaskTypeService"/> used to construct the
		/// configurations that this service works with.</param>
		public ConfigurationService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService)
				: base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Gets a value indicating whether this service supports property bags.
		/// </summary>
		/// <value>
		/// <c>true</c> if this service supports property bags; otherwise, <c>false</c>.
		/// </value>
		public override bool SupportsPropertyBags => true;

		/// <summary>
		/// Called by the runtime <see cref="ConfigurationModule"/> ensure the configuration is ready to be saved to the database.
		/// </summary>
		/// <param name="args">The argument that provides operation context and any tools necessary for pre-save
		/// configuration tweaking.</param>
		/// <returns>Whether any attribute database IDs were negative and mapped to some positive value.  This indicates
		/// whether a transaction context may be required.</returns>
		public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
		{
			// Set only when some segment is a negative, not yet saved ID, so the caller can tell
			// whether the save needs a transaction to resolve it.
			bool usingTransaction = false;
			// The cast via "as" yields null for any other configuration type, and the next line
			// would then throw.
			var config = args.Configuration as TaskConfigurationImpl;
			if (config.Properties.TryGetValue("AttributeAddress", out object value))
			{
				StringBuilder dottedAddress = new StringBuilder();
				string dottedAddressString = Convert.ToString(value);
				// A null or empty address is left as stored, and the method returns false.
				if (dottedAddressString.IsNotNullOrEmpty())
				{
					// The address is a chain of attribute IDs joined by dots, for example
					// "12.-3.40".
					var split = dottedAddressString.Split(new[] { '.' });
					foreach (var element in split)
					{
						// Each segment must parse as a long; a non-numeric or empty segment such
						// as the one from a trailing dot makes Convert throw.
						var id = Convert.ToInt64(element);
						if (id < 0)
						{
							usingTransaction = true;
							// Negative IDs stand for attributes not yet given a database ID; they
							// are swapped for the positive ID the save assigns, so "12.-3.40" may
							// become "12.57.40".
							id = args.GetDatabaseID(RepositoryItemType.Attribute, id);
						}
						dottedAddress.AppendFormat("{0}.", id);
					}
					// Drops the trailing dot that the loop leaves after the last segment.
					dottedAddress.Remove(dottedAddress.Length - 1, 1);
					config.Properties["AttributeAddress"] = dottedAddress.ToString();
				}
			}

			return usingTransaction;
		}
	}
}
