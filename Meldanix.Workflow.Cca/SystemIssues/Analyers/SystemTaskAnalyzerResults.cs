/*
 * Holds a system task analysis result, with empty sequences by default so unset collections are
 * safe to enumerate.
 */
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class SystemTaskAnalyzerResults : ISystemTaskAnalyzerResults
	{
		/// <summary>
		/// Exposes the system task as the scope item through the shared interface, or null if the
		/// task was not found.
		/// </summary>
		ItemIdAndName IActionRuleTaskListAnalzyerResults.ScopedToItem =>
			SystemTask is null ? null : new ItemIdAndName(SystemTask, ItemKind.SystemTask);

		public IdAndName SystemTask { get; set; }
		public IEnumerable<IdAndName> TaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Actions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Rules { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanTaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanActions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanRules { get; set; } = Enumerable.Empty<IdAndName>();
	}
}
