/*
 * Groups the system referential-integrity repairers under one category with a fixed Id and a
 * localized display name, and gives each repairer this category along with the shared settings.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity
{
	internal sealed class SysRefIntegrityCategory : ICategory
	{
		private readonly SystemIssuesRepairerSettings _settings;

		public SysRefIntegrityCategory(SystemIssuesRepairerSettings settings)
		{
			_settings = settings;
		}

		public string Id => "SysRefIntegrity";
		public string Name => _settings.LocalizedStringProvider.GetString("STR_RC_SYSTEM_REF_INTEGRITY");

		/// <summary>
		/// This is an iterator, so nothing is built until it is enumerated. Each enumeration
		/// constructs a new set of ten repairers, yielded in this fixed order.
		/// </summary>
		public IEnumerable<IRepairer> GetRepairers()
		{
			yield return new LifeCycleConfigurationRepairer(this, _settings);
			yield return new QueueConfigurationRepairer(this, _settings);
			yield return new InvalidPredefinedTaskRepairer(this, _settings);
			yield return new TaskListConfigurationRepairer(this, _settings);
			yield return new ActionConfigurationRepairer(this, _settings);
			yield return new RuleConfigurationRepairer(this, _settings);
			yield return new TimerConfigurationRepairer(this, _settings);
			yield return new KeywordTypeConfigurationRepairer(this, _settings);
			yield return new DuplicateItemNameRepairer(this, _settings);
			yield return new DuplicateTaskSequenceRepairer(this, _settings);
		}
	}
}
