/*
 * Groups the work-item referential-integrity repairers under one category. GetRepairers lazily
 * yields a new document repairer and then a new queue repairer on each enumeration, and both share
 * these settings.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Cca.SystemIssues.WorkItemReferentialIntegrity.Repairers;

namespace Meldanix.Workflow.Cca.SystemIssues.WorkItemReferentialIntegrity
{
	internal sealed class WorkItemRefIntegrityCategory : ICategory
	{
		private readonly SystemIssuesRepairerSettings _settings;

		public WorkItemRefIntegrityCategory(SystemIssuesRepairerSettings settings)
		{
			_settings = settings;
		}

		public string Id => "WorkItemRefIntegrity";
		public string Name => _settings.LocalizedStringProvider.GetString("STR_RC_WORKITEMS_REF_INTEGRITY");

		public IEnumerable<IRepairer> GetRepairers()
		{
			yield return new DocumentRefIssueRepairer(this, _settings);
			yield return new QueueRefIssueRepairer(this, _settings);
		}
	}
}
