/*
 * Registers the custom trace-message action and supplies its per-aspect services, each of which
 * reads only the "Message" setting. Service hands out configuration, validation, dependency,
 * report and import/export services. Validation warns on a blank message, the report shows it, and
 * dependencies and property names come from tokens inside it. Import/export finds keyword
 * references written as K plus five digits: it lists them for export and, on import, rewrites them
 * with the numbers mapped by the import.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CustomWFTraceMessage;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CustomWFTraceMessage
{
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Any)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "5848E51D-7C7D-45C6-AAFC-8364C948DBD3";


		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_CUSTOMWFTRACEMESSAGE"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1155;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(Module);
		}
	}
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;
	}

	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Completes synchronously; a missing or whitespace-only message adds a Warning-severity
		/// issue on the Message field rather than an error.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			args.Configuration.TryGetValue("Message", out string message);

			if (string.IsNullOrWhiteSpace(message))
			{
				// STR_MESSAGE_NOT_CONFIGURED
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_MESSAGE_NOT_CONFIGURED"),
					Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, "Message");
			}

			return Task.FromResult(result);
		}
	}

	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			// A missing message leaves the out value null, so the coalesce below shows an empty
			// row instead of passing null.
			args.Configuration.TryGetValue("Message", out string message);

			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_MESSAGE"),
						message ?? string.Empty);
		}
	}
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Item IDs are drawn from tokens in the message by the base helper; with no message the
		/// result is an empty sequence.
		/// </summary>
		public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
		{
			if (configuration.TryGetValue("Message", out string message))
			{
				return Task.FromResult(GetDependenciesFromTokens(message));
			}

			return Task.FromResult(Enumerable.Empty<ItemID>());
		}

		/// <summary>
		/// Property names come from the same message tokens; no message gives no names.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("Message", out string message))
			{
				return GetPropertyNamesFromTokens(message);
			}

			return Enumerable.Empty<string>();
		}
	}

	internal class ImportExportService : ImportExportServiceBase
	{
		public ImportExportService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Yields one keyword item per token found, so a keyword type referenced twice is yielded
		/// twice.
		/// </summary>
		public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("Message", out string message))
			{
				foreach (var typeNum in ParseKeyTypeNums(message))
				{
					yield return new ItemID(RepositoryItemType.Keyword, typeNum);
				}
			}
		}

		public override void GetUpdatedConfiguration(string dataSourceName, IDictionary<ImportId, long> mappings, ITaskConfiguration configuration, ITaskConfiguration updatedConfiguration)
		{
			// The whole configuration is copied first, so only the message needs rewriting below.
			updatedConfiguration.SetFrom(configuration, Enumerable.Empty<string>());

			if (updatedConfiguration.TryGetValue("Message", out string message))
			{
				// Numbers found inside % tokens; the Replace below matches any K plus five digits
				// and changes it only if its number is in this set and has a mapping.
				var typeNums = new HashSet<long>(ParseKeyTypeNums(message));
				bool remapped = false;

				// All mapped type numbers are replaced in a single pass over the original message,
				// so a new number never gets rewritten again as an old one.
				message = System.Text.RegularExpressions.Regex.Replace(message, "K[0-9]{5}", match =>
				{
					// Drops the leading K, so "K00123" parses to 123.
					long typeNum = System.Convert.ToInt64(match.Value.Substring(1));
					var importId = new ImportId(RepositoryItemType.Keyword, typeNum);
					if (typeNums.Contains(typeNum) && mappings.TryGetValue(importId, out long outValue))
					{
						remapped = true;
						// For example, "K00123" with the mapping 123 to 4567 becomes "K04567".
						return GenerateUpdatedAutonameReference(match.Value, typeNum, outValue);
					}
					return match.Value;
				});

				// The message is written back only when a reference changed, leaving the copied
				// value untouched otherwise.
				if (remapped)
				{
					updatedConfiguration.Set("Message", message);
				}
			}
		}

		private static IEnumerable<long> ParseKeyTypeNums(string autoNameValue)
		{
			// Matches a % followed by K and five digits, optionally wrapped as L(, U(, C( or W(
			// ... ) and optionally followed by a dot and more digits, for example "%U(K00042.1)".
			string regEx = "(%([LUCW]\\()?K[0-9]{5}\\.?[0-9]*\\)?)";

			// The lookbehind takes the five digits after K in each match, so "%U(K00042.1)" yields
			// 42.
			return System.Text.RegularExpressions.Regex.Matches(autoNameValue, regEx).Cast<System.Text.RegularExpressions.Match>().Select(match =>
				System.Convert.ToInt64(System.Text.RegularExpressions.Regex.Match(match.Value, "(?<=K)\\d{5}(?=\\.?)").Value));
		}

		private static string GenerateUpdatedAutonameReference(string autoNameValue, long exportId, long importId)
		{
			// Pads to five digits so the text matches the reference form; 42 becomes "K00042".
			string exportExpression = $"K{exportId.ToString().PadLeft(5, '0')}";
			string importExpression = $"K{importId.ToString().PadLeft(5, '0')}";

			return autoNameValue.Replace(exportExpression, importExpression);
		}
	}
}
