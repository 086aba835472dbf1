/*
 * Checks the add-document-to-gateway configuration and collects an error issue for each setting
 * that the chosen gateway source or rendition choice makes mandatory. Nothing is awaited, and the
 * result is returned as an already completed task. Every problem found is added, and checking does
 * not stop at the first one.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
	/// <see cref="ValidationServiceBase"/>
	internal class ValidationService : ValidationServiceBase
	{
		/// <summary>
		/// Constructs the <see cref="ValidationService"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="ValidationService"/>.</param>
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <inheritdoc />
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			long source;
			if (args.Configuration.TryGetValue("GatewaySource", out source))
			{
				// Only the specific-gateway and property-value sources have requirements. Any
				// other source value, or a missing GatewaySource, adds no gateway issue.
				switch ((GatewaySourceEnum)source)
				{
					case GatewaySourceEnum.SpecificGateway:
						{
							Meldanix.Common.Core.Configuration.ItemID[] selectedGateways;
							// A missing key and an empty array are both errors. The length check
							// runs only after TryGetValue has succeeded.
							if (!args.Configuration.TryGetValue("SelectedGateway", out selectedGateways) || selectedGateways.Length == 0)
							{
								result.AddIssue(ValidationCategories.TaskConfigurationIssue,
									Meldanix.Localization.Strings.GetString("STR_GATEWAY_NOT_CONFIGURED"),
									ValidationIssueSeverity.Error,
									"SelectedGateways");
							}
						}
						break;

					case GatewaySourceEnum.PropertyValue:
						{
							string propName;

							if (!args.Configuration.TryGetValue("PropertyName", out propName) || Meldanix.StringUtils.IsNullOrEmpty(propName))
							{
								result.AddIssue(ValidationCategories.TaskConfigurationIssue,
									Meldanix.Localization.Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
									ValidationIssueSeverity.Error,
									"PropertyName");
							}
						}
						break;
				}
			}

			bool useRendition;
			// The file type is required only when UseDefaultRendition is present and false. If
			// that key is absent, no rendition check is made.
			if (args.Configuration.TryGetValue("UseDefaultRendition", out useRendition) && !useRendition)
			{
				Meldanix.Common.Core.Configuration.ItemID fileTypeID;
				// ItemID.None counts as unset, the same as a missing key.
				if (!args.Configuration.TryGetValue("SelectedFileType", out fileTypeID) || fileTypeID == Meldanix.Common.Core.Configuration.ItemID.None)
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
						Meldanix.Localization.Strings.GetString("STR_NO_FILE_TYPE_SELECTED"),
						ValidationIssueSeverity.Error,
						"SelectedFileType");
				}
			}

			return Task.FromResult(result);
		}
	}
}
