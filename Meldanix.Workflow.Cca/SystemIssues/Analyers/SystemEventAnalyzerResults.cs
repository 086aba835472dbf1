/*
 * Holds a system event analysis result, with empty sequences by default so unset collections are
 * safe to enumerate.
 */
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class SystemEventAnalyzerResults : ISystemEventAnalyzerResults
	{
		/// <summary>
		/// Exposes the event as the scope item through the shared interface, or null if the event
		/// was not found.
		/// </summary>
		ItemIdAndName IActionRuleTaskListAnalzyerResults.ScopedToItem =>
			SystemEvent is null ? null : new ItemIdAndName(SystemEvent, ItemKind.SystemEvent);

		public IdAndName SystemEvent { get; set; }
		public IEnumerable<IdAndName> TaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Actions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> Rules { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanTaskLists { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanActions { get; set; } = Enumerable.Empty<IdAndName>();

		public IEnumerable<IdAndName> OrphanRules { get; set; } = Enumerable.Empty<IdAndName>();
	}
}
