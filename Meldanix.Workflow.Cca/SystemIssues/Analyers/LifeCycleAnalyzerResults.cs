/*
 * Holds a life cycle analysis result, with empty sequences by default so unset collections are
 * safe to enumerate.
 */
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class LifeCycleAnalyzerResults : ILifeCycleAnalyzerResults
	{
		/// <summary>
		/// Explicit interface member that wraps the life cycle as the scope item. It is null when
		/// the life cycle was not found.
		/// </summary>
		ItemIdAndName IActionRuleTaskListAnalzyerResults.ScopedToItem =>
			LifeCycle is null ? null : new ItemIdAndName(LifeCycle, ItemKind.LifeCycle);

		public IdAndName LifeCycle { get; set; }

		/// <summary>
		/// Analyze overwrites these with the explorer's dictionary value collections.
		/// </summary>
		public IEnumerable<IdAndName> Queues { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> TaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Actions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Rules { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanTaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanActions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanRules { get; set; } = Enumerable.Empty<IdAndName>();
	}
}
